/*
 * Pools a fixed set of star objects. Start makes inactive copies under this object, Create
 * activates each one at a random grid cell, and Hide deactivates them all.
 */
using System.Collections.Generic;
using UnityEngine;

public class StarCreater : MonoBehaviour
{
    public GameObject star;

    /// <summary>
    /// Start appends to this list, so any items already in it are also moved and toggled by Create
    /// and Hide.
    /// </summary>
    public List<GameObject> listStar;
    float[] waypointY =
        {
            -1f, -1.8f, -2.7f, -3.5f
        };
    float[] waypointX =
        {
            -6f, -4f, -2f, 0f, 2f, 4f, 6f
        };
    int amoundItemsInRoad = 10;

    void Start()
	{
        for (int i = 0; i < amoundItemsInRoad; i++)
        {
            GameObject item = Instantiate(star);
            item.transform.SetParent(gameObject.transform, false);
            item.SetActive(false);
            listStar.Add(item);
        }
    }

    public void Create()
    {
        for (int i = 0; i < listStar.Count; i++)
        {
            listStar[i].SetActive(true);
            // Turns the collider back on so a star whose collider was switched off can be hit
            // again.
            if (!listStar[i].GetComponent<CircleCollider2D>().isActiveAndEnabled)
            {
                listStar[i].GetComponent<CircleCollider2D>().enabled = true;
            }
            // X is offset from this object's x, but Y is an absolute world value. Indexes 5 and 2
            // give (x+4, -2.7). Two stars can land on the same cell.
            listStar[i].transform.position = new Vector3(transform.position.x + waypointX[Random.Range(0, waypointX.Length)], waypointY[Random.Range(0, waypointY.Length)],0);
        }
    }

    public void Hide()
    {
        for (int i = 0; i < listStar.Count; i++)
        {
            listStar[i].SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
	{
    }
}
