using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inspector data for one cut: the wound (tagged "Cut"), its staple targets (tagged "Scobie") and
/// the plaster cover (tagged "Plaster").
/// </summary>
[System.Serializable]
public class Cut
{
	[SerializeField] private Transform _wound;
	[SerializeField] private List<GameObject> _staples;
	[SerializeField] private GameObject _plaster;

	public Transform Wound => _wound;
	public List<GameObject> Staples => _staples;
	public GameObject Plaster => _plaster;
}
