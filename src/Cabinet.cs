using UnityEngine;
using OBTAVEL;

/// <summary>
/// Cabinet scene music; it is stopped by name on destroy so it does not carry into the next scene.
/// </summary>
public class Cabinet : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        AudioController.PlayMusic("Kid lounge 1", 0.3f, true);
    }
    private void OnDestroy()
    {
        AudioController.StopSound("Kid lounge 1");
    }
}
