/*
 * Dialogue panel shown and hidden by scaling pannel between 0 and 1, with blocker active alongside
 * it. ShowPannel records the state and runs AnimatePanel. When contains_external_links is set, it
 * also registers the panel with ExternalLinksManager or removes it. While enabled, the panel
 * listens for CanvasBlocker clicks and hides itself when one arrives.
 */
using UnityEngine;
using DG.Tweening;

namespace OBTAVEL
{
	public class DialoguePanel : MonoBehaviour, IExternalLink, IExternalLinkView, IExternalLinkBuilder
	{
		public bool contains_external_links = false;

		public RectTransform pannel;
		public GameObject blocker;
		public float anim_duration = 0.2f;

		public Ease easing = Ease.InCubic;

		protected bool pannel_shown = false;

		protected virtual void OnEnable()
		{
			// Each enable starts the panel hidden, at zero scale and without a tween.
			ShowPannel(false, false);
			
			CanvasBlocker.OnClick += OnBlockerClick;
		}

		protected virtual void OnDisable()
		{
			CanvasBlocker.OnClick -= OnBlockerClick;
			
			// Only a shown panel holds a link, so the link is removed when the panel is disabled
			// while open.
			if (pannel_shown)
				DestroyLink();
		}

		protected virtual void OnBlockerClick()
		{
			ShowPannel(false);
		}

		protected virtual void ShowPannel(bool param, bool use_tween=true)
		{
			pannel_shown = param;
			AnimatePanel (param, use_tween);
			
			if (pannel_shown)
				CreateLink();
			else
				DestroyLink();
		}

		protected virtual void AnimatePanel(bool show, bool use_tween)
		{
			// A hide tween still running must not deactivate the panel shown now.
			pannel.DOKill();
			// A tweened show activates the objects first so the scale-up is visible; a tweened
			// hide deactivates them only when the scale-down completes.
			if (use_tween)
			{
				if (show)
					ActivatePanelObjects(show);

				// SetUpdate(true) makes the tween ignore Time.timeScale, so it still runs while
				// the game is paused.
				var tParams = new TweenParams().SetEase(easing).SetUpdate(true);
				if (!show)
					tParams.OnComplete(DeactivatePanelObjects);

				TweenAnimation(show, tParams);
			}
			else
			{
				// Without a tween, the scale is set at once and the objects are switched
				// immediately.
				NoTweenAction(show);
				ActivatePanelObjects(show);
			}
		}

		protected virtual Tweener TweenAnimation(bool show, TweenParams tParams)
		{
			return pannel.DOScale(show ? 1 : 0, anim_duration).SetAs(tParams);
		}

		protected virtual void NoTweenAction(bool show)
		{
			pannel.localScale = show ? Vector3.one : Vector3.zero;
		}

		protected virtual void ActivatePanelObjects(bool param)
		{
			pannel.gameObject.SetActive(param);
			blocker.SetActive(param);
		}

		protected void DeactivatePanelObjects()
		{
			ActivatePanelObjects(false);
		}



		// IExternalLink properties
		public bool IsStatic { get{ return false; } }

		// IExternalLinkView methods
		void IExternalLinkView.Show(bool param)
		{
			// Only hide requests are honoured, and they hide the panel instantly.
			if (!param)
				ShowPannel(false, false);
		}

		// IExternalLinkBuilder methods
		public void CreateLink()
		{
			if (contains_external_links)
				ExternalLinksManager.AddLink(this);
		}

		public void DestroyLink()
		{
			if (contains_external_links)
				ExternalLinksManager.DeleteLink(this);
		}
	}
}
