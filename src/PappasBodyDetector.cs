/*
 * Reacts when the player body touches any Door, or a StaticObstacle in the controller's line while
 * it is not hearing, not heading to the lift and the run isn't lost. It then plays the kick sound,
 * calls Hit and stops corridor spawning and scrolling.
 */
using UnityEngine;
using OBTAVEL;

public class PappasBodyDetector : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag == "Door" || (coll.tag == "StaticObstacle" && !PeppasControllerCorridor.Instance.IsHearing 
            && coll.GetComponent<StaticObstacle>().CurrentLine == PeppasControllerCorridor.Instance.CurrentLine 
            && !Corridor.Instance.isLoose && !PeppasControllerCorridor.Instance.IsGoingToLift))
        {
            AudioController.Release(StreamGroup.FX);
            // Setting isMove lets the next Walk call start the footsteps sound again.
            PeppasControllerCorridor.isMove = true;
            AudioController.PlaySound("kick", StreamGroup.FX);
            PeppasControllerCorridor.Instance.Hit();
            Corridor.Instance.StopSpawnAndScrolling();
        }
    }
}
