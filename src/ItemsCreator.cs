/*
 * Keeps a pool of one inactive instance of each prefab in items, parented to this object, and
 * scatters some of them along a road on demand. Start builds the four height lanes and the pool.
 * Create then picks four items at random, placing each at one of seven X offsets from this object
 * and a lane height.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemsCreator : MonoBehaviour
{
    public GameObject[] items;
    public List<GameObject> listItems;
    private List<float> waypointY = new List<float>();
    private float[] waypointX = {-6, -4, -2, 0, 2, 4, 6};
    private int randomIndex;

    private int amoundItemsInRoad = 4;

    public void ListCreate()
    {
        waypointY.Add(-0.5f);
        waypointY.Add(-1.4f);
        waypointY.Add(-2.2f);
        waypointY.Add(-3f);
    }

    void Start()
    {
        ListCreate();

        // Instances are created once here and only toggled active afterwards.
        for (int i = 0; i < items.Length; i++)
        {
            GameObject go = Instantiate(items[i]);
            go.transform.SetParent(gameObject.transform, false);
            go.SetActive(false);
            listItems.Add(go);
        }
    }

    void Update()
    {
    }

    public void Create()
    {
        for (int i = 0; i < amoundItemsInRoad; i++)
        {
            // The index can repeat within one call, so the same pooled item may be moved again and
            // fewer than four distinct items end up shown.
            randomIndex = Random.Range(0, listItems.Count);
            listItems[randomIndex].SetActive(true);
            int randomHeight = Random.Range(0, waypointY.Count);
            listItems[randomIndex].transform.position =
                new Vector3(transform.position.x + waypointX[Random.Range(0, waypointX.Length)], waypointY[randomHeight],
                    0);

            // Removing the chosen lane gives each item in one call a different height. ListCreate
            // is the only place in this class that adds lanes.
            waypointY.RemoveAt(randomHeight);
            // A pooled item's PolygonCollider2D is re-enabled if it was disabled.
            if (listItems[randomIndex].GetComponent<PolygonCollider2D>().isActiveAndEnabled == false)
            {
                listItems[randomIndex].GetComponent<PolygonCollider2D>().enabled = true;
            }
        }
    }


    public void Hide()
    {
        for (int i = 0; i < listItems.Count; i++)
        {
            listItems[i].SetActive(false);
        }
    }
}
