// The Lift and Reception scenes: the ride and the walk to the Reception, then choosing a
// patient there, played as the example plays them.
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Both cases seed Random with 8, launch a scene and wait it out, then check the order of printed
/// lines, the active scene and the patient chosen.
/// </summary>
public class LiftTests
{
	/// <summary>
	/// The names PersonManager may pick for NamePerson.
	/// </summary>
	static readonly string[] Names = { "Dog", "Cat", "Puma", "Puma2", "Pig", "Racoon" };

	static GameObject Find(string name) =>
		Object.FindObjectsOfType<Transform>(true).Select(t => t.gameObject).First(g => g.name == name);

	/// <summary>
	/// Passes when the vectors are within 0.01 of each other, and shows the actual value when they
	/// are not.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, actual.ToString());

	// The lines in this order among what was printed (others may come between).
	static void InOrder(params string[] lines)
	{
		int at = 0;
		foreach (string line in lines)
		{
			// An exact match is searched for from just past the previous match, so a repeated line
			// must be printed again later; the at++ keeps one printed line from matching twice.
			at = Host.Output.IndexOf(line, at);
			Assert.True(at >= 0, "missing in order: " + line);
			at++;
		}
	}

	[Fact]
	public void TheRideWalksTheHeroineOutAndReachesTheReceptionWithAPatientChosen()
	{
		Random.InitState(8);
		Launcher.Start("Lift");
		Player.Wait(6.6f);
		// At 6.6 s the stage indicator stands at this position; by 10.6 s Corridor is shown and
		// LiftRoom hidden.
		Near(new Vector3(-4.467f, 1.62f, 0), Find("StageIndicator").transform.localPosition);
		Player.Wait(4f);
		Assert.True(Find("Corridor").activeSelf);
		Assert.False(Find("LiftRoom").activeSelf);
		Player.Wait(4f);
		InOrder("[sound] play Lift1", "[sound] play Pick", "[sound] stop Lift1", "[sound] play LiftOpen",
			"[sound] play Shagi 1", "[sound] play clodeDoor", "[log] тут перехід", "[sound] stop Shagi 1", "[scene] Reception");
		// Pick is played six times during the ride.
		Assert.Equal(6, Host.Output.Count(l => l == "[sound] play Pick"));
		Assert.Equal("Reception", SceneManager.GetActiveScene().name);
		Assert.Contains(PersonManager.instance.NamePerson, Names);
	}

	[Fact]
	public void TheReceptionWalksTheHeroineInAndATappedPatientGoesToTheAmbulance()
	{
		Random.InitState(8);
		Launcher.Start("Reception");
		Player.Wait(6f);
		InOrder("[scene] Reception", "[sound] play Shagi 1", "[sound] stop Shagi 1");
		Near(new Vector3(-4f, -2.5f, 0), Find("Peppa").transform.position);
		var shown = Object.FindObjectsOfType<ReceptionPlayer>().Select(p => p.gameObject).ToList();
		Assert.InRange(shown.Count, 1, 3);
		int voices() => Host.Output.Count(l => l.StartsWith("[sound] play ep-"));
		// One to three patients appear, each with one ep- voice line at first and one more within
		// the next 8 seconds.
		Assert.Equal(shown.Count, voices());
		Player.Wait(8f);
		Assert.Equal(2 * shown.Count, voices());

		var patient = shown[0];
		Player.Tap(patient.transform.position.x, patient.transform.position.y);
		// The tap sets NamePerson at once, and Ambulance is loaded within 3 seconds.
		Assert.Equal(patient.name, PersonManager.instance.NamePerson);
		Player.Wait(3f);
		Assert.Contains("[scene] Ambulance", Host.Output);
		Assert.Equal("Ambulance", SceneManager.GetActiveScene().name);
	}
}
