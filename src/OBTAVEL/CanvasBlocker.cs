/*
 * Full-screen blocker that reports only through static events: enabling or disabling it raises
 * OnCanvasLocked with true or false, and a click on it raises OnClick.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace OBTAVEL
{
	public class CanvasBlocker : MonoBehaviour, IPointerClickHandler, IEventSystemHandler
	{
		public delegate void ActionCallback();
		public delegate void Callback(bool locked);

		/// <summary>
		/// These events are static, so every subscriber hears every blocker instance; each enabled
		/// DialoguePanel subscribes to OnClick.
		/// </summary>
		public static event Callback OnCanvasLocked;
		public static event ActionCallback OnClick;

		void OnEnable()
		{
			if (OnCanvasLocked != null)
				OnCanvasLocked(true);
		}

		void OnDisable()
		{
			if (OnCanvasLocked != null)
				OnCanvasLocked(false);
		}

		void Action()
		{
			if (OnClick != null)
				OnClick();
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			Action();
		}
	}
}
