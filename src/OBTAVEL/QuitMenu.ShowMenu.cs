using UnityEngine;
using DG.Tweening;

namespace OBTAVEL
{
	public partial class QuitMenu
	{
		/// <summary>
		/// Shows the menu when hidden and hides it when shown: the panel slides in from MenuShift
		/// and the back panel fades to TargetAlpha, then back. Calls while it moves are ignored.
		/// </summary>
		public void ShowMenu()
		{
			if (isMoving)
				return;

			isMoving = true;
			menuShown = !menuShown;

			if (menuShown)
				BackObject.SetActive(true);
			PanelRaycaster.enabled = menuShown;

			seq = DOTween.Sequence();
			seq.Join(QuitMenuPanel.DOLocalMove(menuShown ? Vector2.zero : MenuShift, AnimationDuration));
			seq.Join(BackPanel.DOFade(menuShown ? TargetAlpha : 0f, AnimationDuration));
			seq.AppendCallback(OnEndTween);
			seq.SetUpdate(true);
		}
	}
}
