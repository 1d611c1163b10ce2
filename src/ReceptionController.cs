/*
 * Runs the reception scene: Start unpauses, sets music to half volume, switches on some of the
 * persons at random and starts a coroutine that opens the lift and walks peppa out along
 * pointsPeppaWalk with footstep sound. OnDisable stops the coroutine and the five voice clips that
 * ReceptionPlayer loops.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using OBTAVEL;
using UnityEngine;

public class ReceptionController : MonoBehaviour 
{

	public Animator animLift;
	public GameObject peppa;
	public Vector3[] pointsPeppaWalk;
	public GameObject[] persons;

	void Start () 
	{
		PauseManager.SetPause (false);
		AudioController.SetMusicVolume (0.5f);
		StartCoroutine (WalkPeppaOutOfLift());
		PersonActive ();
	}

	void OnDisable()
	{
		StopAllCoroutines ();
		AudioController.StopSound ("ep-hp-17");
		AudioController.StopSound ("ep-hp-45");
		AudioController.StopSound ("ep-ji-1");
		AudioController.StopSound ("ep-ji-45");
		AudioController.StopSound ("ep-mh-45");
	}

	void PersonActive ()
	{
		// Makes persons.Length / 2 random picks, and picks can repeat, so 6 persons give 3 picks
		// that may activate anywhere from 1 to 3 of them.
		for (int i = 0; i < persons.Length / 2; i++)
		{
			persons [Random.Range (0, persons.Length)].SetActive (true);
		}
	}

	IEnumerator WalkPeppaOutOfLift ()
	{
		yield return new WaitForSeconds (1f);
		animLift.Play ("Open");
		// Play takes effect on the animator's next update, so the Open state's length is read a
		// frame later.
		yield return null;
		yield return new WaitForSeconds (animLift.GetCurrentAnimatorStateInfo(0).length);
		peppa.GetComponent<Animator> ().Play ("Walk");
		AudioController.PlaySound ("Shagi 1");
		peppa.transform.DOPath (pointsPeppaWalk, 3f, PathType.Linear, PathMode.Full3D).SetEase(Ease.OutQuad);
		// Matches the 3-second DOPath duration, so footsteps and the walk animation stop as the
		// path ends.
		yield return new WaitForSeconds (3f);
		AudioController.StopSound ("Shagi 1");
		peppa.GetComponent<Animator> ().Play ("None");
	}

	void OnDestroy()
	{
		AudioController.StopSound ("Shagi 1");
	}

}
