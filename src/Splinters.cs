/*
 * Sets up the splinters disease: InitDisease removes random entries from the serialized list until
 * two are left, then activates the chip and convex objects of each one left; ActiveSplinters
 * returns that trimmed list itself.
 */
using System.Collections.Generic;
using OBTAVEL.Localization;
using UnityEngine;

public class Splinters: MonoBehaviour, IDisease
{
	[SerializeField] private List<Splinter> _splinters;

	private int _splintersCout = 2;
	private DiseaseType _diseaseType = DiseaseType.Splinters;
	
	public List<Splinter> ActiveSplinters => _splinters;

	public DiseaseType GetDiseaseType()
	{
		return _diseaseType;
	}

	public void InitDisease()
	{
		// For example, 5 entries lose 3 chosen at random; a list of two or fewer is kept whole.
		while (_splinters.Count > _splintersCout)
		{
			_splinters.Remove(_splinters[Random.Range(0, _splinters.Count)]);
		}

		foreach (var splinter in _splinters)
		{
			splinter.Chip.SetActive(true);
			splinter.Convex.SetActive(true);
		}
	}
}

/// <summary>
/// Pairs the two scene objects of one splinter, set in the inspector.
/// </summary>
[System.Serializable]
public class Splinter
{
	[SerializeField] private GameObject _chip, _convex;

	public GameObject Chip => _chip;
	public GameObject Convex => _convex;
}
