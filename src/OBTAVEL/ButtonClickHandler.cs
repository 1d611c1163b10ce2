/*
 * Base class for buttons: Awake subscribes the virtual OnButtonClick to the Button's onClick, and
 * subclasses override that method to act.
 */
using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL
{
	[RequireComponent(typeof(Button))]
	public class ButtonClickHandler : MonoBehaviour
	{
		protected Button button;
		protected RectTransform rectTransform;

		public bool center_pivot = true;

		/// <summary>
		/// Subclasses that override Awake must call base.Awake, or clicks are not wired up.
		/// </summary>
		protected virtual void Awake()
		{
			rectTransform = GetComponent<RectTransform>();
			button = GetComponent<Button>();
			button.onClick.AddListener(OnButtonClick);

			// Unscaled time lets the button's Animator keep running when Time.timeScale is zero.
			Animator animator = GetComponent<Animator>();
			if (animator != null)
				animator.updateMode = AnimatorUpdateMode.UnscaledTime;

			if (center_pivot)
				RectTransformUtils.CenterPivot(rectTransform);
		}

		protected virtual void OnButtonClick()
		{
		}
	}
}
