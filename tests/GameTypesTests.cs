// The game's own treatment, corridor and road types (issue 5): instruments run by priority for the
// patient's diseases, each disease's random subset treated to the last item, drag and swipe input.
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTypesTests
{
	static GameObject Obj(string name, float x, float y, string tag = "Untagged", Transform parent = null)
	{
		var go = new GameObject(name);
		go.tag = tag;
		go.transform.SetParent(parent, false);
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	// A drop target or tool body: a sprite with a box collider.
	static GameObject Body(string name, float x, float y, string tag = "Untagged", bool active = true)
	{
		var go = Obj(name, x, y, tag);
		go.AddComponent<SpriteRenderer>().sprite = Host.BlankSprite(0.6f, 0.6f);
		go.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
		go.SetActive(active);
		return go;
	}

	// An instrument as the scene holds it: disabled, its collider off until its turn.
	static T Tool<T>(float x, float y) where T : MonoBehaviour
	{
		var go = Body(typeof(T).Name, x, y);
		go.GetComponent<Collider2D>().enabled = false;
		go.AddComponent<MouseDrag>();
		var tool = go.AddComponent<T>();
		tool.enabled = false;
		return tool;
	}

	static void Set(object target, params object[] fields)
	{
		for (int i = 0; i < fields.Length; i += 2)
			Host.SetField(target, (string)fields[i], fields[i + 1]);
	}

	static T New<T>(params object[] fields) where T : new()
	{
		var entry = new T();
		Set(entry, fields);
		return entry;
	}

	static PeppaAmbulance Peppa()
	{
		var peppa = Obj("Peppa", -6, 3).AddComponent<PeppaAmbulance>();
		Set(peppa, "_hippyAnimator", peppa.gameObject.AddComponent<Animator>());
		return peppa;
	}

	// Loads a scene built by setup, after a fresh start with the seed.
	static void Load(int seed, Action setup)
	{
		UnityEngine.Random.InitState(seed);
		Host.RegisterScene("GameTypesTest", () =>
		{
			var cam = Obj("Main Camera", 0, 0, "MainCamera");
			cam.transform.position = new Vector3(0, 0, -10);
			cam.AddComponent<Camera>().orthographicSize = 4;
			setup();
		});
		Launcher.Start("GameTypesTest");
		Player.Wait(0.1f);
	}

	static void WaitFor(Func<bool> done, float seconds = 20)
	{
		for (float t = 0; !done(); t += Player.FrameStep)
		{
			Assert.True(t < seconds, "timed out");
			Host.Step(Player.FrameStep);
		}
	}

	// Grabs the tool at its centre, carries it to (x, y), holds it there, lets go.
	static void Carry(Component tool, float x, float y)
	{
		Player.Press(tool.transform.position.x, tool.transform.position.y);
		Player.Move(x, y, 0.2f);
		Player.Move(x, y, 0.2f);
		Player.Release();
	}

	[Fact]
	public void AmbulanceRunsOnlyThePatientsInstrumentsByPriorityThenCountsThePatient()
	{
		var tools = new List<MonoBehaviour>();
		Load(3, () =>
		{
			GameObject Patient(string name)
			{
				var patient = Obj(name, 0, 0);
				patient.AddComponent<Animator>();
				patient.AddComponent<DiseaseManager>();
				patient.SetActive(false);
				return patient;
			}
			GameObject cat = Patient("Cat"), dog = Patient("Dog");
			Set(cat.AddComponent<Temperature>(), "head", cat.AddComponent<SpriteRenderer>());
			Set(dog.AddComponent<Splinters>(), "_splinters", new List<Splinter>());
			Body("Mouth", 3, 1, "Mouse");
			Body("PillTarget", 3, -1, "Pill");
			Body("Forehead", 3, 2.5f, "Ice");

			var ambulance = Obj("Ambulance", 0, 0);
			ambulance.AddComponent<AnimPatient>();
			var a = ambulance.AddComponent<Ambulance>();
			var thermometer = Tool<Thermometer>(-5, 2);
			Set(thermometer, "_temperatureIC", Obj("TemperatureIC", 0, 3).transform, "_thermometerParts", new List<GameObject> { Obj("Scale", -5, 0) },
				"anim", thermometer.gameObject.AddComponent<Animator>(), "thermometerMouse", Obj("InMouth", 3, 1));
			tools.AddRange(new MonoBehaviour[] { Tool<Scaner>(-5, -3), Tool<Gips>(-5, -3), Tool<Pincers>(-5, -3),
				Tool<Aerosol>(-5, -3), Tool<Stapler>(-5, -3), Tool<Plaster>(-5, -3), Tool<Iodine>(-5, -3),
				Tool<PlasterIodine>(-5, -3), thermometer, Tool<Pill>(-5, 0), Tool<Ice>(-5, -2) });
			Set(a, "_hippyAmbulance", Peppa(), "_ambulanceBg", Obj("AmbulanceBg", 0, 0), "_hospitalBg", Obj("HospitalBg", 0, 0),
				"_winParticle", Obj("Win", 0, 0).AddComponent<ParticleSystem>(), "_persons", new List<GameObject> { cat, dog });
			string[] fields = { "_scaner", "_gips", "_pincers", "_aerosol", "_stapler", "_plaster", "_iodine", "_plasterIodine", "_thermometer", "_pill", "_ice" };
			for (int i = 0; i < fields.Length; i++)
				Set(a, fields[i], tools[i]);
		});
		int cured = BufferManager.GetVar<int>(BufferManager.Vars.CariedPatientsCount);
		var (thermo, pillTool, iceTool) = ((Thermometer)tools[8], (Pill)tools[9], (Ice)tools[10]);

		WaitFor(() => thermo.GetThreatmentState() == ThreatmentState.InProgress);
		Assert.Equal(ThreatmentState.Start, pillTool.GetThreatmentState());
		Carry(thermo, 3, 1);
		Assert.NotEqual(ThreatmentState.Done, thermo.GetThreatmentState());
		WaitFor(() => pillTool.GetThreatmentState() == ThreatmentState.InProgress);
		Assert.Equal(ThreatmentState.Done, thermo.GetThreatmentState());
		Assert.Equal(ThreatmentState.Start, iceTool.GetThreatmentState());
		Carry(pillTool, 3, -1);
		WaitFor(() => iceTool.GetThreatmentState() == ThreatmentState.InProgress);
		Assert.Equal("injury", PainPoint.disease);
		Carry(iceTool, 3, 2.5f);
		Assert.Equal(ThreatmentState.Done, iceTool.GetThreatmentState());
		WaitFor(() => SceneManager.GetActiveScene().name == "Cabinet");

		// The cat's three temperature instruments spoke in priority order; no other was started.
		string[] speech = Host.Output.TakeWhile(l => l != "[scene] Cabinet").Where(l => l.StartsWith("[sound] play hp-"))
			.Select(l => l.Substring(13)).ToArray();
		Assert.Equal(new[] { "hp-13", "hp-22", "hp-23", "hp-24", "hp-25" }, speech);
		Assert.All(tools.Take(8), t => Assert.Equal(ThreatmentState.Start, ((IInstrument)t).GetThreatmentState()));
		Assert.Equal(cured + 1, BufferManager.GetVar<int>(BufferManager.Vars.CariedPatientsCount));
	}

	// Treats a disease's items one by one: the instrument is done exactly with the last.
	static void TreatAll<T>(T tool, IDisease disease, int kept, Func<int> shown, Action<int> treat) where T : MonoBehaviour, IInstrument
	{
		var anim = Obj("Patient", 0, 0).AddComponent<Animator>();
		var emotions = Obj("Emotions", 0, 0).AddComponent<AnimPatient>();
		emotions.InitAnimPatient(anim);
		disease.InitDisease();
		Assert.Equal(kept, shown());
		tool.InitInstrument(disease, UnityEngine.Object.FindObjectOfType<PeppaAmbulance>(), emotions);
		tool.EnableInstrument();
		tool.StartThreatment();
		for (int i = 0; i < kept; i++)
		{
			Assert.Equal(ThreatmentState.InProgress, tool.GetThreatmentState());
			treat(i);
			Player.Wait(1.2f);
		}
		Assert.Equal(ThreatmentState.Done, tool.GetThreatmentState());
	}

	[Fact]
	public void EachDiseaseKeepsItsRandomItemsAndItsInstrumentEndsWithTheLast()
	{
		Fractures fractures = null; Splinters splinters = null; Cuts cuts = null; Abrasion abrasion = null;
		Gips gips = null; Pincers pincers = null; Stapler stapler = null; PlasterIodine plaster = null;
		var casts = new List<GameObject>(); var chips = new List<GameObject>(); var staples = new List<GameObject>();
		var waves = new List<GameObject>(); var covers = new List<GameObject>(); var wounds = new List<GameObject>();
		Load(5, () =>
		{
			Peppa();
			var patient = Obj("Patient", 0, 0);
			fractures = patient.AddComponent<Fractures>();
			splinters = patient.AddComponent<Splinters>();
			cuts = patient.AddComponent<Cuts>();
			abrasion = patient.AddComponent<Abrasion>();
			var fractureList = new List<Fracture>(); var splinterList = new List<Splinter>();
			var cutList = new List<Cut>(); var abrasionList = new List<AbrasionSpot>();
			for (int i = 0; i < 4; i++)
			{
				float y = 3 - 2 * i;
				var wave = Obj("Wave" + i, 1, y).AddComponent<Waypoint>();
				wave.gameObject.SetActive(false);
				waves.Add(wave.gameObject);
				casts.Add(Body("Cast" + i, 1, y, "Gips", false));
				fractureList.Add(New<Fracture>("_boneSprite", Obj("Bone" + i, 1, y).AddComponent<SpriteRenderer>(), "_shockWave", wave,
					"_gips", casts[i], "_gipsScale", Vector3.one));
				chips.Add(Body("Chip" + i, 2, y, "Chip", false));
				splinterList.Add(New<Splinter>("_chip", chips[i], "_convex", Obj("Convex" + i, 2, y)));
				wounds.Add(Obj("Wound" + i, 3.5f, y, "Cut"));
				wounds[i].SetActive(false);
				var cutStaples = Enumerable.Range(0, 3).Select(k => Body("Staple" + i + k, 3 + 0.5f * k, y, "Scobie", false)).ToList();
				staples.AddRange(cutStaples);
				cutList.Add(New<Cut>("_wound", wounds[i].transform, "_staples", cutStaples, "_plaster", Obj("Plaster" + i, 3.5f, y)));
				covers.Add(Body("Cover" + i, 5, y, "PlasterIodline", false));
				Obj("Scrape", 5, y, "Untagged", covers[i].transform);
				abrasionList.Add(New<AbrasionSpot>("_spot", Obj("Spot" + i, 5, y, "Spot"), "_plasterIodline", covers[i]));
			}
			Set(fractures, "_fractures", fractureList);
			Set(splinters, "_splinters", splinterList);
			Set(cuts, "_cuts", cutList);
			Set(abrasion, "_abrasions", abrasionList);
			gips = Tool<Gips>(-5, 3);
			gips.point = gips.transform;
			pincers = Tool<Pincers>(-5, 1);
			Set(pincers, "_splintersIC", Obj("SplintersIC", 0, 3).transform, "pointHit", pincers.gameObject, "anim", pincers.gameObject.AddComponent<Animator>());
			stapler = Tool<Stapler>(-5, -1);
			Set(stapler, "_cutIC", Obj("CutIC", 0, 3).transform, "pointHit", stapler.gameObject, "anim", stapler.gameObject.AddComponent<Animator>());
			plaster = Tool<PlasterIodine>(-5, -3);
		});

		TreatAll(gips, fractures, 2, () => waves.Count(w => w.activeSelf), i =>
		{
			if (i == 0) fractures.ActivateGips();
			Assert.Equal(2, casts.Count(c => c.activeSelf));
			var cast = fractures.ActiveFractures[i].Gips.transform.position;
			Carry(gips, cast.x, cast.y);
		});
		Assert.Equal(0, waves.Count(w => w.activeSelf));

		TreatAll(pincers, splinters, 2, () => chips.Count(c => c.activeSelf), i =>
		{
			var chip = splinters.ActiveSplinters[i].Chip.transform.position;
			Carry(pincers, chip.x, chip.y);
			if (i == 0)
				Assert.Equal(new Vector3(-5, 1, 0), pincers.transform.position);
		});

		TreatAll(stapler, cuts, 3, () => staples.Count(s => s.activeSelf), i =>
		{
			var staple = staples.Where(s => s.activeSelf).ElementAt(i).transform.position;
			Carry(stapler, staple.x, staple.y);
			Assert.Equal(1f - 0.25f * (i + 1), cuts.GetActiveCut().localScale.x, 3);
		});
		Assert.Single(wounds, w => w.activeSelf);

		TreatAll(plaster, abrasion, 2, () => covers.Count(c => c.activeSelf), i =>
		{
			var cover = abrasion.ActiveAbrasions[i].PlasterIodline;
			Carry(plaster, cover.transform.position.x, cover.transform.position.y);
			Assert.False(cover.transform.GetChild(0).gameObject.activeSelf);
		});
	}

	[Fact]
	public void MouseDragFollowsThePointerAndGoesBackToItsStart()
	{
		MouseDrag drag = null;
		Load(1, () => drag = Body("Tool", -2, 1).AddComponent<MouseDrag>());
		int drags = 0, ups = 0;
		drag.OnTouchDrag += () => drags++;
		drag.OnTouchUp += () => ups++;

		Player.Press(-1.8f, 1.1f);
		Player.Move(2.2f, -0.9f, 0.2f);
		Assert.True(drag.isDrag);
		Assert.Equal(new Vector3(2, -1, 0), Round(drag.transform.position));
		Assert.True(drags > 0);
		Player.Release();
		Assert.Equal(new Vector3(-2, 1, 0), Round(drag.transform.position));
		Assert.False(drag.isDrag);
		Assert.Equal(1, ups);

		// isBack sends it home at once and ends the drag, though the pointer is still held.
		Player.Press(-2, 1);
		Player.Move(1, 1, 0.2f);
		drag.isBack = true;
		Player.Move(3, 2, 0.2f);
		Assert.Equal(new Vector3(-2, 1, 0), Round(drag.transform.position));
		Assert.False(drag.isBack);
		Player.Release();
	}

	static Vector3 Round(Vector3 v) => new Vector3(MathF.Round(v.x, 2), MathF.Round(v.y, 2), MathF.Round(v.z, 2));

	[Fact]
	public void AVerticalSwipeIsReportedInOneFrameOnly()
	{
		Load(1, () => Obj("Input", 0, 0).AddComponent<InputController>());
		var seen = new List<SwipeStates>();
		void Frame(float x, float y, bool held)
		{
			Host.SetPointer(new Vector2(x, y), held);
			Host.Step(Player.FrameStep);
			if (InputController.Instance.IsSwipe)
				seen.Add(InputController.SwipeState);
		}
		for (int i = 0; i <= 8; i++) Frame(960, 200 + 80 * i, true);
		Frame(960, 840, false);
		for (int i = 0; i <= 8; i++) Frame(300 + 100 * i, 500 + 10 * i, true);
		Frame(1100, 590, false);
		for (int i = 0; i <= 8; i++) Frame(960, 900 - 80 * i, true);
		Frame(960, 260, false);
		for (int i = 0; i < 10; i++) Frame(960, 260, false);
		Assert.Equal(new[] { SwipeStates.Up, SwipeStates.Down }, seen);
	}
}
