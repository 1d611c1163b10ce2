using UnityEngine;

/// <summary>
/// Inspector data for one abrasion: the spot to paint with iodine (tagged "Spot") and the plaster
/// that covers it afterwards (tagged "PlasterIodline").
/// </summary>
[System.Serializable]
public class AbrasionSpot
{
	[SerializeField] private GameObject _spot, _plasterIodline;

	public GameObject Spot => _spot;
	public GameObject PlasterIodline => _plasterIodline;
}
