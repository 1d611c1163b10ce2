/*
 * A trigger on an obstacle's main body. It starts a hearing when Peppa touches it on the same
 * lane, unless the obstacle was already reviewed, a hearing is running or Peppa heads to the lift.
 * When a static obstacle on the same lane touches it, it moves the obstacle to another line.
 */
using OBTAVEL;
using UnityEngine;

public class MainBodyDetector : MonoBehaviour
{
    private Obstacle mainBehaviour;
    void Awake()
    {
        mainBehaviour = GetComponentInParent<Obstacle>();
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag == "Player" && mainBehaviour.CurrentLine == PeppasControllerCorridor.Instance.CurrentLine && !PeppasControllerCorridor.Instance.IsHearing && !mainBehaviour.isRewiewed && !PeppasControllerCorridor.Instance.IsGoingToLift)
        {
            // The sound plays before the lane-3 crutch check, so it is heard even when that case
            // returns.
            AudioController.PlaySound("vdoh_vidoh", OBTAVEL.StreamGroup.FX);

            if (mainBehaviour.CurrentLine == 3 && mainBehaviour.type == ObsType.Crutch)
                return;

            // A crutch still walking to its line is stopped before the hearing starts.
            if (mainBehaviour.isGoingToLine)
            {
                mainBehaviour.StopCrutching();
            }

            Corridor.Instance.StartHearing(mainBehaviour);
            PeppasControllerCorridor.Instance.StartHearing();

            mainBehaviour.isUnderRewiew = true;
            // isRewiewed makes later contacts with Peppa skip this obstacle.
            mainBehaviour.isRewiewed = true;
        }
        if (coll.tag == "StaticObstacle" && mainBehaviour.CurrentLine == coll.GetComponent<StaticObstacle>().CurrentLine)
        {
            if(mainBehaviour.isGoingToLine && mainBehaviour.CurrentLine != 3 && mainBehaviour.CurrentLine != 4)
            {
                mainBehaviour.StopCrutching();
                mainBehaviour.ResetPosition();
            }

            mainBehaviour.ChangeLine();
        }
    }
}
