/*
 * Keeps an endless road: Start makes amountRoad copies of the road prefab under this object,
 * offset 14.22 units apart on x, and every frame each copy that has moved left of pointDestroy is
 * jumped forward and refilled with items, bonus time and stars. The static isPump and isWin flags,
 * reset in Start, are set from other scripts.
 */
using System.Collections.Generic;
using OBTAVEL;
using UnityEngine;
using OBTAVEL.ADS;

public class RoadCreator : MonoBehaviour {

	public int amountRoad = 2;
	public GameObject pointDestroy;
	public GameObject road;
	public List<GameObject> listRoad;
	public static bool isPump;
	public static bool isWin = false;


	// Use this for initialization
	void Start () {
		PauseManager.SetPause (false);

		isWin = false;
		isPump = false;
		listRoad = new List<GameObject> ();
		for (int i = 0; i < amountRoad; i++) {
			GameObject g = Instantiate (road);
			g.transform.SetParent (this.gameObject.transform, false);
			g.SetActive (false);
			listRoad.Add (g);
		}

		for (int i = 0; i < listRoad.Count; i++) {
			listRoad[i].SetActive (true);
			// Offsets add to each copy's current position, so copy i ends up i * 14.22 units right
			// of where it was spawned.
			listRoad[i].transform.position += new Vector3 (i * 14.22f, 0, 0);
		}
	}
	
	// Update is called once per frame
	void Update () {
		Road ();
	}
	void Arrow()
	{
	}
	void Road()
	{
		for (int i = 0; i < listRoad.Count; i++) 
		{
			// While either static flag is true, items on every copy are hidden again each frame.
			if (isPump) 
			{
				listRoad [i].GetComponent<ItemsCreator> ().Hide ();
			}
			if (isWin) {
				listRoad [i].GetComponent<ItemsCreator> ().Hide ();
			}
			if (listRoad [i].transform.position.x < pointDestroy.transform.position.x) {
				listRoad [i].SetActive (true);
				// The jump of 42.66 equals three times the 14.22 spacing used in Start.
				listRoad [i].transform.position += new Vector3 (42.66f, 0, 0);
				// Hide runs before Create so items from the copy's previous pass are cleared
				// before new ones are made.
				listRoad [i].GetComponent<ItemsCreator> ().Hide ();
				listRoad [i].GetComponent<ItemsCreator> ().Create ();
				listRoad [i].GetComponent<ItemsCreator> ().ListCreate ();
				listRoad [i].GetComponent<BonusTime> ().Create ();
				listRoad [i].GetComponent<StarCreater> ().Create ();
			}
		}
	}

	#region EventsActions
    #endregion
}
