using UnityEngine;

/// <summary>
/// Tyre pump of the road game: active while the tyre is flat, and every tap on it while active
/// counts; CarController repairs the tyre after four.
/// </summary>
public class Pump : MonoBehaviour
{
    public static int countTaps;

    public static bool isActive => RoadCreator.isPump;

    // Counted on release, so the tap that repairs the tyre does not also steer the car.
    private void OnMouseUp()
    {
        if (isActive)
        {
            countTaps++;
        }
    }
}
