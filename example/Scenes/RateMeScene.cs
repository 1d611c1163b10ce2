// The RateMeScene scene: the "rate us" dialogue that RateMeOffer shows on leaving the road game,
// with a rate button (OpenURL to the store page) and one going on to the scene the offer held back
// (the Cabinet when none).
using OBTAVEL;
using OBTAVEL.Localization;
using RateMePlugin;
using UnityEngine;
using UnityEngine.UI;

namespace Example.Scenes
{
	public static class RateMeSetup
	{
		public const string Name = "RateMeScene";

		public static void Build()
		{
			SceneParts.Camera();
			var canvas = SceneParts.Canvas();
			var rate = Button("RateButton", canvas.transform, -250);
			rate.AddComponent<OpenURL>().URL = "market://details?id=com.example.hospital";
			var label = new GameObject("RateLabel", typeof(RectTransform));
			label.transform.SetParent(rate.transform, false);
			label.AddComponent<LanguageText>().alias = LanguageText.AliasNames.rate_btn;
			Button("ContinueButton", canvas.transform, 250).AddComponent<RateMeContinueButton>().target = OBTAVEL.Scenes.Cabinet;
		}

		static GameObject Button(string name, Transform parent, float x)
		{
			var rt = new GameObject(name, typeof(RectTransform)).GetComponent<RectTransform>();
			rt.SetParent(parent, false);
			rt.sizeDelta = new Vector2(300, 150);
			rt.anchoredPosition = new Vector2(x, -200);
			rt.gameObject.AddComponent<Image>().sprite = Host.BlankSprite(3, 1.5f);
			rt.gameObject.AddComponent<ButtonClickSound>();
			return rt.gameObject;
		}
	}
}
