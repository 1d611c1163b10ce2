/*
 * Controls the corridor's player character. It moves between lines with short Y tweens, starts the
 * footsteps sound through the static isMove flag and keeps sprite sorting layers and CurrentLine
 * together. Hit and StartHearing set Corridor.IsBuzy and IsHearing; the IsNotBuzy animation event
 * or EndHearing clears them, and PappasBodyDetector ignores static-obstacle hits while IsHearing
 * is set. There are two exits from the corridor: LiftOpening walks into the lift and loads the
 * Lift scene, and GoAway walks back and loads the Cabinet scene after a clip's length.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using OBTAVEL;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PeppasControllerCorridor : MonoBehaviour
{
    public SpriteRenderer[] SpritesToReorder;
    public Animator AnimController;
    public bool IsHearing;
    /// <summary>
    /// True means the footsteps sound still has to be started; Walk clears it after starting it,
    /// and Awake, LiftOpening and PappasBodyDetector set it back.
    /// </summary>
    public static bool isMove = true;
    public Transform PositionController;
    public SpriteRenderer Shadow;
    public bool IsGoingToLift;
    /// <summary>
    /// По умолчанию ставится первоначальная средняя линия (2я - считается с 0).
    /// CurrentLine == 0 - Down
    /// CurrentLine == 1 - Middle
    /// CurrentLine == 2 - Top
    /// </summary>
    public int CurrentLine = 1; //По умолчанию ставится первоначальная средняя линия (2я - считается с 0)
    /// <summary>
    /// Used by object which has collision with Peppa
    /// </summary>
    public static PeppasControllerCorridor Instance;

    private void Awake()
    {
        // The most recently awoken controller becomes the shared instance.
        Instance = this;
        isMove = true;
    }

    // Use this for initialization
    void Start()
    {
    }

    //while reloading lift
    private void OnEnable()
    {
        if (SceneManager.GetActiveScene().name == "Lift")
        {
            AnimController.SetTrigger("Idle");
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Плавная смена линии Пеппы
    /// </summary>
    public void ChangeLine(float yCoordinate)
    {
        // Only Y moves, over 0.2 s with a slight overshoot; CurrentLine is not changed here.
        transform.DOMoveY(yCoordinate, 0.2f).SetEase(Ease.OutBack);
        AudioController.PlaySound("UpDownPepa", StreamGroup.FX);
    }

    public void Walk(ref float traveledDistance)
    {
        // Adds the fixed step, so 50 calls with a 0.02 s step add 1 to the distance.
        traveledDistance += Time.fixedDeltaTime;

        if(isMove)
        {
            AudioController.PlaySound("Shagi 1", StreamGroup.FX, 1, true);
            isMove = false;
        }
    }

    /// <summary>
    /// Устанавливает "линию", на которой находится объект
    /// </summary>
    public void SetLineLayer(int layerIndex)
    {
        for (int count = 0; count < SpritesToReorder.Length; count++)
        {
            SpritesToReorder[count].sortingLayerName = "Line_" + layerIndex;
        }

        // The layer index is stored as the current line as well.
        CurrentLine = layerIndex;
    }

    public void LiftOpening(Vector2 waitingPos, Vector2 openingPos)
    {
        Corridor.Instance.StopStatic();
        // IsGoingToLift makes PappasBodyDetector ignore static obstacles during the walk.
        IsGoingToLift = true;

        // Sequence: walk 3 s to waitingPos, face right at x 3.63 and open the doors. After 1 s,
        // walk while scaling to 0.669 and moving to openingPos over 1 s. Then hide the shadow,
        // close the doors and load the Lift scene 1 s later.
        transform.DOMove(waitingPos, 3).OnComplete(delegate
        {
            AudioController.StopSound("Shagi 1");
            isMove = true;
            AudioController.PlaySound("LiftOpen", StreamGroup.FX);

            AnimController.SetTrigger("Idle");
            transform.rotation = Quaternion.identity;
            transform.position = new Vector2(3.63f, transform.position.y);
            Corridor.Instance.LiftDoorsControll(true, false);

            DOVirtual.DelayedCall(1f, () =>
            {
                AnimController.SetTrigger("Walk");
            });

            transform.DOScale(0.6689783f, 1f).SetDelay(1f);
            transform.DOMove(openingPos, 1f).SetDelay(1f).OnComplete(delegate
            {
                Shadow.enabled = false;
                AnimController.SetTrigger("Idle");
                AudioController.PlaySound("LiftOpen", StreamGroup.FX);
                SetLineLayer(4);
                Corridor.Instance.LiftDoorsControll(false, false);

                DOVirtual.DelayedCall(1f, () =>
                {
                    SceneLoader.SwitchToScene(Scenes.Lift, SceneLoader.TransitionMethod.Default, -1f);
                });
            });
        });
    }

    //Using in Animation via event
    public void IsNotBuzy()
    {
        // Called from an animation event; it ends the Hit state by clearing both busy and hearing.
        Corridor.Instance.IsBuzy = false;
        Instance.IsHearing = false;
    }

    //Вызывается, когда пеппа врезается в проп
    public void Hit()
    {
        Corridor.Instance.DecreaseMaxObstacles();
        Corridor.Instance.IsBuzy = true;
        AnimController.SetTrigger("Hit");
        // Setting IsHearing also stops further static-obstacle hits until IsNotBuzy runs.
        Instance.IsHearing = true;
    }

    public void BeginSad()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y - 0.3f);
        // Kills any running line tween so it does not undo the 0.3 downward offset.
        transform.DOKill();

        AnimController.SetBool("BeginSad", true);
    }

    public void GoAway()
    {
        transform.rotation = Quaternion.identity;
        StartCoroutine(GoBack());
    }

    public void FixPosition()
    {
        transform.position = new Vector3(-4f, transform.position.y, transform.position.z);
    }

    public IEnumerator GoBack()
    {
        AudioController.PlaySound("loos", StreamGroup.FX);
        // Runs alongside this coroutine: the Cabinet scene loads after the length of the "hp-8"
        // clip, while the character walks to x -12 over 10 s.
        StartCoroutine(LoadCabinet());
        Corridor.Instance.FadeScreen(5f);
        yield return new WaitForSeconds(0.1f);
        transform.DOMoveX(-12, 10f);
    }

    public IEnumerator LoadCabinet()
    {
        float waitDuration = LocalizationManager.GetSound("hp-8").length;
        yield return new WaitForSeconds(waitDuration);
        SceneLoader.SwitchToScene(Scenes.Cabinet, SceneLoader.TransitionMethod.Default, -1);
    }

    public void StartHearing()
    {
        AudioController.StopSound("Shagi 1");
        Corridor.Instance.DecreaseMaxObstacles();
        Corridor.Instance.IsBuzy = true;
        IsHearing = true;
        AnimController.SetBool("Hearing", true);
    }

    public void EndHearing()
    {
        AudioController.PlaySound("Shagi 1", StreamGroup.FX, 1, true);
        Corridor.Instance.IsBuzy = false;
        IsHearing = false;
        AnimController.SetBool("Hearing", false);

        if (!Corridor.Instance.isLoose && !Corridor.Instance.isWin)
        {
            // Drops 0.3 at once, then after 1.7 s snaps to the line's Y, unless the run has been
            // won or lost by then.
            transform.position = new Vector3(transform.position.x, transform.position.y - 0.3f);
            DOVirtual.DelayedCall(1.7f, () =>
            {
                if(!Corridor.Instance.isLoose && !Corridor.Instance.isWin)
                transform.position = new Vector2(transform.position.x, Corridor.Instance.LineCoordinates[CurrentLine]);
            });
        } 
    }
}
