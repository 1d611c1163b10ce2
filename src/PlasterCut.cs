/*
 * While the mouse drags this object, it point-tests its own position each frame. Over a target
 * tagged Plaster, it shows that target, disables its collider, sets plaster to true and removes an
 * object tagged Cut.
 */
using UnityEngine;
using DG.Tweening;

public class PlasterCut : MonoBehaviour
{
    public Transform point;
    RaycastHit2D hit;
    public bool plaster;
    bool isTake;
    bool _isDrag;

    void OnMouseDrag()
    {
        _isDrag = true;
    }

    void OnMouseUp()
    {
        _isDrag = false;
    }

    void OnEnable()
    {
        // isTake limits the sound to the first enable only.
        if (!isTake)
        {
            OBTAVEL.AudioController.PlaySound("hp-20", OBTAVEL.StreamGroup.FX);
            isTake = true;
        }
    }

    void Update()
    {
        if (_isDrag)
        {
            hit = Physics2D.Raycast(transform.position, Vector2.zero, 100);
            
            if (hit.collider != null)
            {
                if (hit.transform.tag == "Plaster")
                {
                    hit.transform.GetComponent<SpriteRenderer>().enabled = true;
                    hit.collider.enabled = false;
                    plaster = true;
                    Destroy(GameObject.FindGameObjectWithTag("Cut"));
                    hit.transform.DOScale(1, 2);
                }
            }
        }
    }
}
