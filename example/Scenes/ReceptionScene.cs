// The Reception scene: the lift opens, the heroine walks in, and some of the six patients wait to be
// chosen (a tap on one takes it to the Ambulance). What its scene file holds for ReceptionController
// and ReceptionPlayer. World: camera of size 5 at (0, 0); the lift on the left, the patients in a row.
using UnityEngine;
using static Example.Scenes.LiftScene;

namespace Example.Scenes
{
	public static class ReceptionScene
	{
		public const string Name = "Reception";

		public static void Build()
		{
			SceneParts.Camera();

			var reception = new GameObject("Reception").AddComponent<ReceptionController>();
			var lift = Make("Lift", null, -6.5f, 1f);
			Sprite(lift, 2f, 3f);
			reception.animLift = Anim(lift, new AnimatorController().AddState("Closed", 1.5f, true).AddState("Open", 1.5f));

			var peppa = Make("Peppa", null, -6.5f, 0.5f);
			Sprite(peppa, 1f, 2f);
			Anim(peppa, new AnimatorController().AddState("None", 1f, true).AddState("Walk", 0.8f, true));
			reception.peppa = peppa;
			reception.pointsPeppaWalk = new[] { new Vector3(-6.5f, -1.5f), new Vector3(-4f, -2.5f) };

			// The patients, inactive until the controller picks them; each plays its voice lines and can be tapped.
			var persons = new GameObject[6];
			for (int i = 0; i < persons.Length; i++)
			{
				var type = (PersonType)i;
				persons[i] = Make(type.ToString(), null, -2f + i * 1.9f, 0.5f);
				Sprite(persons[i], 1.4f, 2.2f);
				persons[i].AddComponent<BoxCollider2D>().size = new Vector2(1.4f, 2.2f);
				persons[i].AddComponent<ReceptionPlayer>().personType = type;
				persons[i].SetActive(false);
			}
			reception.persons = persons;
		}
	}
}
