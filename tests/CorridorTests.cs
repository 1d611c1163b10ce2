// The Corridor scene: the walk to the lift, lanes, props and patients, win and lose, the
// pause menu and the purchase panel, played as the example plays them.
using System.Linq;
using Example;
using OBTAVEL.IAP;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each case seeds Random with a fixed value before launching Corridor, and the events it waits for
/// depend on that seed: seed 0 brings a prop into her lane and seed 12 a patient. Player waits,
/// swipes and clicks then drive the scene, and the case checks the lines printed to Host.Output
/// together with the state of the objects.
/// </summary>
public class CorridorTests
{
	/// <summary>
	/// The true argument includes inactive objects, so hidden panels such as PauseFader can still
	/// be found; First throws when no object has the name, which fails the case.
	/// </summary>
	static GameObject Find(string name) =>
		Object.FindObjectsOfType<Transform>(true).Select(t => t.gameObject).First(g => g.name == name);

	static PeppasControllerCorridor Peppa => PeppasControllerCorridor.Instance;
	/// <summary>
	/// The x position of HeadIndicator, read before and after a wait to tell whether the walk moved
	/// on.
	/// </summary>
	static float Head => Find("HeadIndicator").transform.position.x;
	/// <summary>
	/// Counts exact matches only, so each repeat of a line counts, e.g. every UpDownPepa play.
	/// </summary>
	static int Count(string line) => Host.Output.Count(l => l == line);

	static void Start(int seed)
	{
		// Seeding before Launcher.Start makes the random draws made while the scene starts
		// repeatable.
		Random.InitState(seed);
		Launcher.Start("Corridor");
	}

	// Runs frames until the line is printed (at most the given seconds).
	static void WaitFor(string line, float seconds)
	{
		// The bound allows 60 frame steps per second, e.g. 8 seconds gives at most 480 steps; the
		// loop stops as soon as the line appears, and the Assert after it reports a line that
		// never came.
		for (int i = 0; i < seconds * 60 && !Host.Output.Contains(line); i++)
			Player.Wait(Player.FrameStep);
		Assert.Contains(line, Host.Output);
	}

	[Fact]
	public void WalkingFillsTheProgressAndMovesTheHeadIndicator()
	{
		Start(0);
		float head = Head;
		Player.Wait(3f);
		Assert.Contains("[sound] play Shagi 1", Host.Output);
		// After 3 seconds of walking the bar's fill must lie between 0.95 and 0.97, and the head
		// must have moved more than 20 units to the right.
		Assert.InRange(Find("ProgressBar").GetComponent<Image>().fillAmount, 0.95f, 0.97f);
		Assert.True(Head > head + 20, Head.ToString());
	}

	[Fact]
	public void ASwipeChangesTheLaneWithinLanesOneToThree()
	{
		Start(0);
		// Three swipes up give only two UpDownPepa plays yet end in lane 3, so one swipe changes
		// nothing; the asserts place the lanes 1.6 apart in y: lane 1 at -2.6, lane 2 at -1, lane
		// 3 at 0.6.
		for (int i = 0; i < 3; i++)
			Player.Swipe(true);
		Player.Wait(0.3f);
		Assert.Equal(3, Peppa.CurrentLine);
		Assert.Equal(0.6f, Peppa.transform.position.y, 2);
		Assert.Equal(2, Count("[sound] play UpDownPepa"));
		for (int i = 0; i < 3; i++)
			Player.Swipe(false);
		Player.Wait(0.3f);
		Assert.Equal(1, Peppa.CurrentLine);
		Assert.Equal(-2.6f, Peppa.transform.position.y, 2);
		// The count is cumulative: two plays from the swipes up and two more from the swipes down.
		Assert.Equal(4, Count("[sound] play UpDownPepa"));
	}

	[Fact]
	public void APropInHerLaneHitsHerAndSheWalksOnFromTheNextLane()
	{
		Start(0);
		WaitFor("[sound] play kick", 8f);
		// The hit animation plays (1.2 s) with the corridor stopped; its end pushes her to lane 2.
		Player.Wait(1f);
		Assert.True(Corridor.Instance.IsBuzy);
		Assert.Equal(1, Peppa.CurrentLine);
		Player.Wait(0.7f);
		// A hit takes away one heart, starting from Heart5, whose scale drops to zero while Heart4
		// stays whole.
		Assert.Equal(Vector3.zero, Find("Heart5").transform.localScale);
		Assert.Equal(Vector3.one, Find("Heart4").transform.localScale);
		Assert.Equal(2, Peppa.CurrentLine);
		Assert.Equal(-1f, Peppa.transform.position.y, 2);
		Assert.False(Corridor.Instance.IsBuzy);
		// Skip to the kick line and take the element after it: the very next line printed after
		// the hit must be the walking sound.
		Assert.Equal("[sound] play Shagi 1", Host.Output.Skip(Host.Output.IndexOf("[sound] play kick")).ElementAt(1));
	}

	[Fact]
	public void APatientMetInHerLaneIsExaminedThenSheWalksOn()
	{
		Start(12);
		WaitFor("[sound] play vdoh_vidoh", 8f);
		Assert.True(Corridor.Instance.IsBuzy);
		Player.Wait(0.5f);
		// While she examines, the camera zooms in to size 3; three seconds after the greeting
		// sound it is back at size 5 and at (0, 0, -20).
		Assert.Equal(3f, Camera.main.orthographicSize);
		Assert.True(Peppa.AnimController.GetBool("Hearing"));
		Assert.Contains(Object.FindObjectsOfType<Obstacle>(), o => o.GetComponent<Animator>().GetBool("IsHearing"));
		Player.Wait(2.5f);
		Assert.Equal(5f, Camera.main.orthographicSize);
		Assert.Equal(new Vector3(0, 0, -20), Camera.main.transform.position);
		Assert.False(Corridor.Instance.IsBuzy);
		Assert.False(Peppa.AnimController.GetBool("Hearing"));
		// An examination also costs a heart, just as a hit does.
		Assert.Equal(Vector3.zero, Find("Heart5").transform.localScale);
	}

	[Fact]
	public void FiveLossesMakeHerSadAndSendHerBackToTheCabinet()
	{
		Start(0);
		// The five losses are four kicks and one examination, as the two counts below check; 40
		// seconds is enough time for all of them with seed 0.
		WaitFor("[sound] play loos", 40f);
		Assert.Equal(4, Count("[sound] play kick"));
		Assert.Equal(1, Count("[sound] play vdoh_vidoh"));
		Assert.True(Corridor.Instance.isLoose);
		Assert.True(Peppa.AnimController.GetBool("BeginSad"));
		WaitFor("[scene] Cabinet", 10f);
		Assert.Equal("Cabinet", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void AtThirtyPercentTheLiftComesAndSheWalksIntoTheLiftScene()
	{
		Start(0);
		// Numbers are waits in seconds and "up" or "down" are swipes; InvariantCulture keeps "5.7"
		// readable under locales that write a decimal comma. With seed 0 the script dodges every
		// prop, which the zero kick count confirms.
		foreach (string step in "5.7 up 2.367 up 4.883 down down 2.25 up up 7.283 down 2.383 up".Split(' '))
			if (step == "up" || step == "down") Player.Swipe(step == "up"); else Player.Wait(float.Parse(step, System.Globalization.CultureInfo.InvariantCulture));
		Player.Wait(4f);
		Assert.True(Corridor.Instance.isWin);
		Assert.Equal(0, Count("[sound] play kick"));
		WaitFor("[sound] play LiftOpen", 15f);
		Assert.True(Peppa.IsGoingToLift);
		WaitFor("[scene] Lift", 8f);
		Assert.Equal("Lift", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void PauseShowsTheMenuResumeGoesOnAndMainMenuLeaves()
	{
		Start(0);
		Player.Wait(1f);
		Player.Click("PauseButton");
		Assert.True(Find("PauseFader").activeSelf);
		// The pause freezes scaled time, yet the ResumeButton reaches (100, 0) within a second, so
		// the menu keeps animating while the walk stands still.
		Assert.Equal(0f, Time.timeScale);
		float head = Head;
		Player.Wait(1f);
		Assert.Equal(head, Head);
		Assert.Equal(new Vector2(100, 0), Find("ResumeButton").GetComponent<RectTransform>().anchoredPosition);
		Player.Click("ResumeButton");
		Player.Wait(1f);
		Assert.False(Find("PauseFader").activeSelf);
		Assert.True(Head > head);
		Player.Click("PauseButton");
		// MainMenuButton is clicked straight after pausing, with no wait before it.
		Player.Click("MainMenuButton");
		WaitFor("[scene] MainMenu", 3f);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ThePurchasePanelPausesTheGameAndItsExitGoesToTheLift()
	{
		Start(0);
		Player.Wait(1f);
		Player.Click("BuyLevelButton");
		Player.Wait(1.2f);
		Assert.Contains("[sound] play buy_full_male", Host.Output);
		Assert.Equal(0f, Time.timeScale);
		// The open panel shows at scale 0.55, time stays frozen and PauseButton is hidden; BtnExit
		// then loads Lift instead of returning to the corridor.
		Assert.Equal(new Vector3(0.55f, 0.55f, 0.55f), Find("PanelBuy").transform.localScale);
		Assert.False(Find("PauseButton").activeSelf);
		Player.Click("BtnExit");
		WaitFor("[scene] Lift", 3f);
		Assert.Equal("Lift", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void APurchaseClosesThePanelAndSheWalksOn()
	{
		Start(0);
		Player.Wait(1f);
		Player.Click("BuyLevelButton");
		Player.Wait(1.2f);
		Player.Click("BtnBuy");   // the store answers unpaid: nothing changes
		Player.Wait(1.2f);
		Assert.Contains("[billing] purchase admob: not paid", Host.Output);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(new Vector3(0.55f, 0.55f, 0.55f), Find("PanelBuy").transform.localScale);
		float head = Head;
		// The output position before the payment report, so only lines printed after it are
		// searched for the walking sound.
		int at = Host.Output.Count;
		// Reports a completed payment for the admob product to BillingManager; this closes the
		// panel, brings timeScale back to 1 and restores PauseButton.
		BillingManager.StoreReportsPaid(new ProductProperties(Products.SKU_ADMOB, "admob", ProductType.NonConsumable));
		Player.Wait(1.2f);
		Assert.Contains("[sound] play Shagi 1", Host.Output.Skip(at));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(Vector3.zero, Find("PanelBuy").transform.localScale);
		Assert.True(Find("PauseButton").activeSelf);
		Assert.False(Find("BuyFader").activeSelf);
		Assert.True(Head > head);
		Assert.Equal("Corridor", SceneManager.GetActiveScene().name);
	}
}
