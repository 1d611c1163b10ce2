// The Lift scene: the ride inside the lift (floor and door indicators), then the corridor view where
// the doors open and the heroine walks along PepasPath to the Reception. What its scene file holds
// for Lift, PeppasControllerCorridor and CameraAspect. World: the lift room round (0, 0); the
// corridor round (1.36, 1.83), where Lift puts the camera after the swap.
using UnityEngine;
using UnityEngine.UI;

namespace Example.Scenes
{
	public static class LiftScene
	{
		public const string Name = "Lift";

		public static void Build()
		{
			var camera = SceneParts.Camera();
			camera.AddComponent<CameraAspect>();

			var lift = new GameObject("Lift").AddComponent<Lift>();

			// Inside the lift: the floor indicator runs along its panel, the door light turns green.
			var room = Make("LiftRoom", null, 0, 0);
			Sprite(room, 14f, 8f);
			lift.StageIndicator = Make("StageIndicator", room.transform, -5.45f, 2f).transform;
			Sprite(lift.StageIndicator.gameObject, 0.3f, 0.3f);
			lift.DoorIndicator = Make("DoorIndicator", room.transform, -4.079f, -0.6f).transform;
			Sprite(lift.DoorIndicator.gameObject, 0.3f, 0.3f).color = new Color(1, 0, 0, 1);
			lift.liftRoom = room;

			// The corridor, shown after the ride: the lift's doors, the door that shuts behind the heroine.
			var corridor = Make("Corridor", null, 0, 0);
			Sprite(corridor, 14f, 8f);
			lift.LiftAnimator = Anim(Make("LiftDoors", corridor.transform, -1.5f, 2.5f), Toggle(false, "Closed", "Opened"));
			lift.DoorAnimator = Anim(Make("Door", corridor.transform, 1.5f, 2.5f), Toggle(true, "Opened", "Closed"));

			// The heroine, standing in the lift: her sprite and shadow change lines, Idle/Walk triggers.
			var peppa = Make("Peppa", corridor.transform, -1.5f, 1.2f);
			var hero = peppa.AddComponent<PeppasControllerCorridor>();
			var shadow = Sprite(Make("Shadow", peppa.transform, 0, -0.9f), 1f, 0.3f);
			hero.AnimController = Anim(peppa, new AnimatorController()
				.AddState("Idle", 1f, true).AddState("Walk", 0.8f, true).AddTrigger("Idle").AddTrigger("Walk")
				.AddTransition(null, "Idle", "Idle").AddTransition(null, "Walk", "Walk"));
			hero.SpritesToReorder = new[] { Sprite(peppa, 1f, 2f), shadow };
			hero.Shadow = lift.Shadow = shadow;
			lift.Peppa = peppa.transform;
			// Out of the lift, past the door (waypoint 2 shuts it), to the Reception's door (waypoint 3: behind it), in.
			lift.PepasPath = new[] { new Vector3(-1.5f, 0.2f), new Vector3(1.5f, 0.2f), new Vector3(4.5f, 1f), new Vector3(4.5f, 1.8f) };
			lift.corridor = corridor;
			corridor.SetActive(false);

			// The fade over the screen when the rooms swap.
			var canvas = new GameObject("Canvas", typeof(RectTransform));
			canvas.AddComponent<Canvas>();
			var fade = new GameObject("Fade", typeof(RectTransform));
			fade.GetComponent<RectTransform>().SetParent(canvas.transform, false);
			fade.GetComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
			lift.FadeImage = fade.AddComponent<Image>();
			lift.FadeImage.color = new Color(0, 0, 0, 0);
			lift.FadeImage.raycastTarget = false;
		}

		internal static GameObject Make(string name, Transform parent, float x, float y)
		{
			var go = new GameObject(name);
			go.transform.SetParent(parent, false);
			go.transform.localPosition = new Vector3(x, y, 0);
			return go;
		}

		internal static SpriteRenderer Sprite(GameObject go, float w, float h)
		{
			var sr = go.AddComponent<SpriteRenderer>();
			sr.sprite = Host.BlankSprite(w, h);
			return sr;
		}

		internal static Animator Anim(GameObject go, AnimatorController controller)
		{
			var animator = go.AddComponent<Animator>();
			animator.runtimeAnimatorController = controller;
			return animator;
		}

		// Doors: "IsOpened" switches between two looping states; the first is where the door starts.
		static AnimatorController Toggle(bool opened, string first, string second) => new AnimatorController()
			.AddState(first, 1f, true).AddState(second, 1f, true).AddBool("IsOpened", opened)
			.AddTransition(first, second, "IsOpened", !opened).AddTransition(second, first, "IsOpened", opened);
	}
}
