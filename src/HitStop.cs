/*
 * When its animator state exits, asks Corridor.Instance to resume the run and move Peppa to
 * another lane.
 */
using UnityEngine;

public class HitStop : StateMachineBehaviour
{
	override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		Corridor.Instance.PeppaRepair();
	}
}
