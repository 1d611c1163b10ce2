/*
 * Quit confirmation menu: the Escape key and the Cancel button both call ShowMenu, and OK quits
 * the application, which has no effect in the editor. isMoving and menuShown track the menu's
 * tween and visibility, and OnEndTween clears isMoving.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace OBTAVEL
{
	public partial class QuitMenu : MonoBehaviour
	{
		/// <summary>
		/// Start places QuitMenuPanel at this local position as its hidden resting place.
		/// </summary>
		private Vector2 MenuShift = new Vector2(0, 1000);

		private const float TargetAlpha = 0.8f;
		private const float AnimationDuration = 0.25f;

		public GraphicRaycaster PanelRaycaster;
		public GameObject       BackObject;
		public RectTransform    QuitMenuPanel;
		public Image            BackPanel;

		private bool isMoving;
		private bool menuShown;
		
		private Sequence seq;
		
		public void ProcessKey(KeyCode key)
		{
			if (key == KeyCode.Escape)
				ShowMenu();
		}

		void Awake()
		{
		}

		/// <summary>
		/// Sets the hidden state: the back object is inactive, the raycaster is off so the panel
		/// takes no input, and the back panel is fully transparent.
		/// </summary>
		void Start()
		{
			BackObject.SetActive(false);
			PanelRaycaster.enabled = false;
			BackPanel.color = new Color(0, 0, 0, 0);
			QuitMenuPanel.localPosition = MenuShift;

			isMoving  = false;
			menuShown = false;
		}

		void OnEnable()
		{
			KeyListener.AddKey(KeyCode.Escape, ProcessKey);
		}

		void OnDisable()
		{
			KeyListener.OnKeyPressed -= ProcessKey;
		}

		public void OkPressed()
		{
			Application.Quit();
		}

		public void CancelPressed()
		{
			ShowMenu();
		}

        void OnEndTween()
        {
            // BackObject is turned off only after a hide finishes, so it stays visible while the
            // menu moves out.
            isMoving = false;

            if (!menuShown)
            {
                BackObject.SetActive(false);
            }
        }
	}
}
