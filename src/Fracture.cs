/*
 * Serialized data for one fracture: bone sprite, shock-wave marker, cast object and the cast scale
 * Fractures reports, all exposed through read-only properties.
 */
using System;
using UnityEngine;

[Serializable]
public class Fracture
{
    [SerializeField] private SpriteRenderer _boneSprite;
    [SerializeField] private Waypoint _shockWave;
    [SerializeField] private GameObject _gips;
    [SerializeField] private Vector3 _gipsScale;

    public SpriteRenderer BoneSprite => _boneSprite;
    public Waypoint ShockWave => _shockWave;
    public GameObject Gips => _gips;
    public Vector3 GipsScale => _gipsScale;

}
