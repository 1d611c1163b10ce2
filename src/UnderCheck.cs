using UnityEngine;

public class UnderCheck : MonoBehaviour
{
    private Obstacle parentBehaviour;

    void Awake()
    {
        // The sensor ignores its parent's box collider so it never reacts to its own obstacle;
        // both objects need a BoxCollider2D.
        Physics2D.IgnoreCollision(GetComponent<BoxCollider2D>(), transform.parent.GetComponent<BoxCollider2D>());
        parentBehaviour = transform.GetComponentInParent<Obstacle>();
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.name == "line_2" && coll.transform.position.y < transform.position.y)
        {
            parentBehaviour.SetLineLayer(2);
            parentBehaviour.SetCurrentLineNumber(2);
        }
        else
        {
            if (coll.name == "line_2" && coll.transform.position.y > transform.position.y)
            {
                parentBehaviour.SetLineLayer(3);
                parentBehaviour.SetCurrentLineNumber(3);
            }
            else
            {
                if (coll.name == "line_1" && coll.transform.position.y < transform.position.y)
                {
                    parentBehaviour.SetLineLayer(1);
                    parentBehaviour.SetCurrentLineNumber(1);
                }
                else
                {
                    if (coll.name == "line_1" && coll.transform.position.y > transform.position.y)
                    {
                        parentBehaviour.SetLineLayer(2);
                        parentBehaviour.SetCurrentLineNumber(2);
                    }
                }
            }
        }
    }
}
