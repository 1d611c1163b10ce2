/*
 * Fracture disease setup. InitDisease cuts the serialized fracture list to two random entries,
 * shows their shock waves and swaps in the fracture sprite. Later calls find the first fracture
 * whose shock wave is inactive, show the casts, and look up fractures by cast name to hide a shock
 * wave or get a cast scale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class Fractures : MonoBehaviour, IDisease
{
    [SerializeField] private Sprite fracturesSprite;
    [SerializeField] private List<Fracture> _fractures;
    private DiseaseType _diseaseType;
    private int _sizeFractures = 2;

    public List<Fracture> ActiveFractures => _fractures;

    public DiseaseType GetDiseaseType()
    {
        return _diseaseType;
    }

    public void InitDisease()
    {
        // Removes random entries until two remain, changing the list itself, so ActiveFractures
        // afterwards holds only the ones kept; a list of two or fewer stays unchanged.
        while (_fractures.Count > _sizeFractures)
        {
            _fractures.Remove(_fractures[Random.Range(0, _fractures.Count)]);
        }

        foreach (var fracture in _fractures)
        {
            fracture.ShockWave.gameObject.SetActive(true);
            fracture.BoneSprite.sprite = fracturesSprite;
        }   
    }

    public Transform GetUnfoundFracture()
    {
        // First throws when every remaining shock wave is active.
        return _fractures.First(f => f.ShockWave.IsActive == false).ShockWave.transform;
    }

    public void ActivateGips()
    {
        for (int i = 0; i < _fractures.Count; i++)
        {
            _fractures[i].Gips.SetActive(true);
        }
    }

    public void DeactivateShockWaveByName(string touchedGipsName)
    {
        for (int i = 0; i < _fractures.Count; i++)
        {
            // Every fracture whose cast has this name loses its shock wave.
            if (_fractures[i].Gips.name == touchedGipsName)
            {
                _fractures[i].ShockWave.gameObject.SetActive(false);
            }
        }
    }

    public Vector3 GetGipsSizeByName(string gipsName)
    {
        Vector3 size = Vector3.zero;
        for (int i = 0; i < _fractures.Count; i++)
        {
            // The last fracture with a matching cast name wins; Vector3.zero comes back when none
            // match.
            if (_fractures[i].Gips.name == gipsName)
            {
                size = _fractures[i].GipsScale;
            }
        }

        return size;
    }
}
