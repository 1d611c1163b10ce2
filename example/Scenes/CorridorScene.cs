// The Corridor scene (the corridor game, reached from the Cabinet): what its scene file holds for
// Corridor, PeppasControllerCorridor, the patients and props, the doors, the lift and the HUD.
// World: orthographic camera of size 5 at (0, 0, -20); the floor's three lanes below the wall's doors.
using System.Collections.Generic;
using OBTAVEL.IAP;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example.Scenes
{
	public static class CorridorScene
	{
		public const string Name = "Corridor";

		// y of the feet in lanes 1 (bottom) to 3 (by the wall); index 0 is unused, as the scripts index by lane.
		static readonly float[] Lanes = { 0f, -2.6f, -1f, 0.6f };
		const float DoorY = 2.6f, FloorWidth = 12f;

		public static void Build()
		{
			SceneParts.Camera(-20);

			var corridor = new GameObject("Corridor").AddComponent<Corridor>();
			new GameObject("InputController").AddComponent<InputController>();

			// The floor: three pieces that wrap round, each with a door in the wall and the point a patient on
			// crutches comes out of; the lift part waits off screen until the finish.
			var floors = new List<ScrollingElement>();
			for (int i = 0; i < 3; i++)
			{
				var floor = Piece("Floor" + (i + 1), -3 + i * FloorWidth);
				var door = Make("Door", floor.transform, 1f, DoorY, "Door");
				Box(door, 1.2f, 2.2f, 0);
				Anim(door, Toggle("IsOpened", "Closed", "Opened"));
				door.AddComponent<DoorState>();
				floor.SpawningPoints = new List<Transform> { Make("DoorExit", floor.transform, 2f, 1.6f).transform };
				floors.Add(floor);
			}
			var lift = Piece("LiftPart", 40f);
			lift.SpawningPoints = new List<Transform>();
			corridor.LiftAnimatorLeft = Anim(Make("LiftLeft", lift.transform, -0.6f, DoorY), Toggle("IsOpened", "Closed", "Opened"));
			corridor.LiftAnimatorRight = Anim(Make("LiftRight", lift.transform, 3.6f, DoorY), Toggle("IsOpened", "Closed", "Opened"));
			corridor.LiftWaitingPoint = Make("LiftWaitingPoint", lift.transform, 2.11f, 2.54f).transform;
			corridor.LiftEnteredPoint = Make("LiftEnteredPoint", lift.transform, -0.656f, 2.662f).transform;

			// Fixed markers: doors passing the closer shut; a patient crossing a line between lanes takes the lane.
			Box(Make("DoorCloser", null, -7f, DoorY), 0.5f, 2.2f, 0);
			Box(Make("line_1", null, 0, (Lanes[1] + Lanes[2]) / 2), 40f, 0.1f, 0);
			Box(Make("line_2", null, 0, (Lanes[2] + Lanes[3]) / 2), 40f, 0.1f, 0);

			// The heroine: her sprites, her animator and the body trigger the props and patients meet.
			var peppa = Make("Peppa", null, -4f, Lanes[1]);
			var hero = peppa.AddComponent<PeppasControllerCorridor>();
			hero.Shadow = Sprite(Make("Shadow", peppa.transform, 0, 0), 1f, 0.3f);
			hero.SpritesToReorder = new[] { Sprite(peppa, 1f, 2f), hero.Shadow };
			hero.AnimController = Anim(peppa, new AnimatorController()
				.AddState("Walk", 0.8f, true).AddState("Hit", 1.2f).AddState("Hearing", 1f, true)
				.AddState("BeginSad", 1.5f).AddState("Idle", 1f, true)
				.AddTrigger("Hit").AddTrigger("Walk").AddTrigger("Idle").AddBool("Hearing").AddBool("BeginSad")
				.AddTransition(null, "BeginSad", "BeginSad")
				.AddTransition("Walk", "Hit", "Hit").AddTransition("Hit", "Walk")
				.AddTransition("Walk", "Hearing", "Hearing").AddTransition("Hearing", "Walk", "Hearing", false)
				.AddTransition(null, "Idle", "Idle").AddTransition(null, "Walk", "Walk")
				.AddEvent("Hit", 1.1f, "IsNotBuzy").AddBehaviour("Hit", ScriptableObject.CreateInstance<HitStop>())
				.AddEvent("BeginSad", 1.4f, "GoAway"));
			var body = Make("Body", peppa.transform, 0, 0, "Player");
			Box(body, 0.8f, 0.5f, 0.25f);
			body.AddComponent<PappasBodyDetector>();

			// The pools: patients walking and on crutches, and the props left in the lanes (all inactive).
			var pool = Make("Obstacles", null, 0, 0).transform;
			for (int i = 0; i < 4; i++)
				Patient(pool, i < 2 ? "Patient" + (i + 1) : "Crutch" + (i - 1), i < 2 ? ObsType.Walking : ObsType.Crutch);
			var props = Make("StaticObstacles", null, 0, 0).transform;
			foreach (string name in new[] { "Trolley", "Wheelchair", "Bucket" })
			{
				var prop = Make(name, props, 11f, Lanes[2], "StaticObstacle");
				Sprite(prop, 1.2f, 1.2f);
				Body(prop);
				Box(prop, 1f, 0.5f, 0.25f);
				prop.AddComponent<StaticObstacle>().StartYCoordinates = Lanes;
				prop.SetActive(false);
			}

			// The HUD: progress bar with the head running to the finish, five hearts, the fader.
			var canvas = new GameObject("Canvas", typeof(RectTransform));
			canvas.AddComponent<Canvas>();
			var bar = Ui("ProgressBar", canvas, 0, 480, 800, 40).AddComponent<Image>();
			var health = new Image[5];
			for (int i = 0; i < 5; i++)
				health[i] = Ui("Heart" + (i + 1), canvas, -880 + i * 80, 480, 70, 70).AddComponent<Image>();
			var fader = Ui("Fader", canvas, 0, 0, 1920, 1080).AddComponent<Image>();
			fader.color = new Color(0, 0, 0, 0);
			fader.raycastTarget = false;

			// The pause menu: the pause button slides off, resume and main menu slide in over a fader.
			var ui = canvas.AddComponent<UIController>();
			var menu = canvas.AddComponent<UIBuyLevel>();
			ui.Fader = Ui("PauseFader", canvas, 0, 0, 1920, 1080);
			ui.Fader.SetActive(false);
			ui.PauseButton = Button("PauseButton", canvas, -120, -120, ui.BtnPause).GetComponent<RectTransform>();
			ui.PauseButton.anchorMin = ui.PauseButton.anchorMax = new Vector2(1, 1);
			ui.ResumeButton = Button("ResumeButton", canvas, 470, 0, ui.BtnResume).GetComponent<RectTransform>();
			ui.MainMenuButton = Button("MainMenuButton", canvas, -470, 0, ui.BtnMainMenu).GetComponent<RectTransform>();

			// The purchase panel: opened from its button, closed by its exit (to the Lift) or a purchase; its
			// store button asks for the ad-free product.
			var buy = Button("BuyLevelButton", canvas, 120, -120, menu.PanelByShow);
			buy.GetComponent<RectTransform>().anchorMin = buy.GetComponent<RectTransform>().anchorMax = new Vector2(0, 1);
			menu.Fader = Ui("BuyFader", canvas, 0, 0, 1920, 1080);
			menu.Fader.SetActive(false);
			menu.panelBuy = Ui("PanelBuy", canvas, 0, 0, 1200, 800).GetComponent<RectTransform>();
			menu.panelBuy.localScale = Vector3.zero;
			Button("BtnExit", menu.panelBuy.gameObject, 520, 320, menu.BtnExit);
			var store = Ui("BtnBuy", menu.panelBuy.gameObject, 0, -250, 400, 160);
			store.AddComponent<Image>();
			store.AddComponent<Button>();
			store.AddComponent<PurchaseButton>().product = System.Array.Find(OBTAVEL.OBTAVELSettings.settings.products_SKU, p => p.product == Products.SKU_ADMOB);
			menu.ObjectsToHide = new List<GameObject> { ui.PauseButton.gameObject, buy };

			corridor.ProgressBar = bar;
			corridor.HeadIndicator = Ui("HeadIndicator", canvas, -400, 480, 60, 60).GetComponent<RectTransform>();
			corridor.Finish = Ui("Finish", canvas, 400, 480, 60, 60).GetComponent<RectTransform>();
			corridor.Fader = fader;
			corridor.Health = health;
			corridor.Peppa = hero;
			corridor.ScrollingElements = floors;
			corridor.liftPart = lift;
			corridor.ObstaclesContainer = pool;
			corridor.StaticObstaclesContainer = props;
			corridor.SpawningX = 11f;
			corridor.DistanceToComplete = 100f;
			corridor.SpawningRate = 2.5f;
			corridor.ScrollingSpeed = 3f;
			corridor.LeftBorder = -12f;
			corridor.WrapOverLap = 0.05f;
			corridor.LineCoordinates = Lanes;
			corridor.CamPositions = new Vector3[4];
			for (int i = 1; i < 4; i++)
				corridor.CamPositions[i] = new Vector3(-3.3f, Lanes[i] + 1.2f, -20f);
		}

		// A patient of the pool: walking body (tag "Obstacle"), the detector that meets the heroine and the
		// props, the check under the feet that crosses the lane lines, and its examination animator.
		static void Patient(Transform pool, string name, ObsType type)
		{
			var go = Make(name, pool, 11f, Lanes[2], "Obstacle");
			var obstacle = go.AddComponent<Obstacle>();
			obstacle.SpritesToReorder = new[] { Sprite(go, 0.9f, 2f) };
			Body(go);
			Box(go, 0.8f, 1.4f, 0.7f);
			Anim(go, Toggle("IsHearing", "Walk", "Hearing"));
			obstacle.type = type;
			obstacle.speed = 1.5f;
			obstacle.StartYCoordinates = Lanes;
			obstacle.HearingPositions = new Vector2[4];
			for (int i = 1; i < 4; i++)
				obstacle.HearingPositions[i] = new Vector2(-2.6f, Lanes[i]);
			// The two checks move with the patient on bodies of their own (UnderCheck ignores the patient's box).
			var detector = Make("BodyDetector", go.transform, 0, 0);
			Body(detector);
			Box(detector, 0.8f, 0.5f, 0.25f);
			detector.AddComponent<MainBodyDetector>();
			var under = Make("UnderCheck", go.transform, 0, 0);
			Body(under);
			Box(under, 0.4f, 0.2f, 0f);
			under.AddComponent<UnderCheck>();
			go.SetActive(false);
		}

		static ScrollingElement Piece(string name, float x)
		{
			var go = Make(name, null, x, 0);
			Sprite(go, FloorWidth, 10f);
			Body(go);
			return go.AddComponent<ScrollingElement>();
		}

		static GameObject Make(string name, Transform parent, float x, float y, string tag = null)
		{
			var go = new GameObject(name);
			if (tag != null)
				go.tag = tag;
			go.transform.SetParent(parent, false);
			go.transform.localPosition = new Vector3(x, y, 0);
			return go;
		}

		static SpriteRenderer Sprite(GameObject go, float w, float h)
		{
			var sr = go.AddComponent<SpriteRenderer>();
			sr.sprite = Host.BlankSprite(w, h);
			return sr;
		}

		static void Body(GameObject go) => go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;

		static void Box(GameObject go, float w, float h, float offsetY)
		{
			var box = go.AddComponent<BoxCollider2D>();
			box.size = new Vector2(w, h);
			box.offset = new Vector2(0, offsetY);
			box.isTrigger = true;
		}

		static Animator Anim(GameObject go, AnimatorController controller)
		{
			var animator = go.AddComponent<Animator>();
			animator.runtimeAnimatorController = controller;
			return animator;
		}

		// Two looping states switched by a bool (doors, lifts, a patient's examination).
		static AnimatorController Toggle(string parameter, string off, string on) => new AnimatorController()
			.AddState(off, 1f, true).AddState(on, 1f, true).AddBool(parameter)
			.AddTransition(off, on, parameter, true).AddTransition(on, off, parameter, false);

		static GameObject Ui(string name, GameObject parent, float x, float y, float w, float h)
		{
			var go = new GameObject(name, typeof(RectTransform));
			var rt = go.GetComponent<RectTransform>();
			rt.SetParent(parent.transform, false);
			rt.sizeDelta = new Vector2(w, h);
			rt.anchoredPosition = new Vector2(x, y);
			return go;
		}

		static GameObject Button(string name, GameObject parent, float x, float y, UnityAction onClick)
		{
			var go = Ui(name, parent, x, y, 160, 160);
			go.AddComponent<Image>();
			go.AddComponent<Button>().onClick.AddListener(onClick);
			return go;
		}
	}
}
