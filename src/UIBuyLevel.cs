/*
 * Shows a purchase popup that pauses play and hides ObjectsToHide. A successful purchase,
 * signalled by the billing event while the popup is enabled, restores the scene and the walking
 * sound. BtnExit restores the scene without the sound and loads the Lift scene.
 */
using System.Collections.Generic;
using DG.Tweening;
using OBTAVEL;
using OBTAVEL.IAP;
using UnityEngine;

public class UIBuyLevel : MonoBehaviour
{
	/// <summary>
	/// Whichever instance ran Awake last is the one stored here.
	/// </summary>
	public static UIBuyLevel instance;

	public RectTransform panelBuy;
	public bool isBuy;
	public GameObject Fader;
	public List<GameObject> ObjectsToHide;

	private bool _isWalkSoundPlayed;

	void Awake()
	{
		instance = this;
	}

	private void OnEnable()
	{
		BillingManager.OnPurchaseSucceded += BtnBuy;
	}

	private void OnDisable()
	{
		BillingManager.OnPurchaseSucceded -= BtnBuy;
	}

	public void BtnBuy(ProductProperties prop)
	{
		isBuy = true;
		Time.timeScale = 1;
		PauseManager.SetPause(false);
		Fader.SetActive(false);
		for (int i = 0; i < ObjectsToHide.Count; i++)
		{
			ObjectsToHide[i].SetActive(true);
		}

		// SetUpdate(true) keeps the tween running while the game is paused.
		panelBuy.DOScale(0f, 1f).SetUpdate(true);
		AudioController.Release();
		AudioController.StopSound("buy_full_male");
		if (_isWalkSoundPlayed)
		{
			// The walking loop resumes only if PanelByShow found it playing.
			AudioController.PlaySound("Shagi 1", StreamGroup.FX, 1f, true);
		}
	}

	public void PanelByShow()
	{
		PauseManager.SetPause(true);
		AudioController.Pause();
		AudioController.PlaySound("buy_full_male");
		for (int i = 0; i < ObjectsToHide.Count; i++)
		{
			ObjectsToHide[i].SetActive(false);
		}
		Fader.SetActive(true);
		panelBuy.DOScale(0.55f, 1f).SetUpdate(true);
		// This check must come before StopSound, or it would always record false.
		_isWalkSoundPlayed = AudioController.IsSoundPlaying("Shagi 1");
		AudioController.StopSound("Shagi 1");
	}

	public void BtnExit()
	{
		isBuy = false;
		PauseManager.SetPause(false);
		Fader.SetActive(false);
		for (int i = 0; i < ObjectsToHide.Count; i++)
		{
			ObjectsToHide[i].SetActive(true);
		}

		panelBuy.DOScale(0f, 1f).SetUpdate(true);
		AudioController.StopSound("buy_full_male");
		SceneLoader.SwitchToScene(Scenes.Lift);

	}
}
