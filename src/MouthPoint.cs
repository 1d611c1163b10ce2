using UnityEngine;

public class MouthPoint : MonoBehaviour
{
    public static Vector3 pos;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        // Published statically each frame so other objects can read the mouth position; with
        // several instances the last one updated wins.
        pos = gameObject.transform.position;
    }
}
