using UnityEngine;

/// <summary>
/// Shock-wave marker of a fracture; IsActive is set once the scanner has found it.
/// </summary>
public class Waypoint : MonoBehaviour
{
    public bool IsActive;
}
