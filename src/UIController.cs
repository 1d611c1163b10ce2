/*
 * Drives the pause menu. BtnPause and BtnResume slide the buttons, toggle the fader and
 * PauseManager, and set IsPause. BtnMainMenu unpauses before loading the main menu.
 */
using DG.Tweening;
using OBTAVEL;
using UnityEngine;

public class UIController : MonoBehaviour
{
	public RectTransform PauseButton, ResumeButton, MainMenuButton;
	public bool IsPause;
	public GameObject Fader;
	public static UIController Instance;
	
	private Vector3 pauseButtonStartPos;
	private float animSpeed = 0.25f;

	void Awake()
	{
		// The pause button's anchored position is saved before any tween moves it, so BtnResume
		// can return it there.
		pauseButtonStartPos = PauseButton.anchoredPosition;
		Instance = this;
	}
	void Start()
	{
		Time.timeScale = 1;
	}
	

	public void BtnPause()
    {
		AudioController.Release();
		Fader.SetActive(true);
		PauseManager.SetPause(true);
		// SetUpdate(true) lets these tweens play while the game is paused.
		ResumeButton.DOAnchorPos(new Vector2(100, 0), animSpeed).SetUpdate(true).SetEase(Ease.OutCubic);
		MainMenuButton.DOAnchorPos(new Vector2(-100, 0), animSpeed).SetUpdate(true).SetEase(Ease.OutCubic);
		// Moves the button to minus twice its x; a start x of 80 goes to -160.
		PauseButton.DOAnchorPos(new Vector2(-(pauseButtonStartPos.x*2), pauseButtonStartPos.y), animSpeed).SetUpdate(true);
		AudioController.StopSound("Shagi 1");
		IsPause = true;
	}

	public void BtnResume()
    {
		// Resume always starts the walking loop, whether or not it was playing before the pause.
		AudioController.PlaySound("Shagi 1", StreamGroup.FX, 1, true);
		Fader.SetActive(false);
		
		PauseManager.SetPause(false);
		ResumeButton.DOAnchorPos(new Vector2(470, 0), animSpeed).SetUpdate(true);
		MainMenuButton.DOAnchorPos(new Vector2(-470, 0), animSpeed).SetUpdate(true);
		PauseButton.DOAnchorPos(pauseButtonStartPos, animSpeed).SetUpdate(true);
		IsPause = false;
	}

	public void BtnRestart()
    {
		// Only unpauses; no scene is reloaded here.
		PauseManager.SetPause(false);
	}
	public void BtnMainMenu()
    {
		PauseManager.SetPause(false);
		SceneLoader.SwitchToScene(Scenes.MainMenu);
	}
}
