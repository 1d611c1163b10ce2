using UnityEngine;

/// <summary>
/// Pins this object to MouthPoint.pos every frame, overriding any position set elsewhere.
/// </summary>
public class ThermometerPosSetT : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        gameObject.transform.position = MouthPoint.pos;
    }
}
