// The MainMenu scene: what its scene file holds for MainMenu, MenuController and Cheat, the Play
// button, the settings and "more games" dialogues, the language panel, the quit menu, the hidden
// test button, the rate button and the loading bar. One canvas; the buttons are named as typed.
using OBTAVEL;
using OBTAVEL.Localization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Alias = OBTAVEL.Localization.LanguageText.AliasNames;

namespace Example.Scenes
{
	public static class MainMenuScene
	{
		public const string Name = "MainMenu";

		public static void Build()
		{
			SceneParts.Camera();
			var canvas = SceneParts.Canvas();
			var root = canvas.GetComponent<RectTransform>();
			var menu = canvas.AddComponent<MainMenu>();
			canvas.AddComponent<MenuController>();
			var cheat = canvas.AddComponent<Cheat>();
			Label("Title", root, 0, 380, Alias.game_label);

			// Play, and the hidden sequence: Up, Down, Up, Down.
			var play = Button("Play", root, 0, 0, null);
			play.gameObject.AddComponent<GoToSceneButton>().target = OBTAVEL.Scenes.Cabinet;
			Label("PlayLabel", play, 0, 0, Alias.play_btn);
			Button("Up", root, 860, 200, cheat.BtnUp);
			Button("Down", root, 860, -200, cheat.BtnDown);
			var rate = Button("Rate", root, -300, -380, null);
			rate.gameObject.AddComponent<OpenURL>().URL = "market://details?id=com.example.hospital";
			Label("RateLabel", rate, 0, 0, Alias.rate_btn);

			// The settings dialogue: sounds and vibration (the music toggle hides itself).
			var settings = Dialogue("Settings", root, false);
			Button("SettingsButton", root, -860, 440, settings.OpenSettingsPannel);
			foreach (var (name, type, y) in new[] { ("MusicToggle", AudioToggle.Toggles.Music, 150f),
				("SoundsToggle", AudioToggle.Toggles.Sounds, 0f), ("VibroToggle", AudioToggle.Toggles.Vibro, -150f) })
			{
				var toggle = Ui(name, settings.pannel, 0, y, 120, 120);
				toggle.gameObject.AddComponent<Image>();
				toggle.gameObject.AddComponent<AudioToggle>().ToggleType = type;
				toggle.gameObject.AddComponent<ButtonClickSound>();
			}

			// "More games": a dialogue of links to other games, closed by its blocker.
			var more = Dialogue("MoreGames", root, true);
			Label("MoreGamesLabel", Button("MoreGamesButton", root, 300, -380, more.OpenSettingsPannel), 0, 0, Alias.more_games_btn);
			Ui("MoreGamesTitle", more.pannel, 0, 250, 600, 80).gameObject.AddComponent<LanguageTextKey>().text_key = "loc_more_games";
			int i = 0;
			foreach (var (name, alias) in new[] { ("Supermarket", Alias.loc_supermarket), ("AirController", Alias.loc_aircontroller), ("Soccer", Alias.loc_soccer) })
			{
				var link = Button(name, more.pannel, -300 + 300 * i++, 0, null);
				link.gameObject.AddComponent<OpenURL>().URL = "http://www.developer.example/" + name.ToLowerInvariant();
				Label(name + "Label", link, 0, -80, alias);
			}

			// The language button (current language's icon) slides the panel of language toggles up from
			// its holder below the screen's bottom edge, by one panel height, until they stand on the screen.
			var langs = Ui("LangPanel", Ui("LangHolder", root, -700, -940, 0, 0), 0, 0, 160, 800);
			var slider = langs.gameObject.AddComponent<SlidingPanel>();
			slider.slide_direction = new Vector2(0, 1);
			var scroll = Ui("Scroll", langs, 0, 0, 160, 800).gameObject.AddComponent<ScrollRect>();
			scroll.horizontal = false;
			scroll.content = Ui("Content", scroll.transform as RectTransform, 0, 0, 160, 800);
			scroll.content.gameObject.AddComponent<ToggleGroup>();
			var langButton = Button("LangButton", root, -700, -440, slider.ShowMenu);
			var icon = langButton.gameObject.AddComponent<LangButton>();
			slider.Rotator = Ui("Arrow", langButton, 0, 60, 40, 40);
			icon.toggles_parrent = scroll.content;
			icon.lang_array = new Sprite[5];
			for (int l = 0; l < 5; l++)
			{
				var lang = (Languages.Language)(l + 1);
				var flag = Host.BlankSprite(1, 0.7f);
				flag.name = lang.ToString();
				icon.lang_array[l] = flag;
				var toggle = Ui(flag.name, scroll.content, 0, -80 - 150 * l, 120, 120);
				toggle.anchorMin = toggle.anchorMax = new Vector2(0.5f, 1);   // from the top of the list
				toggle.gameObject.AddComponent<Image>().sprite = flag;
				toggle.gameObject.AddComponent<LangToggle>().lang = lang;
				var t = toggle.GetComponent<Toggle>();
				t.targetGraphic = toggle.GetComponent<Image>();
				t.group = scroll.content.GetComponent<ToggleGroup>();
				Host.SetField(t, "m_IsOn", l == 0);
			}

			// The quit menu (Escape): a dark back panel and the panel with OK and Cancel.
			var quit = Ui("QuitMenu", root, 0, 0, 0, 0);
			Stretch(quit);
			var quitMenu = quit.gameObject.AddComponent<QuitMenu>();
			quitMenu.PanelRaycaster = quit.gameObject.AddComponent<GraphicRaycaster>();
			var back = Ui("QuitBack", quit, 0, 0, 0, 0);
			Stretch(back);
			quitMenu.BackObject = back.gameObject;
			quitMenu.BackPanel = back.gameObject.AddComponent<Image>();
			quitMenu.QuitMenuPanel = Ui("QuitMenuPanel", back, 0, 0, 800, 500);
			Label("ExitLabel", quitMenu.QuitMenuPanel, 0, 120, Alias.exit_label);
			Button("OK", quitMenu.QuitMenuPanel, -180, -120, quitMenu.OkPressed);
			Button("Cancel", quitMenu.QuitMenuPanel, 180, -120, quitMenu.CancelPressed);

			// The hidden test panel's button (a blank corner, no click sound), and the loading bar.
			Ui("HiddenButton", root, 900, 480, 120, 120).gameObject.AddComponent<HiddenInformation>();
			var loading = Ui("Loading", root, 0, -480, 800, 40);
			var bar = Ui("ProgressBar", loading, 0, 0, 0, 0);
			Stretch(bar);
			bar.gameObject.AddComponent<LoadingProgressRect>();
			bar.gameObject.AddComponent<LoadingIndicator>();
			Ui("Percent", loading, 0, 50, 200, 40).gameObject.AddComponent<LoadingPercent>();
			var spinner = Ui("Spinner", loading, 450, 0, 60, 60).gameObject.AddComponent<EndlessRotation>();
			Host.SetField(spinner, "current_speed", new Vector3(0, 0, -6));

			menu.btnPlay = play;
			menu.btnPause = quit;
			menu.panelLanguage = langs;
			menu.panelSettings = settings.pannel;
			menu.panelADS = more.pannel;
		}

		/// <summary>A dialogue: the holder (kept active), its panel and its blocker.</summary>
		static SettingsPanel Dialogue(string name, RectTransform root, bool links)
		{
			var holder = Ui(name, root, 0, 0, 0, 0);
			Stretch(holder);
			var blocker = Ui(name + "Blocker", holder, 0, 0, 0, 0);
			Stretch(blocker);
			blocker.gameObject.AddComponent<Image>().color = new Color(0, 0, 0, 0.5f);
			blocker.gameObject.AddComponent<CanvasBlocker>();
			var panel = holder.gameObject.AddComponent<SettingsPanel>();
			panel.pannel = Ui(name + "Panel", holder, 0, 0, 1000, 700);
			panel.pannel.gameObject.AddComponent<Image>();
			panel.blocker = blocker.gameObject;
			panel.contains_external_links = links;
			return panel;
		}

		static RectTransform Ui(string name, Transform parent, float x, float y, float w, float h)
		{
			var rt = new GameObject(name, typeof(RectTransform)).GetComponent<RectTransform>();
			rt.SetParent(parent, false);
			rt.sizeDelta = new Vector2(w, h);
			rt.anchoredPosition = new Vector2(x, y);
			return rt;
		}

		static void Stretch(RectTransform rt)
		{
			rt.anchorMin = Vector2.zero;
			rt.anchorMax = Vector2.one;
		}

		/// <summary>A button with the click sound; onClick, when given, is its inspector wiring.</summary>
		static RectTransform Button(string name, Transform parent, float x, float y, UnityAction onClick)
		{
			var rt = Ui(name, parent, x, y, 200, 120);
			rt.gameObject.AddComponent<Image>().sprite = Host.BlankSprite(2, 1.2f);
			var button = rt.gameObject.AddComponent<Button>();
			if (onClick != null)
				button.onClick.AddListener(onClick);
			rt.gameObject.AddComponent<ButtonClickSound>();
			return rt;
		}

		static void Label(string name, Transform parent, float x, float y, Alias alias) =>
			Ui(name, parent, x, y, 400, 80).gameObject.AddComponent<LanguageText>().alias = alias;
	}
}
