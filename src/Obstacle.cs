/*
 * Moves a pooled corridor obstacle left each frame and keeps its lane, facing and draw order in
 * step with the obstacles around it. Update slides the Rigidbody2D by currentSpeed. At leftBorder
 * it calls Corridor.RemoveObstacle and Reset puts it back at the position recorded in Start. The
 * trigger callbacks handle three cases: two obstacles meeting in the same line, which goes to
 * WeAreMeeting; crossing obstacles while isGoingToLine; and moving off a line held by an obstacle
 * under review, through ChangeLine. A Crutch obstacle stays still until SetCrunchExitDoorPosition
 * and SetTempLinePosition are set and StartToCrutch runs. That coroutine walks it out of the door
 * and then drifts it to tempLinePosition. Sorting-order offsets are added and removed in matching
 * pairs (+25/-25, +150/-150), so an unmatched call leaves the sprites drawn at the wrong depth.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Pooled lane obstacle. Each frame it slides left by currentSpeed and goes back to the corridor at
/// the left border. A Crutch-type obstacle stays still until StartToCrutch brings it out of a door.
/// </summary>
public class Obstacle : MonoBehaviour
{
    /// <summary>
    /// World position captured once in Start; Reset restores it every time the obstacle passes
    /// leftBorder.
    /// </summary>
    private Vector2 startPosition;
    private Vector2 tempVector;
    private Vector3 tempLocalScale;
    /// <summary>
    /// Door transform that StartToCrutch spawns from and parents to; it must be set before that
    /// coroutine runs.
    /// </summary>
    private Transform tempExitPosition;
    private Transform startParent;
    private Rigidbody2D rigidBody;
    /// <summary>
    /// Subtracted from x in Update, so a positive value moves left and a negative value moves
    /// right.
    /// </summary>
    private float currentSpeed;
    /// <summary>
    /// World Y that Crutching tweens toward after the door sequence.
    /// </summary>
    private float tempLinePosition;
    private float leftBorder;
    /// <summary>
    /// Gates Update movement; a Crutch obstacle has it false until its door sequence finishes, and
    /// StartHearing clears it too.
    /// </summary>
    private bool canMove;

    /// <summary>
    /// Indexed by CurrentLine; ChangeLine reads entries 1 and 2, and ResetPosition and SetNewLine
    /// read whatever index they are given.
    /// </summary>
    public float[] StartYCoordinates;
    public int CurrentLine;
    public float speed = 1.5f;
    public ObsType type;

    public bool isFacingRight;
    public bool isGoingToLine;
    public bool isUnderRewiew;
    public bool isRewiewed;
    public bool isDoorOpened;
    public bool isReordered;
    public bool isColideWithHearing;
    public Vector2 HearingPosition;
    public Vector2[] HearingPositions;

    public SpriteRenderer[] SpritesToReorder; //спрайты для нормальной перерисовки фрейма

    /// <summary>
    /// Taken from Corridor.Instance in Awake, so it holds whatever instance exists at that moment.
    /// </summary>
    private Corridor GameManager;
    private Quaternion test;
    /// <summary>
    /// Name of the obstacle whose crossing raised this obstacle's sort order; OnTriggerExit2D
    /// matches it by name to undo the raise.
    /// </summary>
    private string currentCrossObstacle;

    void Awake()
    {
        isRewiewed = true; //важно, чтобы пропса заново пересматривалась при новом спавне
        GameManager = Corridor.Instance;
        startParent = transform.parent;
        rigidBody = GetComponent<Rigidbody2D>();
    }

    // Use this for initialization
    void Start()
    {
        // Read once, so later changes to Corridor.LeftBorder do not reach this obstacle.
        leftBorder = Corridor.Instance.LeftBorder;
        startPosition = transform.position;

        if (type != ObsType.Crutch)
        {
            canMove = true;
        }
        else
        {
            // Start runs once per object, so this +40 is applied only once and is not repeated
            // when the obstacle is re-enabled.
            AddPointsToOrderLayer(40);
        }
    }

    void OnEnable()
    {
        if (type != ObsType.Crutch)
        {
            // Random.Range with ints excludes the upper bound, so this is a 50/50 pick between 0
            // and 1.
            isFacingRight = Random.Range(0, 2) == 1 ? true : false;
            ChooseSpeedAndDirection();
        }
        else
        {
            // A Crutch obstacle re-enters frozen, facing left, with its door closed, and waits for
            // StartToCrutch.
            canMove = false;
            transform.rotation = Quaternion.Euler(0, 180, 0);
            isDoorOpened = false;
        }

        // Runs on every enable, so the review and hearing flags start clear for each spawn.
        isRewiewed = false;
        isColideWithHearing = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (canMove)
        {
            // currentSpeed is subtracted, so a positive value moves left. With ScrollingSpeed 3 and
            // speed 1.5, facing right gives 1.5 and facing left gives 4.5 units per second.
            tempVector.Set(transform.position.x - currentSpeed * Time.deltaTime, transform.position.y);
            rigidBody.MovePosition(tempVector);
            // MovePosition takes effect at the next physics step, so this check sees the last
            // stepped position.
            if (transform.position.x <= leftBorder)
            {
                // canMove is left on, so after Reset the obstacle keeps moving from its start
                // position.
                GameManager.RemoveObstacle(transform);
                Reset();
            }
        }
    }

    public void SetNonRelativeSpeed()
    {
        // Ignores corridor scrolling: with speed 1.5, facing right gives -1.5 (moves right at 1.5)
        // and facing left gives 1.5.
        currentSpeed = isFacingRight ? -speed : speed;
    }

    public void SetRelativeSpeed()
    {
        // Same speeds as ChooseSpeedAndDirection, but the rotation is left unchanged.
        currentSpeed = isFacingRight ? GameManager.ScrollingSpeed - speed : GameManager.ScrollingSpeed + speed;
    }

    public void ChooseSpeedAndDirection()
    {
        if (isFacingRight)
        {
            // Identity rotation faces right; a 180° Y rotation mirrors the sprite to face left.
            transform.rotation = Quaternion.identity;
            currentSpeed = GameManager.ScrollingSpeed - speed;
        }
        else
        {
            transform.rotation = Quaternion.Euler(0, 180, 0);
            currentSpeed = GameManager.ScrollingSpeed + speed;
        }
    }

    private void Reset()
    {
        transform.position = startPosition;
        if (type == ObsType.Crutch)
        {
            // Stops any door or line tweens still running so they don't pull the reset obstacle
            // away.
            transform.DOKill();
        }

        // Speed is recomputed only in relative mode; otherwise the previous currentSpeed carries
        // over.
        if (Corridor.Instance.IsRelativeSpeed)
        {
            SetRelativeSpeed();
        }
    }

    public void ResetPosition()
    {
        // Keeps x and snaps the local Y to the lane of CurrentLine.
        transform.localPosition = new Vector2(transform.localPosition.x, StartYCoordinates[CurrentLine]);
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag == "Obstacle")
        {
            if (coll.GetComponent<Obstacle>().CurrentLine == CurrentLine)
            {
                // Meetings are skipped while either side is under review.
                if (isUnderRewiew || coll.GetComponent<Obstacle>().isUnderRewiew)
                {
                    return;
                }

                GameManager.WeAreMeeting(this);
            }
            else if (isGoingToLine)
            {
                if (!coll.GetComponent<Obstacle>().isUnderRewiew)
                {
                    Obstacle collision = coll.GetComponent<Obstacle>();

                    collision.isFacingRight = !collision.isFacingRight;
                    collision.ChooseSpeedAndDirection();

                    if (!isReordered)
                    {
                        isReordered = true;
                        currentCrossObstacle = coll.name;
                        AddPointsToOrderLayer(25);
                    }
                }
            }

            if (coll.GetComponent<Obstacle>().isUnderRewiew)
            {
                if (coll.GetComponent<Obstacle>().CurrentLine == CurrentLine)
                {
                    ChangeLine();
                }
            }
        }

        if (coll.tag == "Door" && !isGoingToLine && CurrentLine == 3)
        {
            ChangeLine();
        }
    }

    private void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.tag == "Obstacle")
        {
            //Если грохнулся об слух
            if (coll.GetComponent<Obstacle>().isUnderRewiew)
            {
                //если проп оказался напротив слуха - сразу меняем линию
                if (coll.GetComponent<Obstacle>().CurrentLine == CurrentLine)
                {
                    // isColideWithHearing allows one line change per spawn while overlapping a
                    // reviewed obstacle in the same line; OnEnable clears it.
                    if (!isColideWithHearing)
                    {
                        isColideWithHearing = true;
                        ChangeLine();
                    }
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D coll)
    {
        if (isReordered)
        {
            if (coll.tag == "Obstacle")
            {
                // Only the exit of the remembered obstacle undoes the +25.
                if (coll.name == currentCrossObstacle)
                {
                    isReordered = false;
                    AddPointsToOrderLayer(-25);
                }
            }
        }
    }

    /// <summary>
    /// Устанавливает "линию", на которой находится объект
    /// </summary>
    public void SetLineLayer(int layerIndex)
    {
        for (int count = 0; count < SpritesToReorder.Length; count++)
        {
            // Layers are named "Line_" plus the index, e.g. "Line_3".
            SpritesToReorder[count].sortingLayerName = "Line_" + layerIndex;
        }
    }

    public void AddPointsToOrderLayer(int points)
    {
        for (int count = 0; count < SpritesToReorder.Length; count++)
        {
            // Offsets add up, so each positive call needs a matching negative one.
            SpritesToReorder[count].sortingOrder += points;
        }
    }

    public void AllowMoving()
    {
        canMove = true;
    }

    public void SetCrunchExitDoorPosition(Transform position)
    {
        tempExitPosition = position;
    }

    public void SetTempLinePosition(float yCoordinate)
    {
        tempLinePosition = yCoordinate;
    }

    public void SetCurrentLineNumber(int number)
    {
        CurrentLine = number;
    }

    public void ChangeLine()
    {
        // Lines step 3→2, 2→1 and 1→2 with a 0.5 s local Y tween. Any other value leaves
        // CurrentLine as it is, but the sorting layer is still reapplied.
        switch (CurrentLine)
        {
            case 3:
                CurrentLine = 2;
                transform.DOLocalMoveY(StartYCoordinates[CurrentLine], 0.5f);
                break;
            case 2:
                CurrentLine = 1;
                transform.DOLocalMoveY(StartYCoordinates[CurrentLine], 0.5f);
                break;
            case 1:
                CurrentLine = 2;
                transform.DOLocalMoveY(StartYCoordinates[CurrentLine], 0.5f);
                break;
        }
        SetLineLayer(CurrentLine);
    }

    //Coroutine crutch
    public IEnumerator StartToCrutch()
    {
        // Activating the object runs OnEnable first, which freezes it and turns it to face left.
        gameObject.SetActive(true);
        isGoingToLine = true;
        // Subtracting (0.7, -0.4) puts it 0.7 left of and 0.4 above the exit door; parenting then
        // makes it follow the door.
        transform.position = tempExitPosition.position - new Vector3(0.7f, -0.4f);
        transform.SetParent(tempExitPosition);

        yield return new WaitForSeconds(0.38f);
        transform.DOLocalMove(new Vector3(-0.787f, -0.5f), 1.0f);
        // +150 is held only for the door walk-out and removed in the completion callback.
        AddPointsToOrderLayer(150);
        // This X tween's completion drives the rest of the sequence: releasing to the original
        // parent, choosing a direction, allowing movement and starting the drift to the line.
        transform.DOLocalMoveX(-1.33f, 1.0f).OnComplete(delegate
        {
            isDoorOpened = true;
            SetLineLayer(3);
            AddPointsToOrderLayer(-150);
            transform.SetParent(startParent);
            isFacingRight = Random.Range(0, 2) == 1 ? true : false;
            ChooseSpeedAndDirection();
            canMove = true;
            Crutching();
        });
    }

    private void Crutching()
    {
        float crutchDuration = 0;

        // Drift time depends on the line: 0 gives 7 s, 1 gives 6 s, 2 gives 3 s, and any other
        // line leaves it at 0.
        switch (CurrentLine)
        {
            case 0:
                crutchDuration = 7;
                break;
            case 1:
                crutchDuration = 6;
                break;
            case 2:
                crutchDuration = 3;
                break;
        }

        ChooseSpeedAndDirection();
        transform.DOMoveY(tempLinePosition, crutchDuration).OnComplete(delegate
        {
            // Clearing the flag ends the crossing behaviour in OnTriggerEnter2D.
            isGoingToLine = false;
        });
    }

    public void SetNewLine(int lineIndex)
    {
        SetCurrentLineNumber(lineIndex);
        SetLineLayer(lineIndex);
        // Tweens the world Y, unlike ChangeLine, which tweens the local Y.
        transform.DOMoveY(StartYCoordinates[lineIndex], 0.5f);
    }

    public void StopCrutching()
    {
        isGoingToLine = false;
        // DOKill stops every tween on this transform, including line changes and the drift.
        transform.DOKill();
    }

    public void StartHearing()
    {
        canMove = false;
        isFacingRight = false;
        GetComponent<Animator>().SetBool("IsHearing", true);
        transform.rotation = Quaternion.Euler(0, 180, 0);
        // Snaps to the preset hearing spot for the current line; HearingPositions needs an entry
        // for that index.
        transform.localPosition = HearingPositions[CurrentLine];
    }

    public void EndHearing()
    {
        canMove = true;
        // Clearing isUnderRewiew lets same-line meetings in OnTriggerEnter2D happen again.
        isUnderRewiew = false;
        GetComponent<Animator>().SetBool("IsHearing", false);
    }
}
