using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Cut disease: keeps one of the authored cuts at random and shows it with its staple targets and
/// plaster cover. Each staple shrinks the wound a step.
/// </summary>
public class Cuts : MonoBehaviour, IDisease
{
	[SerializeField] private List<Cut> _cuts;

	private int _cutsCount = 1;
	private DiseaseType _diseaseType = DiseaseType.Cuts;
	private Vector3 _resizeStep;

	public int StaplesCount => _cuts[0].Staples.Count(s => s.tag == "Scobie");

	public DiseaseType GetDiseaseType()
	{
		return _diseaseType;
	}

	public Transform GetActiveCut()
	{
		return _cuts[0].Wound;
	}

	public void InitDisease()
	{
		while (_cuts.Count > _cutsCount)
		{
			_cuts.Remove(_cuts[Random.Range(0, _cuts.Count)]);
		}

		foreach (var cut in _cuts)
		{
			cut.Wound.gameObject.SetActive(true);
			foreach (var staple in cut.Staples)
			{
				staple.SetActive(true);
			}
			cut.Plaster.SetActive(true);
		}

		// After the last staple a small wound is left for the plaster to cover.
		_resizeStep = GetActiveCut().localScale / (StaplesCount + 1);
	}

	public void ResizeCut()
	{
		GetActiveCut().localScale -= _resizeStep;
	}
}
