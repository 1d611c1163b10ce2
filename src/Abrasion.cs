using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Abrasion disease: keeps a random subset of the authored abrasions and shows their spots and
/// plaster covers.
/// </summary>
public class Abrasion : MonoBehaviour, IDisease
{
	[SerializeField] private List<AbrasionSpot> _abrasions;

	private int _abrasionsCount = 2;
	private DiseaseType _diseaseType = DiseaseType.Abrasion;

	public List<AbrasionSpot> ActiveAbrasions => _abrasions;

	public DiseaseType GetDiseaseType()
	{
		return _diseaseType;
	}

	public void InitDisease()
	{
		while (_abrasions.Count > _abrasionsCount)
		{
			_abrasions.Remove(_abrasions[Random.Range(0, _abrasions.Count)]);
		}

		foreach (var abrasion in _abrasions)
		{
			abrasion.Spot.SetActive(true);
			abrasion.PlasterIodline.SetActive(true);
		}
	}
}
