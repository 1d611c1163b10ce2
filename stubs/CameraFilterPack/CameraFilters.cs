// Stands in for Camera Filter Pack's TV effects (CameraFilterPack_TV_Chromatical,
// CameraFilterPack_TV_Distorted): image effects on the scanner camera that the game only
// switches on and off; nothing is rendered here.
using UnityEngine;

public class CameraFilterPack_TV_Chromatical : MonoBehaviour
{
}

public class CameraFilterPack_TV_Distorted : MonoBehaviour
{
}
