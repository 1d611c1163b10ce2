/*
 * Chooses the main camera's orthographic size from the screen aspect in Awake, before any Start
 * runs. Ratios outside both ranges keep the camera's existing size.
 */
using UnityEngine;

public class CameraAspect : MonoBehaviour
{
    public float sizeFullHD = 4f;
    public float size4_3 = 4.8f;

    void Awake()
    {
        // The aspect is multiplied by 100 and truncated. For example, 16:9 gives 1.777… and
        // becomes 177, which selects sizeFullHD. 4:3 gives 1.333… and becomes 133, which selects
        // size4_3.
        int ratio = (int)(Camera.main.aspect * 100);
        if (ratio == 133 || ratio <= 140 && ratio >= 130) { Camera.main.orthographicSize = size4_3; }
        if (ratio == 177 || ratio < 180 && ratio > 170) { Camera.main.orthographicSize = sizeFullHD; }
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
