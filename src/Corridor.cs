/*
 * Runs a lane-based corridor run: background tiles scroll left and wrap, pooled moving and static
 * obstacles spawn on three lanes, swipes move Peppa between lanes, and walked distance drives a
 * progress bar and head indicator. Start fills the pools from the container children and starts
 * Generator, which spawns once and then restarts itself every SpawningRate seconds. Each frame
 * Update scrolls, advances traveledDistance through Peppa.Walk and checks for the win, which
 * switches Scrolling into the lift phase. A hearing pauses spawning and scrolling, zooms the
 * camera on the current lane, then restores it and resumes. Obstacles go back to the inactive
 * pools through RemoveObstacle and RemoveStaticObstacle, and every fifth counted hit ends the run
 * through Loose.
 */
using DG.Tweening;
using OBTAVEL;
using OBTAVEL.IAP;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Corridor : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake only while still unset, so the first Corridor to wake keeps it.
    /// </summary>
    public static Corridor Instance;
    public float SpawningX = 11.0f;
    [Tooltip("Значення різниться в залежності від вибраної скрадності")]
    public float DistanceToComplete = 10f;
    public Image ProgressBar;
    public RectTransform HeadIndicator;
    public Image Fader;
    public RectTransform Finish;
    public PeppasControllerCorridor Peppa;
    public List<ScrollingElement> ScrollingElements;
    public ScrollingElement liftPart;
    public Transform ObstaclesContainer;
    public Transform StaticObstaclesContainer;

    public float SpawningRate = 5f;

    public Transform LiftWaitingPoint;
    public Transform LiftEnteredPoint;
    public Animator LiftAnimatorLeft;
    public Animator LiftAnimatorRight;
    public float ScrollingSpeed;
    public float LeftOffset;
    public float LeftBorder = -12f;

    /// <summary>
    /// Subtracted when a wrapped tile is placed after the rightmost one, so neighbouring tiles
    /// overlap by this amount.
    /// </summary>
    public float WrapOverLap;
    /// <summary>
    /// Indexed by currentLineNumber (1 to 3), so it needs at least four entries; index 0 is not
    /// read here.
    /// </summary>
    public float[] LineCoordinates;
    /// <summary>
    /// Indexed by currentLineNumber in ZoomCamera, so it also needs entries up to index 3.
    /// </summary>
    public Vector3[] CamPositions;

    //finish
    public bool IsFinishing = false;
    public bool IsBuzy = false;

    #region containers

    /// <summary>
    /// Pools for moving obstacles: spawning moves an entry from inactive to active, and
    /// RemoveObstacle moves it back.
    /// </summary>
    private List<Transform> obstaclesActive;
    private List<Transform> obstaclesInactive;

    private List<Transform> staticObstaclesActive;
    private List<Transform> staticObstaclesInactive;

    /// <summary>
    /// Exit-door points for crutch obstacles; SpawnObstacle takes one out of the list for each
    /// crutch it spawns.
    /// </summary>
    private List<Transform> spawningPoints;
    #endregion

    //Health
    private int MaxObstaclesToLoose = 5;
    public Image[] Health;
    public bool isLoose = false;
    public bool isWin = false;

    [HideInInspector]
    public bool IsRelativeSpeed = true;

    private bool isLiftStarted;
    private bool stopScrolling;
    private bool stopSpawning;
    private bool liftPartActivated;

    private float traveledDistance;
    private float xElementBound;
    private float yElementPosition;

    private int currentLineNumber;
    private int tempLineValue;
    private int tempWalkingLineNumber;
    private int prevSpawnLine;
    private int prevSpawnType;

    private Obstacle tempObstacleController;
    private Obstacle hearingObstacle;
    private StaticObstacle tempStaticObstacle;
    private Transform tempObstacle;
    private Vector2 tempVector;

    private List<Obstacle> meetingContainer;

    private ScrollingElement finishingScroll;

    private ObsType prevObs;

    private Vector3 headIndicatorStart;

    private void OnEnable()
    {
        // Goes through the static Instance, which Awake assigns just before the first OnEnable; a
        // successful purchase clears IsBuzy so Update resumes walking.
        BillingManager.OnPurchaseSucceded += Instance.SetBuzyToFalse;
    }

    private void OnDisable()
    {
        BillingManager.OnPurchaseSucceded -= Instance.SetBuzyToFalse;
    }

    private void Awake()
    {
        // Clears any pause left over from a previous scene so Time.timeScale checks in Update
        // pass.
        OBTAVEL.PauseManager.SetPause(false);
        if (!Instance)
        {
            Instance = this;
        }
        Application.targetFrameRate = 60;
    }

    // Use this for initialization
    void Start()
    {
        OBTAVEL.AudioController.SetMusicVolume(0.3f);
        #region init lists

        headIndicatorStart = HeadIndicator.position;

        meetingContainer = new List<Obstacle>();
        obstaclesActive = new List<Transform>();
        obstaclesInactive = new List<Transform>();
        staticObstaclesActive = new List<Transform>();
        staticObstaclesInactive = new List<Transform>();
        spawningPoints = new List<Transform>();
        #endregion

        // The first tile's sprite width serves as the width of every tile when wrapping, and its
        // rigidbody y is the y for all wrapped tiles and the lift part.
        xElementBound = ScrollingElements[0].SpRenderer.sprite.bounds.size.x;
        yElementPosition = ScrollingElements[0].GetCashedRigidbody().position.y;

        // Lanes run from 1 to 3; play starts on lane 1.
        currentLineNumber = 1;

        traveledDistance = 0f;

        // Every child of the containers starts in an inactive pool, whatever its active state in
        // the scene.
        foreach (Transform transfor in ObstaclesContainer)
        {
            obstaclesInactive.Add(transfor);
        }

        foreach (Transform transfor in StaticObstaclesContainer)
        {
            staticObstaclesInactive.Add(transfor);
        }

        StartCoroutine(Generator());
    }

    /// <summary>
    /// Waits the given seconds and then calls OnWaitEnd when it is not null.
    /// </summary>
    private IEnumerator Waiter(float secondsToWait, System.Action OnWaitEnd)
    {
        yield return new WaitForSeconds(secondsToWait);

        if (OnWaitEnd != null)
        {
            OnWaitEnd();
        }
    }

    // Update is called once per frame
    void Update()
    {  
        // Runs every frame, even after a win or loss, so the lift phase can place and stop the
        // lift part.
        Scrolling();

        if (!isWin && !isLoose)
        {
            if (!IsBuzy && Time.timeScale > 0f)
            {
                // Walking only while no purchase panel is open and the game is not paused.
                // Progress example: DistanceToComplete 10 and traveledDistance 2.5 give fillAmount
                // 0.75 and move the indicator a quarter of the way to Finish.
                Peppa.Walk(ref traveledDistance);
                ProgressBar.fillAmount = 1 - traveledDistance / DistanceToComplete;
                HeadIndicator.position = new Vector3(Mathf.Lerp(headIndicatorStart.x, Finish.position.x, traveledDistance / DistanceToComplete), HeadIndicator.position.y, HeadIndicator.position.z);
            }

            WinChecking();

        }
        else if (isWin && !IsBuzy && !isLoose && Time.timeScale > 0f)
        {
            // After a win Peppa keeps walking toward the lift with the same progress updates, but
            // WinChecking is no longer run.
            Peppa.Walk(ref traveledDistance);
            ProgressBar.fillAmount = 1 - traveledDistance / DistanceToComplete;
            HeadIndicator.position = new Vector3(Mathf.Lerp(headIndicatorStart.x, Finish.position.x, traveledDistance / DistanceToComplete), HeadIndicator.position.y, HeadIndicator.position.z);
        }
    }

    private void BuyLevel()
    {
        IsBuzy = true;
        UIBuyLevel.instance.PanelByShow();
    }

    public void SetBuzyToFalse(ProductProperties prop)
    {
        IsBuzy = false;
    }

    public void SetBuzyToFalse()
    {
        IsBuzy = false;
    }

    void LateUpdate()
    {
        if (InputController.Instance.IsSwipe)
        {
            if (InputController.SwipeState == SwipeStates.Up)
            {
                // A swipe up raises the lane number and a swipe down lowers it.
                LineControll(true);
            }
            else if (InputController.SwipeState == SwipeStates.Down)
            {
                LineControll(false);
            }
        }
    }

    #region Health
    public void DecreaseMaxObstacles()
    {
        // Hits taken while heading to the lift neither cost health nor animate a heart.
        if (!PeppasControllerCorridor.Instance.IsGoingToLift)
        {
            if (MaxObstaclesToLoose > 0)
            {
                // Hearts go from the last index down: the first counted hit pulses Health[4] to
                // 1.12 over 0.5 s, then shrinks it to zero over 1 s.
                int index = MaxObstaclesToLoose - 1;
                Health[index].GetComponent<RectTransform>().DOScale(1.12f, 0.5f).OnComplete(() => {
                    Health[index].GetComponent<RectTransform>().DOScale(0, 1f);
                });
            }
            MaxObstaclesToLoose--;
        }

        // The fifth counted hit (1 to 0) starts Loose; later counted hits push the counter below
        // zero, so this check fails for them.
        if (MaxObstaclesToLoose == 0)
        {
            StartCoroutine(Loose());
        }
    }

    public IEnumerator Loose()
    {
        // Set at once so StartSpawnAndScrolling, PeppaRepair and SetRelativeObstaclesSpeed return
        // early during the one-second delay.
        isLoose = true;
        yield return new WaitForSeconds(1f);
        StopSpawnAndScrolling();
        PeppasControllerCorridor.Instance.BeginSad();
    }

    #endregion

    public void FadeScreen(float inDuration, float outDuration)
    {
        Fader.DOFade(1, inDuration);
        
        // The fade-out always starts 0.5 s after the call, whatever inDuration is.
        DOVirtual.DelayedCall(0.5f, () => {
            Fader.DOFade(0, outDuration);
        });
    }

    public void FadeScreen(float inDuration)
    {
        Fader.DOFade(1, inDuration);
    }

    //Stops obstacles, hearing, spawners.
    public void StopSpawnAndScrolling()
    {
        stopScrolling = true;
        stopSpawning = true;
        // Switching obstacles to non-relative speed keeps them moving correctly once the
        // background stops scrolling.
        SetNonRelativeObstaclesSpeed();
    }

    public void StartSpawnAndScrolling()
    {
        if (isLoose)
            return;

        stopScrolling = false;
        stopSpawning = false;

        SetRelativeObstaclesSpeed();
    }

    /// <summary>
    /// Resumes the run after a hit and pushes Peppa to a neighbouring lane: from lane 1 up to 2,
    /// otherwise one lane down (3 to 2, 2 to 1). The flags are cleared first because LineControll
    /// ignores input while stopScrolling is set.
    /// </summary>
    public void PeppaRepair()
    {
        if (isLoose)
            return;

        SetRelativeObstaclesSpeed();

        stopScrolling = false;
        stopSpawning = false;

        if (PeppasControllerCorridor.Instance.CurrentLine == 1)
        {
            LineControll(true);
        }
        else
        {
            LineControll(false);
        }
    }

    #region Hearing
    public void FadeScreenHearing(float inDuration, float outDuration)
    {
        // The zoom and the obstacle's hearing start only once the screen is fully dark, and the
        // fade-out follows.
        Fader.DOFade(1, inDuration).OnComplete(() => {
            ZoomCamera();
            hearingObstacle.StartHearing();

            Fader.DOFade(0, outDuration);
        });
    }

    public void StartHearing(Obstacle obstacleBehaviour)
    {
        hearingObstacle = obstacleBehaviour;
        StopSpawnAndScrolling();
        FadeScreenHearing(0.3f, 0.3f);

        // Timeline with the 0.3 s fades: the zoomed view is fully back by 0.6 s, EndHearing starts
        // at 1.5 s, and the camera return finishes at 2.5 s, when spawning resumes.
        DOVirtual.DelayedCall(1.5f, () => {
            EndHearing();
        });
    }

    public void EndHearing()
    {
        Camera.main.DOOrthoSize(5, 1);
        // Obstacle, spawning and Peppa resume only when the one-second camera return completes.
        Camera.main.transform.DOMove(new Vector3(0f, 0f, -20f), 1f).OnComplete(() => {
            hearingObstacle.EndHearing();
            StartSpawnAndScrolling();
            Peppa.EndHearing();
        });
    }

    public void ZoomCamera()
    {
        Camera.main.orthographicSize = 3f;
        Camera.main.transform.position = CamPositions[currentLineNumber];
    }
    #endregion

    #region Obstacle and StaticObstacle logic
    public void SetRelativeObstaclesSpeed()
    {
        if (isLoose)
            return;

        foreach (Transform item in obstaclesActive)
        {
            item.GetComponent<Obstacle>().SetRelativeSpeed();
        }

        foreach (Transform item in staticObstaclesActive)
        {
            // While Peppa heads to the lift, the loop exits at the first item, so no static
            // obstacle resumes; IsRelativeSpeed is still set to true.
            if (PeppasControllerCorridor.Instance.IsGoingToLift)
                break;

            item.GetComponent<StaticObstacle>().AllowMoving();
        }

        IsRelativeSpeed = true;
    }

    public void SetNonRelativeObstaclesSpeed()
    {
        foreach (Transform item in obstaclesActive)
        {
            item.GetComponent<Obstacle>().SetNonRelativeSpeed();
        }

        foreach (Transform item in staticObstaclesActive)
        {
            item.GetComponent<StaticObstacle>().StopMoving();
        }

        IsRelativeSpeed = false;
    }

    /// <summary>
    /// Walks every child of the container, pooled ones included.
    /// </summary>
    public void StopStatic()
    {
        foreach (Transform item in StaticObstaclesContainer)
        {
            item.GetComponent<StaticObstacle>().StopMoving();
        }
    }

    #endregion

    IEnumerator Generator()
    {
        // Spawning stops past 72% of the distance; with DistanceToComplete 10 that is after 7.2.
        if (!stopSpawning && traveledDistance <= DistanceToComplete * 0.72f)
        {
            int spawnValue = Random.Range(0, 3);

            // Value 0 spawns a moving obstacle and 1 or 2 a static one. Because a value never
            // repeats, two moving obstacles never come in a row, and since prevSpawnType starts at
            // 0 the first roll is always static.
            while (prevSpawnType == spawnValue)
            {
                spawnValue = Random.Range(0, 3);
            }

            prevSpawnType = spawnValue;

            if (spawnValue == 0)
            {
                SpawnObstacle();
            }
            else
            {
                // A static roll while heading to the lift spawns nothing.
                if (!PeppasControllerCorridor.Instance.IsGoingToLift)
                {
                    SpawnStaticObstacle();
                }               
            }
        }

        yield return new WaitForSeconds(SpawningRate);
        // Each pass starts a fresh coroutine and lets the current one end, so the loop lasts while
        // this component runs, even when spawning is stopped.
        StartCoroutine(Generator());
    }

    private void SpawnStaticObstacle()
    {
        if (stopSpawning)
            return;

        // With an empty static pool the roll is lost and nothing spawns.
        if(staticObstaclesInactive.Count > 0)
        {
            // Picks lane 1 to 3 (upper bound exclusive), different from the previous static lane;
            // prevSpawnLine starts at 0, so the first pick is unrestricted.
            int spawnLine = Random.Range(1, 4);
            while (prevSpawnLine == spawnLine)
            {
                spawnLine = Random.Range(1, 4);
            }
            prevSpawnLine = spawnLine;
            tempStaticObstacle = staticObstaclesInactive[Random.Range(0, staticObstaclesInactive.Count)].GetComponent<StaticObstacle>();

            staticObstaclesActive.Add(tempStaticObstacle.transform);
            staticObstaclesInactive.Remove(tempStaticObstacle.transform);

            tempStaticObstacle.gameObject.SetActive(true);
            tempStaticObstacle.SetCurrentLineNumber(spawnLine);
            tempStaticObstacle.SetLineLayer(spawnLine);

            tempStaticObstacle.SetPosition(spawnLine, true);
            tempStaticObstacle.AllowMoving();
        }      
    }

    private void SpawnObstacle()
    {
        if (stopSpawning)
            return;

        //Get Instance
        tempObstacle = obstaclesInactive[Random.Range(0, obstaclesInactive.Count)];
        tempObstacleController = tempObstacle.GetComponent<Obstacle>();

        // Only one reroll is made, so the same type can still come twice in a row.
        if(tempObstacleController.type == prevObs)
        {
            tempObstacle = obstaclesInactive[Random.Range(0, obstaclesInactive.Count)];
            tempObstacleController = tempObstacle.GetComponent<Obstacle>();
        }

        prevObs = tempObstacleController.type;

        //set walking number
        if (tempObstacleController.type == ObsType.Crutch)
        {
            // Crutches use lanes 1 or 2; other obstacles use 1 to 3.
            tempWalkingLineNumber = Random.Range(1, 3);
        }
        else
        {
            tempWalkingLineNumber = Random.Range(1, 4);
        }

        //set position
        if (tempObstacleController.type == ObsType.Crutch)
        {
            // A crutch needs a free spawning point; it takes a random one and removes it from the
            // list so no later crutch uses it.
            if(spawningPoints.Count > 0)
            {
                //Set Line layer of Crutch
                tempObstacleController.SetLineLayer(4);

                //Start crutch coroutine
                int index = Random.Range(0, spawningPoints.Count);
                tempObstacleController.SetCrunchExitDoorPosition(spawningPoints[index]);
                spawningPoints.RemoveAt(index);

                // StartYCoordinates is indexed by lane number, so it needs entries up to index 3.
                tempObstacleController.SetTempLinePosition(tempObstacleController.StartYCoordinates[tempWalkingLineNumber]);

                // The crutch coroutine runs on this Corridor, and the crutch is not activated
                // here.
                StartCoroutine(tempObstacleController.StartToCrutch());
            }
            else
            {
                // Returning here leaves the obstacle in the inactive pool, though prevObs is
                // already updated.
                return;
            }                   
        }
        else
        {
            // Non-crutch obstacles enter at SpawningX on their lane's y.
            tempObstacle.position = new Vector2(SpawningX, tempObstacleController.StartYCoordinates[tempWalkingLineNumber]);
            tempObstacleController.SetLineLayer(tempWalkingLineNumber);
            tempObstacle.gameObject.SetActive(true);
        }

        tempObstacleController.SetCurrentLineNumber(tempWalkingLineNumber);

        //Update Lists
        obstaclesInactive.Remove(tempObstacle);
        obstaclesActive.Add(tempObstacle);
    }

    public void RemoveObstacle(Transform item)
    {
        item.gameObject.SetActive(false);
        obstaclesActive.Remove(item);
        obstaclesInactive.Add(item);
    }

    public void RemoveStaticObstacle(Transform item)
    {
        item.gameObject.SetActive(false);
        staticObstaclesActive.Remove(item);
        staticObstaclesInactive.Add(item);
    }

    private void WinChecking()
    {
        // Reached at 30% of the distance (3 with DistanceToComplete 10); IsFinishing makes
        // Scrolling start the lift phase.
        if (traveledDistance >= DistanceToComplete * 0.3f)
        {
            isWin = true;
            IsFinishing = true;
        }
    }

    #region Lines methods
    public void LineControll(bool isIncreasing)
    {
        // Lane changes are ignored during a hearing, after a loss and once the lift stops the
        // scroll.
        if (stopScrolling)
            return;

        tempLineValue = currentLineNumber;

        if (isIncreasing)
        {
            // Lanes are clamped to 1 to 3; a swipe up on lane 3 does nothing, and Peppa is only
            // told when the lane really changes.
            if (currentLineNumber != 3)
            {
                currentLineNumber++;
            }
        }
        else
        {
            if (currentLineNumber != 1)
            {
                currentLineNumber--;
            }
        }

        if (currentLineNumber != tempLineValue)
        {
            Peppa.ChangeLine(LineCoordinates[currentLineNumber]);
            Peppa.SetLineLayer(currentLineNumber);
        }
    }
    #endregion

    #region Scrolling mechanics
    public void Scrolling()
    {
        if (!IsFinishing)
        {
            foreach (ScrollingElement part in ScrollingElements)
            {
                SpriteRenderer partSprite = part.SpRenderer;

                // A tile whose right edge is more than one unit past the screen's left edge jumps
                // behind the rightmost tile: its x becomes rightmost x plus tile width minus
                // WrapOverLap.
                if (partSprite.bounds.max.x + 1 < OBTAVEL.GetScreen.left)
                {
                    ScrollingElement rightestPart = GetRightestObjectFromList(ScrollingElements);
                    part.transform.position = new Vector3(rightestPart.transform.position.x + xElementBound - WrapOverLap, yElementPosition);
                }
            }
        }
        else if (!isLiftStarted)
        {
            // Runs on the first finishing frame only: the lift part is placed after the rightmost
            // tile, and wrapping stops so the remaining tiles scroll off.
            isLiftStarted = true;
            ScrollingElement rightest = GetRightestObjectFromList(ScrollingElements);

            tempVector.Set(rightest.transform.position.x + xElementBound - WrapOverLap, yElementPosition);

            liftPart.transform.position = tempVector;
            liftPartActivated = true;
        }
        else if (!stopScrolling)
        {
            // Once the lift part reaches x 2.7 or less, scrolling stops for good, the lift opens
            // and moving obstacles switch to non-relative speed.
            if (liftPart.transform.position.x <= 2.7f)
            {
                stopScrolling = true;
                Peppa.LiftOpening(new Vector2(4.81f, 2.54f), new Vector2(2.044f, 2.662f));

                foreach (Transform item in obstaclesActive)
                {
                   item.GetComponent<Obstacle>().SetNonRelativeSpeed();
                }
            }
        }

        if (!stopScrolling)
        {
            // Exactly indices 0 to 2 are moved, so the list needs at least three tiles.
            ScrollingElements[0].Moving(ScrollingSpeed);
            ScrollingElements[1].Moving(ScrollingSpeed);
            ScrollingElements[2].Moving(ScrollingSpeed);

            if (liftPartActivated)
            {
                liftPart.Moving(ScrollingSpeed);
            }
        }
    }

    private ScrollingElement GetRightestObjectFromList(List<ScrollingElement> objectsList)
    {
        // Max is recomputed for each element; the exact float comparison matches because both
        // sides read the same positions. Ties return the earliest element, and an empty list
        // throws.
        return objectsList.First(part => part.transform.position.x == objectsList.Max(fpart => fpart.transform.position.x));
    }

    #endregion

    #region Spawning points IDisplayDestroyer methods

    public void AddSpawningPoint(Transform position)
    {
        spawningPoints.Add(position);
    }
    public void RemoveSpawningPoint(Transform position)
    {
        spawningPoints.Remove(position);
    }
    public List<Transform> GetAvailableSpawningPoints()
    {
        // Returns the live list, so changes made by a caller affect crutch spawning.
        return spawningPoints;
    }

    #endregion

    #region OtherLogic
    public void WeAreMeeting(Obstacle item)
    {
        // Obstacles are taken in pairs: when a second one arrives, the first turns around and
        // picks a new speed and direction, and the container is emptied.
        meetingContainer.Add(item);

        if (meetingContainer.Count == 2)
        {
            meetingContainer[0].isFacingRight = !meetingContainer[0].isFacingRight;
            meetingContainer[0].ChooseSpeedAndDirection();
            meetingContainer.Clear();
        }
    }
    #endregion

    #region DoorControll
    public void LiftDoorsControll(bool state, bool isRightLift)
    {
        // false drives the left lift's animator and true the right one's.
        if (isRightLift == false)
        {
            LiftAnimatorLeft.SetBool("IsOpened", state);
        }
        else
        {
            LiftAnimatorRight.SetBool("IsOpened", state);
        }
    }

    #region Obsolete
    public void Back()
    {
        SceneLoader.SwitchToScene(Scenes.MainMenu);
    }
    #endregion


    #endregion
}
