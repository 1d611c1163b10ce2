// The Ambulance scene: the nurse's greeting, each disease treated with its instruments by
// drags as the example plays them, the win back to the Cabinet, a missed drop, the pause.
using System.Linq;
using Example;
using OBTAVEL;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test chooses a patient, loads Ambulance and treats it by Player presses, moves and
/// releases, then checks the order of sound lines in Host.Output and the state of instruments and
/// wounds.
/// </summary>
public class AmbulanceTests
{
	static GameObject Find(string name) =>
		Object.FindObjectsOfType<Transform>(true).Select(t => t.gameObject).First(g => g.name == name);

	static Vector3 At(string name) => Find(name).transform.position;

	/// <summary>
	/// Unlike Find, this passes no true, so inactive objects are left out; an object deactivated or
	/// destroyed no longer counts, which the cut test relies on.
	/// </summary>
	static GameObject[] Tagged(string tag) =>
		Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.tag == tag).ToArray();

	/// <summary>
	/// Counts whole lines that match exactly.
	/// </summary>
	static int Count(string line) => Host.Output.Count(l => l == line);

	static void InOrder(params string[] lines)
	{
		// at moves one past each match, so a line listed twice needs two separate entries: "play
		// gips" listed twice fails if gips played only once.
		int at = 0;
		foreach (string line in lines)
		{
			at = Host.Output.IndexOf(line, at);
			Assert.True(at >= 0, "missing in order: " + line);
			at++;
		}
	}

	/// <summary>The patient chosen as the Reception does (PersonManager), then the scene loaded; the
	/// greeting (1 s + hp-13) is over when it returns.</summary>
	static void Start(string patient, int seed = 3, float wait = 3.5f)
	{
		// The seed and the patient are set after the launch and before Ambulance is loaded again,
		// so the reloaded scene starts with them; the stub SceneManager switches only at the end
		// of a frame, which the wait covers along with the greeting.
		Launcher.Start("Ambulance");
		Random.InitState(seed);
		PersonManager.instance.NamePerson = patient;
		SceneManager.LoadScene("Ambulance");
		Player.Wait(wait);
	}

	// Drops: the instrument from its place on the tray, its centre (or tip) on the target.
	static void Drop(string tool, Vector3 target, float hold = 0f)
	{
		// The press starts at the tool's resting place, the move takes 0.5 s, and the optional
		// hold keeps the tool on the target for tools that act over time (0.3 s pincers, 3.3 s
		// iodine, 5.5 s aerosol).
		Vector3 from = At(tool);
		Player.Press(from.x, from.y);
		Player.Move(target.x, target.y, 0.5f);
		if (hold > 0) Player.Wait(hold);
		Player.Release();
		// The 0.2 s after release lets the drop take effect before the next step.
		Player.Wait(0.2f);
	}

	static void Fractures()
	{
		// The waves are collected before the sweep; one press then sweeps over every wave in turn.
		var waves = Object.FindObjectOfType<Fractures>().ActiveFractures.Select(f => f.ShockWave).ToList();
		Vector3 scaner = At("Scaner");
		Player.Press(scaner.x, scaner.y);
		foreach (var wave in waves)   // the scanner works 2.4 left of the finger
			Player.Move(wave.transform.position.x + 2.4f, wave.transform.position.y, 0.5f);
		Player.Release();
		// Every wave must be active after the sweep, before any cast is placed.
		Assert.All(waves, w => Assert.True(w.IsActive));
		foreach (var wave in waves)
		{
			Drop("Gips", wave.transform.position);
			Player.Wait(1f);
		}
	}

	static void Splinters()
	{
		var splinters = Object.FindObjectOfType<Splinters>().ActiveSplinters;
		foreach (var s in splinters)   // pincers' tip (-0.5, 0.5)
			Drop("Pincers", s.Chip.transform.position + new Vector3(0.5f, -0.5f), 0.3f);
		// Sprays the first swelling still shown, holding 5.5 s each time; four tries at most, so a
		// swelling that stays ends the loop and the caller's asserts report it.
		for (int i = 0; i < 4 && splinters.Any(s => s.Convex.activeSelf); i++)   // aerosol's tip (-1, 0.6)
			Drop("Aerosol", splinters.First(s => s.Convex.activeSelf).Convex.transform.position + new Vector3(1f, -0.6f), 5.5f);
	}

	static void Cuts()
	{
		foreach (var staple in Tagged("Scobie"))   // stapler's tip (0, 0.6)
			Drop("Stapler", staple.transform.position + new Vector3(0, -0.6f));
		// The plaster goes on the first Plaster-tagged object.
		Drop("Plaster", Tagged("Plaster")[0].transform.position);
	}

	static void Scrapes()
	{
		var scrapes = Object.FindObjectOfType<Abrasion>().ActiveAbrasions;
		// Paints the first scrape whose spot collider is still enabled, holding 3.3 s with the tip
		// offset taken off; four tries at most.
		for (int i = 0; i < 4 && scrapes.Any(a => a.Spot.GetComponent<Collider2D>().enabled); i++)   // iodine's tip (-0.4, 0.1)
			Drop("Iodine", scrapes.First(a => a.Spot.GetComponent<Collider2D>().enabled).Spot.transform.position + new Vector3(0.4f, -0.1f), 3.3f);
		foreach (var a in scrapes)
		{
			// Then one plaster on each scrape, 1 s apart.
			Drop("PlasterIodine", a.PlasterIodline.transform.position);
			Player.Wait(1f);
		}
	}

	static void Fever()
	{
		// The thermometer is given 1.5 s at the mouth before the pill; the ice is dropped at the
		// fixed point (0, 3.1).
		Drop("Thermometer", At("Mouth"));
		Player.Wait(1.5f);
		Drop("Pill", At("Mouth"));
		Drop("Ice", new Vector3(0, 3.1f));
	}

	[Fact]
	public void TheNurseGreetsAndThenTheFirstInstrumentStartsWithItsLine()
	{
		// At 1.2 s hp-13 has played but hp-26 has not, the nurse is talking and the scanner is
		// locked.
		Start("Dog", wait: 1.2f);
		Assert.Contains("[sound] play hp-13", Host.Output);
		Assert.DoesNotContain("[sound] play hp-26", Host.Output);
		Assert.True(Find("PeppaAmbulance").GetComponent<Animator>().GetBool("isTalking"));
		Assert.False(Find("Scaner").GetComponent<Collider2D>().enabled);
		// By 3.4 s hp-26 follows hp-13 and the scanner is enabled, while the cast is still locked.
		Player.Wait(2.2f);
		InOrder("[sound] play hp-13", "[sound] play hp-26");
		Assert.True(Find("Scaner").GetComponent<Collider2D>().enabled);
		Assert.False(Find("Gips").GetComponent<Collider2D>().enabled);
	}

	[Fact]
	public void FracturesAreScannedThenEachCastIsPlaced()
	{
		Start("Puma");
		Fractures();
		InOrder("[sound] play hp-26", "[sound] play Skaner", "[sound] play hp-27", "[sound] stop Skaner", "[sound] play gips", "[sound] play gips", "[sound] play hp-21");
		// Exactly two gips plays, one per wave cast by Fractures; scanner and cast are put away
		// afterwards.
		Assert.Equal(2, Count("[sound] play gips"));
		Assert.False(Find("Scaner").activeSelf);
		Assert.False(Find("Gips").activeSelf);
		Assert.All(Object.FindObjectOfType<Fractures>().ActiveFractures, f =>
		{
			Assert.True(f.Gips.GetComponent<SpriteRenderer>().enabled);
			Assert.False(f.ShockWave.gameObject.activeSelf);
		});
	}

	[Fact]
	public void SplintersArePulledThenEachSwellingIsSprayedAway()
	{
		Start("Cat");
		Splinters();
		InOrder("[sound] play hp-17", "[sound] play chip", "[sound] play chip", "[sound] play hp-18", "[sound] play aerosol", "[sound] play aerosol", "[sound] play hp-22");
		var splinters = Object.FindObjectOfType<Splinters>().ActiveSplinters;
		// Pulled chips end beyond x 10, and no swelling is left shown.
		Assert.All(splinters, s => Assert.True(s.Chip.transform.position.x > 10));
		Assert.All(splinters, s => Assert.False(s.Convex.activeSelf));
		Assert.False(Find("Aerosol").activeSelf);
	}

	[Fact]
	public void CutsAreStapledThenCoveredByThePlaster()
	{
		Start("Racoon");
		Cuts();
		InOrder("[sound] play hp-19", "[sound] play stapler", "[sound] play stapler", "[sound] play stapler", "[sound] play hp-20", "[sound] play plaster", "[sound] play hp-22");
		// Tagged leaves out inactive objects, so an empty result means every Cut object is
		// inactive or gone.
		Assert.Empty(Tagged("Cut"));
		Assert.True(Tagged("Plaster")[0].GetComponent<SpriteRenderer>().enabled);
	}

	[Fact]
	public void ScrapesArePaintedThenEachIsCovered()
	{
		Start("Pig");
		Scrapes();
		InOrder("[sound] play hp-21", "[sound] play iodine", "[sound] play iodine", "[sound] play hp-20", "[sound] play plasterIodline", "[sound] play plasterIodline", "[sound] play hp-22");
		Assert.All(Object.FindObjectOfType<Abrasion>().ActiveAbrasions, a =>
		{
			// A painted spot keeps an alpha of at least 0.6 and its plaster is shown; the iodine
			// cup is put away.
			Assert.True(a.Spot.GetComponent<SpriteRenderer>().color.a >= 0.6f);
			Assert.True(a.PlasterIodline.GetComponent<SpriteRenderer>().enabled);
		});
		Assert.False(Find("IodineCup").activeSelf);
	}

	[Fact]
	public void FeverIsReadThenThePillAndTheIce()
	{
		// Read before the launch, so the check after the patient leaves compares with the value
		// before this run.
		int before = BufferManager.GetVar<int>(BufferManager.Vars.CariedPatientsCount);
		Start("Racoon");
		Cuts();
		Fever();
		InOrder("[sound] play hp-22", "[sound] play thermometer", "[sound] play hp-23", "[sound] play pill", "[sound] play hp-24", "[sound] play ice", "[sound] play hp-25");
		Assert.False(Find("Ice").activeSelf);
		// Within 6 s the count rises by one and the Cabinet scene is active again.
		Player.Wait(6f);
		Assert.Equal(before + 1, BufferManager.GetVar<int>(BufferManager.Vars.CariedPatientsCount));
		Assert.Equal("Cabinet", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ADropBesideTheTargetDoesNothing()
	{
		Start("Racoon");
		Vector3 home = At("Stapler");
		// Dropped 0.4 above the first Scobie object, the stapler's tip lands 1.0 above it (0.4 +
		// 0.6), so nothing is stapled and the stapler goes back exactly to its place.
		Drop("Stapler", Tagged("Scobie")[0].transform.position + new Vector3(0, 0.4f));
		Assert.DoesNotContain("[sound] play stapler", Host.Output);
		Assert.Equal(home, At("Stapler"));
		Assert.All(Tagged("Scobie"), s => Assert.False(s.GetComponent<SpriteRenderer>().enabled));
	}

	[Fact]
	public void EscapePausesAndResumes()
	{
		// Paused at 0.5 s, before the greeting's line; 3 s of pause must not let hp-13 play, and
		// within 1 s of resuming it plays and the pause panel is hidden.
		Start("Dog", wait: 0.5f);
		Player.Key(KeyCode.Escape);
		Assert.True(PauseManager.IsPaused());
		Assert.True(Find("Panel").activeSelf);
		Player.Wait(3f);
		Assert.DoesNotContain("[sound] play hp-13", Host.Output);
		Player.Key(KeyCode.Escape);
		Assert.False(PauseManager.IsPaused());
		Player.Wait(1f);
		Assert.False(Find("Panel").activeSelf);
		Assert.Contains("[sound] play hp-13", Host.Output);
	}
}
