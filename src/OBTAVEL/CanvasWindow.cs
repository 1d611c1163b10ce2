/*
 * Builds Unity UI elements from code: the constructor makes a full-screen root under
 * ServiceContainer.canvas, and static helpers create horizontal or vertical layout groups, text
 * labels, buttons, toggles and a vertical scroll view. Every helper goes through AddObject, which
 * creates a named GameObject with a RectTransform parented to the given transform, so elements
 * nest by passing one helper's returned RectTransform as another's parent. Buttons and toggles put
 * a stretched Text child from AddText over an Image background on the same object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


namespace OBTAVEL
{
	public class CanvasWindow 
	{
		public GameObject	baseObject;
		public RectTransform baseTran;

		public CanvasWindow ()
		{
			// Anchors spanning 0..1 with a zero sizeDelta make the root rect exactly cover the
			// canvas.
			baseObject = AddObject("HiddenInfo", ServiceContainer.canvas, out baseTran);
			baseTran.sizeDelta = Vector2.zero;
			baseTran.anchorMin = Vector2.zero;
			baseTran.anchorMax = Vector2.one;
		}

		#region Static methods

		public static  RectTransform AddHorizontal(RectTransform parent)
		{
			RectTransform tran;
			GameObject obj = AddObject("Horizontal", parent, out tran);
			HorizontalLayoutGroup group = obj.AddComponent<HorizontalLayoutGroup>();
			group.spacing = 7;
			group.padding = new RectOffset(3, 3, 3, 3);
			return tran;
		}

		public static RectTransform AddVertical(RectTransform parent)
		{
			RectTransform tran;
			GameObject obj = AddObject("Vertical", parent, out tran);
			VerticalLayoutGroup group = obj.AddComponent<VerticalLayoutGroup>();
			group.spacing = 7;
			group.padding = new RectOffset(3, 3, 3, 3);
			return tran;
		}

		public static GameObject AddObject(string name, RectTransform parent, out RectTransform rectTran)
		{
			GameObject obj = new GameObject(name);
			rectTran = obj.AddComponent<RectTransform>();
			// Passing false keeps the new object's local position, rotation and scale, so layout
			// values set afterwards are relative to the parent.
			rectTran.SetParent(parent, false);
			return obj;
		}

		/// <summary>
		/// The rect spans the area between the caller's anchors, and height is added on top of that
		/// span through sizeDelta.y; with the default 0 and anchors (0,0)-(1,1) the text fills its
		/// parent exactly.
		/// </summary>
		public static Text AddText(RectTransform parent, Vector2 anchorMin, Vector2 anchorMax, float height = 0f)
		{
			RectTransform tran;
			GameObject obj = AddObject("Text", parent, out tran);
			tran.sizeDelta = new Vector2(0f, height);
			tran.anchorMin = anchorMin;
			tran.anchorMax = anchorMax;

			Text txt = obj.AddComponent<Text>();
			Font ArialFont = (Font)Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");
			txt.font = ArialFont;
			// Best fit lets the font size shrink or grow so the label fits its rect.
			txt.resizeTextForBestFit = true;
			txt.color = Color.white;
			txt.alignment = TextAnchor.MiddleCenter;
			obj.AddComponent<Outline>();
			return txt;
		}

		public static Button AddButton(RectTransform parent, string label, UnityEngine.Events.UnityAction onClick)
		{
			RectTransform tran;
			GameObject obj = AddObject("Button", parent, out tran);

			Image img = obj.AddComponent<Image>();
			img.color = new Color32(165, 165, 165, 255);

			Button button = obj.AddComponent<Button>();
			Text txt = AddText(tran, Vector2.zero, Vector2.one);
			txt.text = label;
		
			button.onClick.AddListener(onClick);
			return button;
		}

		/// <summary>
		/// Links a toggle's background and label; OnChange recolors the background green when on or
		/// the same grey as buttons when off, then raises OnChangeEvent.
		/// </summary>
		public class ChangeToggle
		{
			public Image background;
			public Text label;
			public void OnChange(bool isOn)
			{
				background.color = isOn ? new Color32(150, 220, 160, 255) : new Color32(165, 165, 165, 255);
				if(OnChangeEvent != null) OnChangeEvent(this, isOn);
			}
			public event Action<ChangeToggle, bool> OnChangeEvent;
		}

		public static Toggle AddToggle(RectTransform parent, string label, bool isOn, Action<ChangeToggle, bool> onChange = null)
		{
			RectTransform tran;
			GameObject obj = AddObject("Toggle", parent, out tran);

			Toggle toggle = obj.AddComponent<Toggle>();
			toggle.toggleTransition = Toggle.ToggleTransition.None;
			ChangeToggle toggleInfo = new ChangeToggle
			{
				background = obj.AddComponent<Image>(),
				label = AddText(tran, Vector2.zero, Vector2.one)
			};
			toggle.targetGraphic = toggleInfo.background;
			toggleInfo.label.text = label;
			// isOn is set before the listener is added, so this assignment does not run OnChange
			// through onValueChanged.
			toggle.isOn = isOn;
			toggle.onValueChanged.AddListener(toggleInfo.OnChange);
			// Called directly to give the background its starting color; it runs before onChange
			// is subscribed, so the caller's callback is not raised for the initial state. A null
			// onChange leaves the event unchanged.
			toggleInfo.OnChange(isOn);
			toggleInfo.OnChangeEvent += onChange;
			return toggle;
		}

		/// <summary>
		/// Returns the content rect to put children in and hands back the viewport through
		/// viewTran. Scrolling is vertical only, and the Mask clips children to the viewport's
		/// Image.
		/// </summary>
		public static RectTransform AddRectView(RectTransform parent, float contentHeight, out RectTransform viewTran)
		{
			GameObject scrollObj = AddObject("RectView", parent, out viewTran);
			viewTran.pivot = new Vector2(0.5f, 1f);
			ScrollRect scroll = scrollObj.AddComponent<ScrollRect>();
			scroll.horizontal = false;
			scroll.viewport = viewTran;
			Image scrollImage = scrollObj.AddComponent<Image>();
			scrollImage.color = new Color(0.8f, 0.8f, 0.8f, 0.3f);
			scrollObj.AddComponent<Mask>();

			RectTransform contentTran;
			AddObject("Content", viewTran, out contentTran);
			// With a top pivot and anchors along the top edge, content is full width,
			// contentHeight tall and extends downward from the top of the view.
			contentTran.pivot = new Vector2(0.5f, 1f);
			contentTran.sizeDelta = new Vector2(0, contentHeight);
			contentTran.anchorMin = Vector2.up;
			contentTran.anchorMax = Vector2.one;
			scroll.content = contentTran;
			return contentTran;
		}

		#endregion
	}

}
