/*
 * Pause menu buttons set PauseManager's state and slide the pause panel and buttons with DOTween.
 * Each tween uses SetUpdate(true), so it runs on unscaled time and still moves when Time.timeScale
 * is zero.
 */
using DG.Tweening;
using OBTAVEL;
using UnityEngine;

public class Pause : MonoBehaviour
{
    public RectTransform panelPause;
    public RectTransform btnPause;
    public RectTransform btnBreak;
    private float animSpeed = 0.25f;
    private float pause_hidden_pos = 600;

    // Use this for initialization
    private void Start()
    {
        PauseManager.SetPause(false);

        // The panel starts off-screen at y = 600, the same position BtnResume slides it back to.
        panelPause.anchoredPosition = new Vector2(0, pause_hidden_pos);
    }

    //Button
    public void BtnPause()
    {
        PauseManager.SetPause(true);

        panelPause.DOAnchorPos(new Vector2(0, 130), animSpeed).SetUpdate(true);
        btnBreak.DOAnchorPos(new Vector2(60, 0), animSpeed).SetUpdate(true);
        btnPause.DOAnchorPos(new Vector2(50, -50), animSpeed).SetUpdate(true);
    }

    //Button
    public void BtnResume()
    {
        PauseManager.SetPause(false);

        panelPause.DOAnchorPos(new Vector2(0, pause_hidden_pos), animSpeed).SetUpdate(true);
        btnBreak.DOAnchorPos(new Vector2(-60, 0), animSpeed).SetUpdate(true);
        btnPause.DOAnchorPos(new Vector2(-50, -50), animSpeed).SetUpdate(true);
    }

    //Button
    public void BtnRestart()
    {
        // The pause is cleared before switching, so the loaded scene does not start paused.
        PauseManager.SetPause(false);
        SceneLoader.SwitchToScene(Scenes.Ambulance);
    }

    //Button
    public void BtnMainMenu()
    {
        PauseManager.SetPause(false);
        SceneLoader.SwitchToScene(Scenes.MainMenu);
    }

    public void BtnBreakShow()
    {
       // Moves btnBreak to the same x = -60 position that BtnResume uses.
       btnBreak.DOAnchorPos(new Vector2(-60, 0), animSpeed).SetUpdate(true);
    }

    //Button
    public void BtnBreak()
    {
        CarController.instance.Break();
    }
}
