// The Cabinet scene: the doctor's room with its music (Cabinet) and its doors, buttons that go to
// the corridor game and to the road game (Accident), and a button back to the menu.
using OBTAVEL;
using UnityEngine;
using UnityEngine.UI;

namespace Example.Scenes
{
	public static class CabinetScene
	{
		public const string Name = "Cabinet";

		public static void Build()
		{
			SceneParts.Camera();
			var canvas = SceneParts.Canvas();
			canvas.AddComponent<Cabinet>();
			Door("DoorCorridor", canvas.transform, -500, OBTAVEL.Scenes.Corridor);
			Door("DoorRoad", canvas.transform, 500, OBTAVEL.Scenes.Accident);
			Door("BtnMenu", canvas.transform, -860, OBTAVEL.Scenes.MainMenu).anchoredPosition = new Vector2(-860, 440);
		}

		static RectTransform Door(string name, Transform parent, float x, OBTAVEL.Scenes target)
		{
			var rt = new GameObject(name, typeof(RectTransform)).GetComponent<RectTransform>();
			rt.SetParent(parent, false);
			rt.sizeDelta = new Vector2(300, 600);
			rt.anchoredPosition = new Vector2(x, 0);
			rt.gameObject.AddComponent<Image>().sprite = Host.BlankSprite(3, 6);
			rt.gameObject.AddComponent<GoToSceneButton>().target = target;
			rt.gameObject.AddComponent<ButtonClickSound>();
			return rt;
		}
	}
}
