// The Accident scene: the ambulance drive — lanes, road items, the flat tyre and the pump,
// bonuses, the dial, win and lose, the pause menu and the brake, the rate-me offer after the third game,
// played as the example plays them.
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test seeds Random, launches the Accident scene and plays it through Player, then checks
/// exact lines in Host.Output, labels in Host.GuiLabels and static game state such as
/// CarController.speed and Timer.timer.
/// </summary>
public class AccidentTests
{
	/// <summary>
	/// Passing true includes inactive objects, so hidden panels are found too; First throws when no
	/// object has the name, and with duplicate names the first one found wins.
	/// </summary>
	static GameObject Find(string name) =>
		Object.FindObjectsOfType<Transform>(true).Select(t => t.gameObject).First(g => g.name == name);

	static Transform Car => CarController.instance.transform;
	/// <summary>
	/// The cast throws if the object's transform is not a RectTransform.
	/// </summary>
	static RectTransform Rect(string name) => (RectTransform)Find(name).transform;

	/// <summary>
	/// Seeding before the launch makes the random draws taken while the scene sets up repeat for
	/// the same seed.
	/// </summary>
	static void Start(int seed, bool debug = false)
	{
		Random.InitState(seed);
		Launcher.Start("Accident", debug);
	}

	/// <summary>
	/// The check comes before each step, so a line already printed returns at once; the loop runs
	/// at most seconds × 60 steps (5 s gives 300), and the assert afterwards reports the line if it
	/// never came. A match must be a whole line.
	/// </summary>
	static void WaitFor(string line, float seconds)
	{
		for (int i = 0; i < seconds * 60 && !Host.Output.Contains(line); i++)
			Player.Wait(Player.FrameStep);
		Assert.Contains(line, Host.Output);
	}

	static void TapPump(int times)
	{
		for (int i = 0; i < times; i++)
		{
			// The pump's position is read again before every tap, so a pump that moves is still
			// hit; the taps come with no wait between them.
			Vector3 pump = Find("Pump").transform.position;
			Player.Tap(pump.x, pump.y);
		}
	}

	/// <summary>
	/// Compares within 0.5 units, used for anchored positions instead of Vector2 ==, which allows
	/// only 1e-10 in squared length.
	/// </summary>
	static bool Near(Vector2 a, Vector2 b) => (a - b).magnitude < 0.5f;

	// A player who sees the road: steers with the lane buttons into the next item with that tag
	// ahead until its sound plays (a flat tyre on the way is pumped up).
	static void DriveInto(string tag, string sound)
	{
		// Counting the plays already heard keeps an earlier play of the same sound from ending the
		// search; the loop stops on the first new one or after 3600 frames.
		int before = Host.Output.Count(l => l == sound);
		for (int frames = 0; frames < 60 * 60 && Host.Output.Count(l => l == sound) == before; frames++)
		{
			// A flat tyre is pumped up as in the flat-tyre test: a 1 s wait, four pump taps, then
			// 2.2 s more.
			if (CarController.isCrash) { Player.Wait(1f); TapPump(4); Player.Wait(2.2f); }
			// Only enabled, non-trigger colliders with the tag count, and only items more than 1.5
			// units ahead of the car; the nearest of them by x is the target.
			GameObject item = Object.FindObjectsOfType<Collider2D>().Where(c => !c.isTrigger && c.enabled && c.tag == tag)
				.Select(c => c.gameObject).Where(g => g.transform.position.x > Car.position.x + 1.5f).OrderBy(g => g.transform.position.x).FirstOrDefault();
			if (item != null)
			{
				// Snaps the collider's y plus 2.2 to a multiple of 0.8: a collider centre at -1.4
				// gives 0.8 / 0.8 = 1, so lane 0.8, while -1.0 gives 1.5, which MathF.Round takes
				// to the even 2, so lane 1.6.
				float lane = System.MathF.Round((item.transform.position.y + item.GetComponent<Collider2D>().offset.y + 2.2f) / 0.8f) * 0.8f;
				// With the 0.1 margin at most one button is clicked a frame, and none once
				// CarController.posY is within 0.1 of the lane.
				if (CarController.posY < lane - 0.1f) Player.Click("BtnUp");
				if (CarController.posY > lane + 0.1f) Player.Click("BtnDown");
			}
			Player.Wait(Player.FrameStep);
		}
		Assert.True(Host.Output.Count(l => l == sound) > before, "no " + sound);
	}

	[Fact]
	public void TheCarDrivesAndTheDistanceBarFills()
	{
		Start(0);
		Player.Wait(5f);
		Assert.InRange(Car.position.x, 19f, 20f);
		Assert.InRange(Find("DistanceBar").GetComponent<Image>().fillAmount, 0.09f, 0.1f);
		Assert.Contains("[sound] play Shum goroda", Host.Output);
	}

	[Fact]
	public void TapsAndButtonsChangeLaneWithinTheFourLanes()
	{
		Start(0);
		// Taps at y 3 move the car up; the asserts show four lanes from -0.8 to 1.6 in steps of
		// 0.8, with extra taps and clicks at either end doing nothing.
		for (int i = 0; i < 3; i++) { Player.Tap(0, 3); Player.Wait(0.3f); }
		Assert.Equal(1.6f, Car.position.y, 3);
		Assert.Contains("[sound] play upDownCar", Host.Output);
		for (int i = 0; i < 4; i++) { Player.Click("BtnDown"); Player.Wait(0.3f); }
		Assert.Equal(-0.8f, Car.position.y, 3);
		// A tap at y -6 would move down, but -0.8 is already the lowest lane, so the car stays.
		Player.Tap(0, -6);
		Player.Wait(0.3f);
		Assert.Equal(-0.8f, Car.position.y, 3);
		Player.Click("BtnUp");
		Player.Wait(0.3f);
		Assert.Equal(0f, Car.position.y, 3);
	}

	[Fact]
	public void ObstacleBurnsAndSlowsArrowSpeedsUpPuddleSlows()
	{
		Start(3);
		DriveInto("Obstacle", "[sound] play Vzryv1");
		Assert.Equal(new Color(1f, 0, 0, 0.5f), Find("PanelBurn").GetComponent<Image>().color);
		// 0.0325 is half of 0.065, the speed after the 2.1 s recovery; the arrow's 0.091 is 1.4 ×
		// 0.065, and the puddle brings it back to half.
		Assert.Equal(0.0325f, CarController.speed, 4);
		DriveInto("Arrow", "[sound] play Uskorenije na strelke");
		Assert.Equal(0.091f, CarController.speed, 4);
		DriveInto("Paddle", "[sound] play Luzha");
		Assert.Equal(0.0325f, CarController.speed, 4);
		Player.Wait(2.1f);
		Assert.Equal(0.065f, CarController.speed, 4);
	}

	[Fact]
	public void APotholeFlattensTheTyreAndFourPumpTapsRepairIt()
	{
		Start(0);
		// Waits up to 20 s for the flat-tyre sound, then 2.5 s in which the car stops and sits at
		// y 2.5, off the four lanes, with the pause button at (60, -60) instead of the (-60, -60)
		// it returns to after the repair.
		WaitFor("[sound] play Spustilo koleso", 20f);
		Player.Wait(2.5f);
		float x = Car.position.x;
		Assert.Equal(0f, CarController.speed);
		Assert.Equal(2.5f, Car.position.y, 1);
		Assert.True(Near(new Vector2(60f, -60f), Rect("BtnPause").anchoredPosition));
		float dial = Timer.timer;
		Player.Wait(3f);
		// Exact equality: while the tyre is flat neither the car's x nor the dial may change at
		// all over 3 s.
		Assert.Equal(x, Car.position.x);
		Assert.Equal(dial, Timer.timer);
		// Three taps leave the tyre flat; the fourth repairs it.
		TapPump(3);
		Assert.True(CarController.isCrash);
		TapPump(1);
		Assert.False(CarController.isCrash);
		Player.Tap(0, 3); // the buttons are still locked: no lane change
		Player.Wait(4f);
		// Within the next 4 s the car drives on more than 6 units and is back on lane 0.8 in both
		// its position and CarController.posY.
		Assert.True(Car.position.x > x + 6, Car.position.x + " from " + x);
		Assert.Equal(0.8f, Car.position.y, 2);
		Assert.Equal(0.8f, CarController.posY, 2);
		Assert.True(Near(new Vector2(-60f, -60f), Rect("BtnPause").anchoredPosition));
	}

	[Fact]
	public void ABonusAddsFiveSecondsAndCountsAStar()
	{
		Start(0);
		int stars = CounterStar.counterStar;
		DriveInto("Bonus", "[sound] play Bonusnije vremia");
		// The stars are counted by difference, and the range allows the drive to have collected up
		// to three before the sound ended it.
		int taken = CounterStar.counterStar - stars;
		Assert.InRange(taken, 1, 3);
		// One frame lets the counter label catch up with CounterStar.counterStar.
		Player.Wait(Player.FrameStep);
		Assert.Equal(CounterStar.counterStar.ToString(), Find("CounterStar").GetComponent<Text>().text);
		// The dial runs down from 60 with Time.time, each star adding 5: at Time.time 12.3 with
		// two stars it reads 57.7, checked to one decimal.
		Assert.Equal(60f - Time.time + 5 * taken, Timer.timer, 1);
	}

	// Nothing in the road game runs the 60 s dial down to zero unplayed: a flat tyre halts it and
	// the road's "Bonus" pickups add 5 s each. The debug time scale (×10) runs it out first.
	[Fact]
	public void AtZeroOnTheDialTheLoseLinePlaysAndTheCabinetLoads()
	{
		Start(0, debug: true);
		// Each scroll adds 1 to the time scale, so nine take it from 1 to 10.
		for (int i = 0; i < 9; i++)
			Player.Scroll(1);
		// At scale 10, deltaTime is ten times the step, so 7 s of frames give up to 70 s of game
		// time, past the 60 s dial.
		WaitFor("[sound] play hp-11", 7f);
		Assert.True(Timer.timer <= 0);
		WaitFor("[scene] Cabinet", 5f);
		Assert.Equal("Cabinet", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ReachingTheDistanceShowsTheWinPanelAndNextLevelReloads()
	{
		Start(0);
		// Up to 100 s of play, pumping up each flat tyre with four taps after a 1 s wait, until
		// RoadCreator.isWin.
		for (int i = 0; i < 100 && !RoadCreator.isWin; i++)
		{
			Player.Wait(1f);
			if (CarController.isCrash) { Player.Wait(1f); TapPump(4); }
		}
		// The win comes after more than 200 units of road; the half second lets PanelWin reach
		// anchored (0, 0).
		Assert.True(Car.position.x > 200f);
		Player.Wait(0.5f);
		Assert.Equal(Vector2.zero, Rect("PanelWin").anchoredPosition);
		// Clearing drops the launch's "[scene] Accident" line, so WaitFor matches only the reload
		// that BtnNextLevel starts.
		Host.Output.Clear();
		Player.Click("BtnNextLevel");
		WaitFor("[scene] Accident", 5f);
		Player.Wait(0.5f);
		Assert.InRange(Car.position.x, 0f, 3f);
	}

	[Fact]
	public void TheThirdGameEndOffersTheRatingAndContinueGoesOnToTheNextLevel()
	{
		Start(0);
		// Two games end through the pause menu's main-menu button, each trip going MainMenu, Play,
		// Cabinet, then DoorRoad back into Accident.
		for (int game = 0; game < 2; game++)
		{
			Player.Click("BtnPause");
			Player.Click("BtnMainMenu");
			WaitFor("[scene] MainMenu", 5f);
			// This sees only lines since the launch or the last Clear, that is, this round's trip
			// back to the menu.
			Assert.DoesNotContain("[scene] RateMeScene", Host.Output);
			Player.Click("Play");
			WaitFor("[scene] Cabinet", 5f);
			// Cleared so the earlier "[scene] Accident" line cannot satisfy the WaitFor below.
			Host.Output.Clear();
			Player.Click("DoorRoad");
			WaitFor("[scene] Accident", 5f);
			Player.Wait(0.5f);
		}
		// The third game is won as in the win test; its BtnNextLevel loads RateMeScene instead,
		// and ContinueButton then loads Accident.
		for (int i = 0; i < 100 && !RoadCreator.isWin; i++)
		{
			Player.Wait(1f);
			if (CarController.isCrash) { Player.Wait(1f); TapPump(4); }
		}
		Player.Wait(0.5f);
		Host.Output.Clear();
		Player.Click("BtnNextLevel");
		WaitFor("[scene] RateMeScene", 5f);
		Host.Output.Clear();
		Player.Click("ContinueButton");
		WaitFor("[scene] Accident", 5f);
	}

	[Fact]
	public void PauseStopsTheCarAndClockResumeGoesOnRestartReloadsMainMenuLeaves()
	{
		Start(0);
		Player.Wait(2f);
		Player.Click("BtnPause");
		// Taken right after the click; with exact equality two paused seconds must change neither
		// the car's x nor the dial.
		float x = Car.position.x, dial = Timer.timer;
		Player.Tap(0, 3); // no lane change while paused
		// BtnUp is also pressed while paused; the check on y 0.8 after resuming shows neither
		// input was applied later.
		Player.Click("BtnUp");
		Player.Wait(2f);
		Assert.Equal(x, Car.position.x);
		Assert.Equal(dial, Timer.timer);
		Assert.Equal(new Vector2(0f, 130f), Rect("PanelPause").anchoredPosition);
		Player.Click("BtnResume");
		Player.Wait(1f);
		// One second after resuming the car has gone on more than 5 units and the dial has run
		// down by more than 0.9 s.
		Assert.True(Car.position.x > x + 5 && Timer.timer < dial - 0.9f);
		Assert.Equal(0.8f, Car.position.y, 2);
		Player.Click("BtnPause");
		// Cleared so the next WaitFor sees the restart's own scene line; the restart gets only 1 s
		// to reload, and the car is then back between x 0 and 3.
		Host.Output.Clear();
		Player.Click("BtnRestart");
		WaitFor("[scene] Accident", 1f);
		Player.Wait(0.5f);
		Assert.InRange(Car.position.x, 0f, 3f);
		Player.Click("BtnPause");
		Player.Click("BtnMainMenu");
		WaitFor("[scene] MainMenu", 5f);
	}

	[Fact]
	public void TheBrakeButtonSlowsTheCar()
	{
		Start(0);
		Player.Wait(1f);
		Player.Click("BtnBreak");
		Assert.Contains("[sound] play Tormoza", Host.Output);
		// The brake halves the speed, 0.065 to 0.0325, and after 2.1 s it is back at 0.065, the
		// same recovery as after the puddle.
		Assert.Equal(0.0325f, CarController.speed, 4);
		Player.Wait(2.1f);
		Assert.Equal(0.065f, CarController.speed, 4);
	}

	[Fact]
	public void WithDebugTheScrollWheelChangesTheTimeScaleShownOnScreen()
	{
		Start(0, debug: true);
		Player.Wait(0.5f);
		// No "Scale tyme" label is drawn before the wheel is used.
		Assert.DoesNotContain(Host.GuiLabels, l => l.StartsWith("Scale tyme"));
		Player.Scroll(1);
		Player.Scroll(1);
		// Two notches up from 1 give 3 and one down gives 2: a step of 1 a notch.
		Assert.Equal(3f, Time.timeScale);
		Assert.Contains("Scale tyme: 3", Host.GuiLabels);
		Player.Scroll(-1);
		Assert.Equal(2f, Time.timeScale);
	}

	[Fact]
	public void TheFpsLabelIsDrawn()
	{
		Start(0);
		Player.Wait(2f);
		// 16.7 ms is 1000 / 60 to one decimal, the frame time for 60 frames a second.
		Assert.Contains("16.7 ms (60 fps)", Host.GuiLabels);
	}
}
