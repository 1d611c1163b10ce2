// The Ambulance scene: the nurse treats the patient that the Reception (PersonManager) chose, with
// the instruments of its diseases in priority order, then back to the Cabinet. What its scene file
// holds for Ambulance, PeppaAmbulance, the patients with DiseaseManager and their diseases, the
// eleven instruments, PainPoint, MouthPoint, ThermometerPosSetT, AudioManagerAmbulance and the pause.
// World (camera size 4 once Ambulance sets it): the nurse on the left, the patient round (0, 0), the
// instruments' tray on the right (two columns, x 4.6 and 6.3). Instruments lie at z 1, behind the
// patient's targets (z -0.2, and -0.5 for the one treated first where two share a place), so a point
// test at an instrument finds the target under it first.
// Where to drop (patient-local = world): fractures (-1.6, 0.6) (1.6, 0.6) (-0.7, -2.6); splinters
// (-1, -0.6) (1, -0.8) (0.7, -2.6); cuts (0, 0.4) and (0, -1.6) with staples at x -0.35, 0, 0.35;
// scrapes (-1.7, -1.6) (1.7, -1.6) (-0.9, 1.4); mouth (0, 1.9); forehead (0, 3.1). The tips: the scanner
// scans 2.4 left of the finger; pincers' tip (-0.5, 0.5), aerosol's (-1, 0.6), stapler's (0, 0.6),
// iodine's (-0.4, 0.1) from the instrument's centre; the others work at their centre.
using System.Collections.Generic;
using System.Linq;
using OBTAVEL;
using UnityEngine;
using UnityEngine.UI;

namespace Example.Scenes
{
	public static class AmbulanceScene
	{
		public const string Name = "Ambulance";

		static readonly Vector2[] FracturesAt = { new Vector2(-1.6f, 0.6f), new Vector2(1.6f, 0.6f), new Vector2(-0.7f, -2.6f) };
		static readonly Vector2[] SplintersAt = { new Vector2(-1f, -0.6f), new Vector2(1f, -0.8f), new Vector2(0.7f, -2.6f) };
		static readonly Vector2[] CutsAt = { new Vector2(0, 0.4f), new Vector2(0, -1.6f) };
		static readonly Vector2[] ScrapesAt = { new Vector2(-1.7f, -1.6f), new Vector2(1.7f, -1.6f), new Vector2(-0.9f, 1.4f) };

		public static void Build()
		{
			var camera = Make("Main Camera", null, 0, 0, -10);
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>().orthographicSize = 5;

			var ambulanceBg = Make("AmbulanceBg", null, 0, 0, 5);
			var hospitalBg = Make("HospitalBg", null, 0, 0, 5);
			foreach (var bg in new[] { ambulanceBg, hospitalBg })
			{
				Sprite(bg, 14.2f, 8f);
				bg.SetActive(false);
			}
			var winParticle = Make("WinParticle", null, 0, 1).AddComponent<ParticleSystem>();

			var nurse = Make("PeppaAmbulance", null, -5.3f, -1.2f);
			Sprite(nurse, 2.5f, 5f);
			Anim(nurse, "isTalking");
			var hippy = nurse.AddComponent<PeppaAmbulance>();

			// The diseases' icons at the top left: each grows when its treatment starts.
			Transform Icon(string name, int i, bool widthOnly)
			{
				var icon = Make(name, null, -6.5f + i * 0.9f, 3.4f);
				Sprite(icon, 0.8f, 0.8f);
				icon.transform.localScale = widthOnly ? new Vector3(0, 1, 1) : Vector3.zero;
				return icon.transform;
			}

			// Every disease on at least two patients; Dog, the first (taken when no name matches), has all five.
			var persons = new List<GameObject>
			{
				Patient("Dog", true, true, true, true, true),
				Patient("Cat", false, true, false, false, true),
				Patient("Puma", true, false, false, true, false),
				Patient("Puma2", true, false, true, false, false),
				Patient("Pig", false, false, false, true, true),
				Patient("Racoon", false, false, true, false, true),
			};

			var scaner = Tool<Scaner>("Scaner", 4.6f, 2.8f);
			Host.SetField(scaner, "_fractureIC", Icon("FracturesIC", 0, false));
			scaner.mesh = Make("Screen", scaner.transform, 4.6f, 3f, 1).AddComponent<MeshRenderer>();
			scaner.redLight = Make("RedLight", scaner.transform, 4.4f, 2.5f, 1);
			scaner.greenLight = Make("GreenLight", scaner.transform, 4.8f, 2.5f, 1);
			var scanerCamera = Make("ScanerCamera", null, 4.6f, 2.8f, 10);
			scanerCamera.AddComponent<CameraFilterPack_TV_Chromatical>().enabled = false;
			scanerCamera.AddComponent<CameraFilterPack_TV_Distorted>().enabled = false;
			scaner._scanerCamera = scanerCamera.transform;

			var gips = Tool<Gips>("Gips", 4.6f, 1.6f);
			gips.point = Make("GipsPoint", null, 4.6f, 1.6f, 1).transform;

			var pincers = Tool<Pincers>("Pincers", 4.6f, 0.4f);
			Host.SetField(pincers, "_splintersIC", Icon("SplintersIC", 1, false));
			pincers.pointHit = Make("Tip", pincers.transform, 4.1f, 0.9f, 1);
			pincers.anim = Anim(pincers.gameObject, "isPlay");

			var aerosol = Tool<Aerosol>("Aerosol", 4.6f, -0.8f);
			aerosol.pointHit = Make("Tip", aerosol.transform, 3.6f, -0.2f, 1).transform;
			aerosol.particle = Make("Spray", aerosol.transform, 3.6f, -0.2f, 1).AddComponent<ParticleSystem>();
			aerosol.circleBar = Bar("AerosolBar", 3.6f, -0.8f);
			Source(aerosol.gameObject, "aerosol", false);

			var stapler = Tool<Stapler>("Stapler", 4.6f, -2f);
			Host.SetField(stapler, "_cutIC", Icon("CutsIC", 2, true));
			stapler.pointHit = Make("Tip", stapler.transform, 4.6f, -1.4f, 1);
			stapler.anim = Anim(stapler.gameObject, "isPlay");

			var plaster = Tool<Plaster>("Plaster", 4.6f, -3.2f);

			var iodine = Tool<Iodine>("Iodine", 6.3f, 2.8f);
			Host.SetField(iodine, "_abrasianIC", Icon("AbrasionIC", 3, true));
			iodine.pointHit = Make("Tip", iodine.transform, 5.9f, 2.9f, 1);
			iodine.animIodline = Anim(iodine.gameObject, "isPlay");
			iodine.iodlineCup = Make("IodineCup", null, 6.9f, 3.4f, 1);
			Sprite(iodine.iodlineCup, 0.5f, 0.6f);
			iodine.circleBar = Bar("IodineBar", 5.3f, 2.8f);
			Source(iodine.gameObject, "iodine", false);

			var plasterIodine = Tool<PlasterIodine>("PlasterIodine", 6.3f, 1.6f);

			// The thermometer's parts hide while it reads; its copy in the mouth follows MouthPoint.
			var thermometer = Tool<Thermometer>("Thermometer", 6.3f, 0.4f);
			Host.SetField(thermometer, "_temperatureIC", Icon("TemperatureIC", 4, true));
			var parts = new List<GameObject> { Make("Body", thermometer.transform, 6.3f, 0.4f, 1), Make("Scale", thermometer.transform, 6.3f, 0.6f, 1) };
			parts.ForEach(part => Sprite(part, 0.2f, 0.6f));
			Host.SetField(thermometer, "_thermometerParts", parts);
			thermometer.thermometerMouse = Make("ThermometerMouth", thermometer.transform, 0, 1.9f, 1);
			thermometer.thermometerMouse.AddComponent<ThermometerPosSetT>();
			Sprite(thermometer.thermometerMouse, 0.2f, 0.8f);
			thermometer.anim = Anim(thermometer.thermometerMouse, "isPlay");

			var pill = Tool<Pill>("Pill", 6.3f, -0.8f);
			var ice = Tool<Ice>("Ice", 6.3f, -2f);

			var ambulance = new GameObject("Ambulance");
			ambulance.AddComponent<AnimPatient>();
			var scene = ambulance.AddComponent<Ambulance>();
			var fields = new Dictionary<string, object>
			{
				["_hippyAmbulance"] = hippy, ["_ambulanceBg"] = ambulanceBg, ["_hospitalBg"] = hospitalBg,
				["_winParticle"] = winParticle, ["_persons"] = persons, ["_scaner"] = scaner, ["_gips"] = gips,
				["_pincers"] = pincers, ["_aerosol"] = aerosol, ["_stapler"] = stapler, ["_plaster"] = plaster,
				["_iodine"] = iodine, ["_plasterIodine"] = plasterIodine, ["_thermometer"] = thermometer,
				["_pill"] = pill, ["_ice"] = ice,
			};
			foreach (var field in fields)
				Host.SetField(scene, field.Key, field.Value);

			var sounds = Make("AudioManagerAmbulance", null, 0, 0);
			var audio = sounds.AddComponent<AudioManagerAmbulance>();
			audio.audioSource = Source(sounds, null, false);
			audio.gips = Clip("gips"); audio.chip = Clip("chip"); audio.plaster = Clip("plaster");
			audio.stapler = Clip("stapler"); audio.plasterIodline = Clip("plasterIodline"); audio.ice = Clip("ice");
			audio.thermometer = Clip("thermometer"); audio.pill = Clip("pill"); audio.win = Clip("win");

			// The pause: a toggle button, the panel (Escape too) with its resume button and blocker.
			var canvas = new GameObject("Canvas", typeof(RectTransform));
			canvas.AddComponent<Canvas>();
			UI("BtnPause", canvas.transform).gameObject.AddComponent<PauseToggleButton>();
			var pausePanel = UI("PausePanel", canvas.transform).gameObject.AddComponent<PausePanel>();
			pausePanel.pannel = UI("Panel", pausePanel.transform);
			UI("BtnResume", pausePanel.pannel).gameObject.AddComponent<PauseButton>().pause = false;
			pausePanel.blocker = UI("Blocker", pausePanel.transform).gameObject;
			pausePanel.blocker.AddComponent<Image>().color = new Color(0, 0, 0, 0.5f);
			pausePanel.blocker.AddComponent<CanvasBlocker>();
		}

		/// <summary>A patient (inactive until chosen) with the diseases asked for and their targets.</summary>
		static GameObject Patient(string name, bool fractures, bool splinters, bool cuts, bool scrapes, bool fever)
		{
			var patient = Make(name, null, 0, 0);
			var t = patient.transform;
			Sprite(patient, 4f, 7.5f);
			Anim(patient, "isPain", "isAlleviation", "isJoin");
			patient.AddComponent<DiseaseManager>();
			Make("Mouth", t, 0, 1.9f).AddComponent<MouthPoint>();
			var pain = patient.AddComponent<PainPoint>();
			List<ParticleSystem> convex = new List<ParticleSystem>(), wounds = new List<ParticleSystem>(),
				spots = new List<ParticleSystem>(), covers = new List<ParticleSystem>(), injury = new List<ParticleSystem>();

			if (fractures)
			{
				// Each fracture: its bone, the shock wave that the scanner finds, the cast put on it.
				var list = new List<Fracture>();
				for (int i = 0; i < FracturesAt.Length; i++)
				{
					Vector2 at = FracturesAt[i];
					var wave = Target("ShockWave" + (i + 1), "Fracture", t, at, -0.2f, 0.4f, false);
					wave.AddComponent<ParticleSystem>();
					var cast = Target("Gips" + (i + 1), "Gips", t, at, -0.5f, 0.7f, false, false);
					cast.transform.localScale = Vector3.one * 0.5f;
					var fracture = new Fracture();
					Host.SetField(fracture, "_boneSprite", Sprite(Make("Bone" + (i + 1), t, at.x, at.y), 0.6f, 0.6f));
					Host.SetField(fracture, "_shockWave", wave.AddComponent<Waypoint>());
					Host.SetField(fracture, "_gips", cast);
					Host.SetField(fracture, "_gipsScale", Vector3.one);
					list.Add(fracture);
				}
				var disease = patient.AddComponent<Fractures>();
				Host.SetField(disease, "fracturesSprite", Host.BlankSprite(0.6f, 0.6f));
				Host.SetField(disease, "_fractures", list);
			}
			if (splinters)
			{
				// Each splinter: the chip to pull, in front of the swelling to spray.
				var list = new List<Splinter>();
				for (int i = 0; i < SplintersAt.Length; i++)
				{
					var splinter = new Splinter();
					var swelling = Target("Convex" + (i + 1), "Convex", t, SplintersAt[i], -0.2f, 0.35f, false);
					convex.Add(swelling.AddComponent<ParticleSystem>());
					Host.SetField(splinter, "_chip", Target("Chip" + (i + 1), "Chip", t, SplintersAt[i], -0.5f, 0.25f, false));
					Host.SetField(splinter, "_convex", swelling);
					list.Add(splinter);
				}
				Host.SetField(patient.AddComponent<Splinters>(), "_splinters", list);
			}
			if (cuts)
			{
				// Each cut: the wound, three staples along it (in front), the plaster that covers it.
				var list = new List<Cut>();
				for (int i = 0; i < CutsAt.Length; i++)
				{
					Vector2 at = CutsAt[i];
					var group = Make("Cut" + (i + 1), t, at.x, at.y).transform;
					var wound = Make("Wound", group, at.x, at.y);
					wound.tag = "Cut";
					Sprite(wound, 1f, 0.2f);
					wounds.Add(wound.AddComponent<ParticleSystem>());
					wound.SetActive(false);
					var staples = new[] { -0.35f, 0f, 0.35f }.Select(dx => Target("Staple", "Scobie", group, at + new Vector2(dx, 0), -0.5f, 0.15f, false, false)).ToList();
					var cover = Target("CutPlaster", "Plaster", group, at, -0.2f, 0, false, false);
					cover.AddComponent<BoxCollider2D>().size = new Vector2(3f, 1.2f);
					cover.transform.localScale = Vector3.one * 0.5f;
					var cut = new Cut();
					Host.SetField(cut, "_wound", wound.transform);
					Host.SetField(cut, "_staples", staples);
					Host.SetField(cut, "_plaster", cover);
					list.Add(cut);
				}
				Host.SetField(patient.AddComponent<Cuts>(), "_cuts", list);
			}
			if (scrapes)
			{
				// Each scrape: the spot painted with iodine (its stain starts clear; child 1, its pain,
				// goes when painted), then its plaster (child 0, its pain, goes when covered).
				var list = new List<AbrasionSpot>();
				for (int i = 0; i < ScrapesAt.Length; i++)
				{
					Vector2 at = ScrapesAt[i];
					var spot = Target("Spot" + (i + 1), "Spot", t, at, -0.5f, 0.3f, true, false);
					spot.GetComponent<SpriteRenderer>().color = new Color(0.6f, 0.3f, 0.1f, 0);
					Sprite(Make("Scrape", spot.transform, at.x, at.y), 0.6f, 0.6f);
					spots.Add(Make("Pain", spot.transform, at.x, at.y).AddComponent<ParticleSystem>());
					var cover = Target("PlasterIodline" + (i + 1), "PlasterIodline", t, at, -0.2f, 0.6f, false, false);
					cover.transform.localScale = Vector3.one * 0.5f;
					covers.Add(Make("Pain", cover.transform, at.x, at.y).AddComponent<ParticleSystem>());
					var abrasion = new AbrasionSpot();
					Host.SetField(abrasion, "_spot", spot);
					Host.SetField(abrasion, "_plasterIodline", cover);
					list.Add(abrasion);
				}
				Host.SetField(patient.AddComponent<Abrasion>(), "_abrasions", list);
			}
			if (fever)
			{
				// The reddening head, the thermometer's and the pill's places in the mouth, the forehead for the ice.
				Host.SetField(patient.AddComponent<Temperature>(), "head", Sprite(Make("FeverHead", t, 0, 2.5f), 2f, 1.8f));
				Target("ThermometerPlace", "Mouse", t, new Vector2(0, 1.9f), -0.5f, 0.3f, false, true);
				Target("PillPlace", "Pill", t, new Vector2(0, 1.9f), -0.2f, 0.3f, false, true);
				injury.Add(Target("Forehead", "Ice", t, new Vector2(0, 3.1f), -0.2f, 0.35f, false, true).AddComponent<ParticleSystem>());
			}
			pain.convex = convex.ToArray();
			pain.cuts = wounds.ToArray();
			pain.abrasion = spots.ToArray();
			pain.iodlinePlaster = covers.ToArray();
			pain.injury = injury.ToArray();
			patient.SetActive(false);
			return patient;
		}

		/// <summary>An instrument on the tray: sprite, collider (off until its turn), MouseDrag, its script (off).</summary>
		static T Tool<T>(string name, float x, float y) where T : MonoBehaviour
		{
			var go = Make(name, null, x, y, 1);
			Sprite(go, 1f, 1f).sortingLayerName = "Inventar";
			go.AddComponent<BoxCollider2D>().enabled = false;
			go.AddComponent<MouseDrag>();
			var script = go.AddComponent<T>();
			script.enabled = false;
			return script;
		}

		/// <summary>A target with a sprite (hidden unless shown) and a round collider of that radius (none when 0).</summary>
		static GameObject Target(string name, string tag, Transform parent, Vector2 at, float z, float radius, bool shown, bool active = false)
		{
			var go = Make(name, parent, at.x, at.y, z);
			go.tag = tag;
			Sprite(go, 0.6f, 0.6f).enabled = shown;
			if (radius > 0)
				go.AddComponent<CircleCollider2D>().radius = radius;
			go.SetActive(active);
			return go;
		}

		static GameObject Make(string name, Transform parent, float x, float y, float z = 0)
		{
			var go = new GameObject(name);
			go.transform.SetParent(parent, false);
			go.transform.position = new Vector3(x, y, z);
			return go;
		}

		static SpriteRenderer Sprite(GameObject go, float w, float h)
		{
			var sr = go.AddComponent<SpriteRenderer>();
			sr.sprite = Host.BlankSprite(w, h);
			return sr;
		}

		/// <summary>An animator whose states follow its bools: Idle, and one state per bool while it is true.</summary>
		static Animator Anim(GameObject go, params string[] bools)
		{
			var controller = new AnimatorController().AddState("Idle", 1f, true);
			foreach (var b in bools)
			{
				string state = b.Substring(2);
				controller.AddState(state, 1f, true).AddBool(b).AddTransition("Idle", state, b).AddTransition(state, "Idle", b, false);
			}
			var animator = go.AddComponent<Animator>();
			animator.runtimeAnimatorController = controller;
			return animator;
		}

		static AudioClip Clip(string name) => new AudioClip { name = name };

		static AudioSource Source(GameObject go, string clip, bool loop)
		{
			var source = go.AddComponent<AudioSource>();
			source.playOnAwake = false;
			source.loop = loop;
			if (clip != null)
				source.clip = Clip(clip);
			return source;
		}

		/// <summary>The round progress bar beside an instrument (world-space UI).</summary>
		static Image Bar(string name, float x, float y)
		{
			var bar = new GameObject(name, typeof(RectTransform)).AddComponent<Image>();
			bar.transform.position = new Vector3(x, y, 0);
			bar.fillAmount = 0;
			return bar;
		}

		static RectTransform UI(string name, Transform parent)
		{
			var rect = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
			rect.SetParent(parent, false);
			return rect;
		}
	}
}
