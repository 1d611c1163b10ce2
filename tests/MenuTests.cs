// The main menu and the Cabinet: each job played as the example plays it.
using System;
using System.IO;
using System.Linq;
using Example;
using OBTAVEL;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each case launches a scene with seed 7, waits a second for it to start, then clicks through one
/// job and checks the printed lines and the objects shown.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// FirstOrDefault returns null for a missing name, which lets a case assert that an object was
	/// never created.
	/// </summary>
	static GameObject Find(string name) =>
		UnityEngine.Object.FindObjectsOfType<Transform>(true).Select(t => t.gameObject).FirstOrDefault(g => g.name == name);

	/// <summary>
	/// True only when the object exists and it and all its parents are active.
	/// </summary>
	static bool Shown(string name) => Find(name) != null && Find(name).activeInHierarchy;

	static void Start(string scene = "MainMenu", string data = null, int seed = 7)
	{
		UnityEngine.Random.InitState(seed);
		// The data argument names the data folder, so two launches given the same folder share
		// saved settings.
		Launcher.Start(scene, false, data);
		Player.Wait(1f);
	}

	// What was printed from the given line on.
	static string[] Since(int from) => Host.Output.Skip(from).ToArray();

	// The lines in this order among what was printed (others may come between).
	static void InOrder(params string[] lines)
	{
		int at = 0;
		foreach (string line in lines)
		{
			// A prefix match, so lines with a suffix such as " (muted)" still count; the search
			// goes on from just past the previous match.
			at = Host.Output.FindIndex(at, l => l.StartsWith(line));
			Assert.True(at >= 0, "missing in order: " + line);
			at++;
		}
	}

	static void TapHidden(int times)
	{
		for (int i = 0; i < times; i++)
			Player.Click("HiddenButton");
	}

	// The interstitial's delay counted from now by the game's own timer (static, so an earlier test's
	// ad would count), then waited out.
	static void PassTheInterstitialDelay()
	{
		ManagerGoogle.ResetLastInterstitialTime();
		// The extra 0.1 s puts the wait strictly past the delay.
		Player.Wait(OBTAVELSettings.settings.ads_interstitial_delay + 0.1f);
	}

	[Fact]
	public void TheMenuOpensWithMusicAndGreeting()
	{
		Start();
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		InOrder("[scene] MainMenu", "[sound] play hp-1", "[sound] play Kid lounge 1");
		Assert.Equal("Play", Find("PlayLabel").GetComponent<Text>().text);
	}

	[Fact]
	public void UpDownUpDownLoadsTheLiftAndAWrongPressResets()
	{
		Start();
		// The fourth press is wrong and resets the sequence, so the Down after it loads nothing.
		foreach (string b in new[] { "Up", "Down", "Up", "Up", "Down" })
			Player.Click(b);
		Player.Wait(0.5f);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		foreach (string b in new[] { "Up", "Down", "Up", "Down" })
			Player.Click(b);
		Player.Wait(0.5f);
		Assert.Equal("Lift", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void PlayReachesTheCabinetWhoseMusicPlaysAndStopsWhenLeft()
	{
		Start();
		Player.Click("Play");
		Player.Wait(1.5f);
		Assert.Equal("Cabinet", SceneManager.GetActiveScene().name);
		Assert.True(AudioController.IsSoundPlaying("Kid lounge 1"));
		// The music started in the menu carries on into the Cabinet and stops only when the
		// Cabinet is left for the Corridor.
		Assert.DoesNotContain("[sound] stop Kid lounge 1", Host.Output);
		Player.Click("DoorCorridor");
		Player.Wait(1.5f);
		InOrder("[scene] Cabinet", "[sound] stop Kid lounge 1", "[scene] Corridor");
	}

	[Fact]
	public void TheRoadDoorAfterTheDelayShowsAnInterstitialAndTheRoadLoadsWhenItCloses()
	{
		Start("Cabinet");
		PassTheInterstitialDelay();
		int at = Host.Output.Count;
		Player.Click("DoorRoad");
		// The interstitial shows at the click itself while the Cabinet is still active; Accident
		// loads only after the ad has closed.
		Assert.Contains("[ads] interstitial shown", Since(at));
		Assert.Equal("Cabinet", SceneManager.GetActiveScene().name);
		Player.Wait(3f);
		Assert.Equal(new[] { "[ads] interstitial shown", "[ads] interstitial closed", "[scene] Accident" },
			Since(at).Where(l => l.StartsWith("[ads] interstitial") || l.StartsWith("[scene]")));
		Assert.Equal("Accident", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void SoundsAndVibrationTogglesMuteAndSave()
	{
		// The same folder is passed to both launches, so the second one reads the toggles saved by
		// the first.
		string data = Path.Combine(Path.GetTempPath(), "menu-" + Guid.NewGuid().ToString("N"));
		Start("MainMenu", data);
		Player.Click("SettingsButton");
		Player.Wait(0.5f);
		int at = Host.Output.Count;
		Player.Click("SoundsToggle");
		// A muted sound is still printed, with the " (muted)" suffix.
		Assert.Contains("[sound] play Button - Click (muted)", Since(at));
		at = Host.Output.Count;
		Player.Click("VibroToggle");
		Player.Click("Play");
		Assert.DoesNotContain("[vibrate]", Since(at));
		Player.Wait(0.5f);

		Start("MainMenu", data);
		// After the restart the saved settings hold: the menu music plays muted and a click
		// vibrates nothing.
		Assert.Contains("[sound] play hp-1 (muted)", Host.Output);
		Player.Click("Up");
		Assert.Contains("[sound] play Button - Click (muted)", Host.Output);
		Assert.DoesNotContain("[vibrate]", Host.Output);
	}

	[Fact]
	public void TheLanguageSwitchChangesTextAndIcon()
	{
		Start();
		var icon = Find("LangButton").GetComponent<Image>();
		Assert.Equal("English", icon.sprite.name);
		Player.Click("LangButton");
		Player.Wait(0.6f);
		Player.Click("Russian");
		Assert.Equal("Russian", icon.sprite.name);
		Player.Key(KeyCode.Escape);
		Player.Wait(0.5f);
		// The Escape dialog shows its label in the newly chosen language.
		Assert.Equal("Выйти из игры?", Find("ExitLabel").GetComponent<Text>().text);
	}

	[Fact]
	public void EscapeOpensTheQuitMenuCancelClosesItOkQuits()
	{
		Start();
		Assert.False(Shown("OK"));
		Player.Key(KeyCode.Escape);
		Player.Wait(0.5f);
		Assert.True(Shown("OK"));
		Player.Click("Cancel");
		Player.Wait(0.5f);
		Assert.False(Shown("OK"));
		Player.Key(KeyCode.Escape);
		Player.Wait(0.5f);
		Player.Click("OK");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void LoadingProgressIsShownWhileASceneLoads()
	{
		Start();
		var percent = Find("Percent").GetComponent<Text>();
		var bar = Find("ProgressBar").GetComponent<RectTransform>();
		// The percent text stays empty until loading starts; only frames that show a percent are
		// recorded, with the bar's anchorMax.x as the progress, for at most 120 frames.
		Assert.Equal("", percent.text);
		Player.Click("Play");
		var seen = new System.Collections.Generic.List<float>();
		for (int i = 0; i < 120 && SceneManager.GetActiveScene().name == "MainMenu"; i++)
		{
			if (percent.text != "")
				seen.Add(bar.anchorMax.x);
			Player.Wait(Player.FrameStep);
		}
		Assert.Equal("Cabinet", SceneManager.GetActiveScene().name);
		Assert.Contains(0f, seen);
		// The recorded progress must include 0 and at least one value strictly between 0 and 1.
		Assert.Contains(seen, p => p > 0f && p < 1f);
	}

	[Fact]
	public void TheHiddenPanelOpensAfterEightTapsWithinEightSecondsAndReachesTheAdsAndNotifications()
	{
		Start();
		TapHidden(7);
		Player.Wait(8.5f);
		// Seven taps, with more than eight seconds then passing, never create the panel at all.
		Assert.Null(Find("HiddenInfo"));
		TapHidden(8);
		Assert.True(Shown("HiddenInfo"));
		PassTheInterstitialDelay();
		int at = Host.Output.Count;
		Player.Click("Show Interstitial");
		Player.Wait(6f);
		Player.Click("Show Rewarded");
		Player.Wait(6f);
		Player.Click("Show Ad");
		Player.Click("Hide Ad");
		Player.Click("Test Push");
		// Only shown, hidden and scheduled lines are kept, cut at " at " and " for " so that what
		// follows them is ignored.
		Assert.Equal(new[] { "[ads] interstitial shown", "[ads] rewarded video shown", "[ads] banner shown", "[ads] banner hidden", "[notification] scheduled \"Test Title\"" },
			Since(at).Where(l => l.Contains(" shown") || l.Contains("hidden") || l.Contains("scheduled")).Select(l => l.Split(" at ")[0].Split(" for ")[0]));
		Player.Wait(8f);
		// Eight seconds after the panel's buttons, the app has asked to quit.
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void TheMoreGamesDialogHidesTheBannerWhileShownAndClosesOnABlockerClick()
	{
		Start();
		TapHidden(8);
		Player.Click("Show Ad");
		// The banner is shown from the hidden panel, which is then closed so the MoreGames button
		// can be reached.
		Player.Click("Close");
		Player.Wait(1.5f);
		int at = Host.Output.Count;
		Player.Click("MoreGamesButton");
		Player.Wait(0.5f);
		Assert.True(Shown("MoreGamesPanel"));
		Assert.Contains("[ads] banner hidden", Since(at));
		at = Host.Output.Count;
		Player.Click("MoreGamesBlocker");
		Player.Wait(0.5f);
		Assert.False(Shown("MoreGamesPanel"));
		// A prefix match, since the banner line may carry more text after "shown".
		Assert.Contains(Since(at), l => l.StartsWith("[ads] banner shown"));
	}

	[Fact]
	public void OpenUrlOpensItsUrl()
	{
		Start();
		Player.Click("Rate");
		Assert.Contains("[url] market://details?id=com.example.hospital", Host.Output);
	}
}
