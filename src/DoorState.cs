/*
 * A lift door trigger that drives the parent Animator's IsOpened flag: an object named DoorCloser
 * shuts an open door, and a crutch obstacle heading to a line opens it.
 */
using UnityEngine;

public class DoorState : MonoBehaviour
{
    private Animator animator;

    // Use this for initialization
    void Start()
    {
        animator = GetComponentInParent<Animator>();
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.name == "DoorCloser" && animator.GetBool("IsOpened"))
        {
            animator.SetBool("IsOpened", false);
        }

        if(coll.tag == "Obstacle" && coll.GetComponent<Obstacle>().type == ObsType.Crutch)
        {
            if (coll.GetComponent<Obstacle>().isGoingToLine)
            {
                GetComponentInParent<Animator>().SetBool("IsOpened", true);
            }
        }
    }
}
