/*
 * Makes a clickable reception character: clicking stores a name chosen by personType in
 * PersonManager.instance.NamePerson and switches to the Ambulance scene. While the object is
 * active, a coroutine hands the voice clip names to AudioController every 13 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using OBTAVEL;
using UnityEngine;

public class ReceptionPlayer : MonoBehaviour 
{
	
	public PersonType personType;
	private string[] sounds = new string[]{"ep-hp-17","ep-hp-45","ep-ji-1","ep-ji-45","ep-mh-45"};

	void Start () 
	{
		
		StartCoroutine (SoundsPlaying ());
	}
	void OnMouseDown()
	{
		// A type not listed leaves NamePerson as it was, but the scene still switches.
		switch (personType)
		{
		case PersonType.Dog:
			PersonManager.instance.NamePerson = "Dog";
			break;
		case PersonType.Puma:
			PersonManager.instance.NamePerson = "Puma";
			break;
		case PersonType.Puma2:
			PersonManager.instance.NamePerson = "Puma2";
			break;
		case PersonType.Pig:
			PersonManager.instance.NamePerson = "Pig"; 
			break;
		case PersonType.Racoon:
			PersonManager.instance.NamePerson = "Racoon";
			break;
		case PersonType.Cat:
			PersonManager.instance.NamePerson = "Cat";
			break;
		default:
			break;
		}
		SceneLoader.SwitchToScene (Scenes.Ambulance);
	}

	IEnumerator SoundsPlaying()
	{
		// The loop never exits by itself; it ends only when the object's coroutines stop, such as
		// on deactivation or destruction.
		while (true)
		{
			AudioController.PlaySound (sounds , StreamGroup.VOICE);
			yield return new WaitForSeconds (13f);
		}
	}
}
