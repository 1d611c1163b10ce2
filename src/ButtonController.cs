/*
 * Drives the in-race HUD and the menu buttons. Each frame, Update reads shared static state. While
 * the car is crashed it slides the pause button, timer and distance panels off-screen, and
 * otherwise, unless paused, slides them back. The first win or timeout hides them and sets
 * isBreak, so the end state is handled once. The button handlers change lanes through
 * CarController's static posY, pause and resume through PauseManager and AudioController, and
 * restart or switch scenes. Every tween uses SetUpdate(true), so the panels animate independently
 * of Unity's time scale.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using OBTAVEL;

public class ButtonController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public RectTransform btnPause;
    public RectTransform panelTimer;
    public RectTransform panelLangth;
    public RectTransform panelPause;
    public RectTransform panelWin;
    /// <summary>
    /// Duration in seconds of every panel slide.
    /// </summary>
    private float animSpeed = 0.25f;

    /// <summary>
    /// Anchored Y that parks the pause panel above the visible area.
    /// </summary>
    private float pause_hidden_pos = 600f;

    /// <summary>
    /// Static flag that CarController clears when the car crashes and sets again through a delayed
    /// coroutine after repair. While it is false, both tap and button lane changes are ignored.
    /// </summary>
    public static bool isButtonActive = true;
    /// <summary>
    /// Set by the pointer handlers below so that CarController can ignore a screen tap that lands
    /// on this control.
    /// </summary>
    public static bool isButtonEnter;
    /// <summary>
    /// Once set, it stays true for the life of this component. A scene reload creates a fresh
    /// instance with it false.
    /// </summary>
    bool isBreak;
    bool isPause;
    // Start is called before the first frame update
    void Start()
    {
        isButtonActive = true;
        isPause = false;
        panelPause.anchoredPosition = new Vector2(0f, pause_hidden_pos);
    }

    // Update is called once per frame
    void Update()
    {
        if (CarController.isCrash)
        {
            PumpHide();
        }
        else if(!isPause)
        {
            // Skipped while isPause is true, so this per-frame slide-in does not pull the HUD back
            // over the pause or end panels.
            PumpShow();
        }

        if (RoadCreator.isWin && isBreak == false)
        {
            Win();
        }
        // The win and timeout checks share isBreak, so whichever happens first decides the ending.
        if (Timer.timer <= 0f && isBreak == false)
        {
            Losing();
        }
    }

    public void BtnUpMove()
    {
        // Lanes are 0, 0.8 and 1.6; the check keeps posY from going above the top lane, for
        // example 0.8 + 0.8 = 1.6 is the highest value reached. A press while paused is no lane change.
        if(Pump.isActive == false && isButtonActive && !PauseManager.IsPaused() && CarController.posY <= 0.8f)
        {
            CarController.isUpMove = true;
            CarController.posY += 0.8f;
        }
    }

    public void BtnDownMove()
    {
        if (Pump.isActive == false && isButtonActive && !PauseManager.IsPaused() && CarController.posY >= 0)
        {
            CarController.isDownMove = true;
            CarController.posY -= 0.8f;
        }
    }

    public void BtnPause()
    {
        isPause = true;
        AudioController.Release();
        PauseManager.SetPause();
        // The speed field is static and CarController's per-frame Translate reads it, so setting 0
        // halts the car.
        CarController.speed = 0f;
        btnPause.DOAnchorPos(new Vector2(60f, -60f), animSpeed).SetUpdate(true);
        panelTimer.DOAnchorPos(new Vector2(-50f, -50f), animSpeed).SetUpdate(true);
        panelLangth.DOAnchorPos(new Vector2(0f, 30f), animSpeed).SetUpdate(true);
        panelPause.DOAnchorPos(new Vector2(0f, 130f), animSpeed).SetUpdate(true);
    }

    public void BtnResume()
    {
        isPause = false;
        // The looping ALARM2 sound restarts here at volume 1, while CarController starts it at
        // 0.1.
        AudioController.PlaySound("ALARM2", StreamGroup.FX,1,true);
        PauseManager.SetPause(false);
        CarController.speed = 0.1f;
        btnPause.DOAnchorPos(new Vector2(-60f, -60f), animSpeed).SetUpdate(true);
        panelTimer.DOAnchorPos(new Vector2(50f, -50f), animSpeed).SetUpdate(true);
        panelLangth.DOAnchorPos(new Vector2(0f,-30f), animSpeed).SetUpdate(true);
        panelPause.DOAnchorPos(new Vector2(0f, pause_hidden_pos), animSpeed).SetUpdate(true);
    }

    public void BtnRestart()
    {
        // Static fields survive SceneManager.LoadScene, so these are reset by hand before the
        // reload. CarController.Start later sets wheelHealth to 1 anyway.
        CarController.curDistance = 0;
        CarController.isCrash = false;
        CarController.wheelHealth = 4;
        Pump.countTaps = 0;
        CounterStar.counterStar = 0;
        PauseManager.SetPause(false);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void BtnMainMenu()
    {
        PauseManager.SetPause(false);
        SceneLoader.SwitchToScene(Scenes.MainMenu);
    }

    /// <summary>
    /// Hides the same HUD as Losing and also brings panelWin to the screen centre. Losing shows no
    /// end panel.
    /// </summary>
    public void Win()
    {
        isPause = true;
        btnPause.DOAnchorPos(new Vector2(60f, -60f), animSpeed).SetUpdate(true);
        panelTimer.DOAnchorPos(new Vector2(-50f, -50f), animSpeed).SetUpdate(true);
        panelLangth.DOAnchorPos(new Vector2(0f, 30f), animSpeed).SetUpdate(true);
        panelWin.DOAnchorPos(new Vector2(0f, 0f), animSpeed).SetUpdate(true);
        isBreak = true;
    }

    public void Losing()
    {
        isPause = true;
        btnPause.DOAnchorPos(new Vector2(60f, -60f), animSpeed).SetUpdate(true);
        panelTimer.DOAnchorPos(new Vector2(-50f, -50f), animSpeed).SetUpdate(true);
        panelLangth.DOAnchorPos(new Vector2(0f, 30f), animSpeed).SetUpdate(true);
        isBreak = true;
    }

    public void BtnNextLevel()
    {
        PauseManager.SetPause(false);
        SceneLoader.SwitchToScene(Scenes.Accident);
    }

    /// <summary>
    /// Slides the HUD off-screen to the same positions used by pause and game end.
    /// </summary>
    void PumpHide()
    {
        btnPause.DOAnchorPos(new Vector2(60f, -60f), animSpeed).SetUpdate(true);
        panelTimer.DOAnchorPos(new Vector2(-50f, -50f), animSpeed).SetUpdate(true);
        panelLangth.DOAnchorPos(new Vector2(0f, 30f), animSpeed).SetUpdate(true);
    }

    /// <summary>
    /// Returns the HUD to its in-play positions. Repeating it each frame just restarts tweens
    /// toward the same targets.
    /// </summary>
    void PumpShow()
    {
        btnPause.DOAnchorPos(new Vector2(-60f, -60f), animSpeed).SetUpdate(true);
        panelTimer.DOAnchorPos(new Vector2(50f, -50f), animSpeed).SetUpdate(true);
        panelLangth.DOAnchorPos(new Vector2(0f, -30f), animSpeed).SetUpdate(true);
    }

    /// <summary>
    /// Together with OnPointerExit, tracks whether the pointer is over this control, for
    /// CarController's tap filter.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        isButtonEnter = true;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        isButtonEnter = false;
    }
}
