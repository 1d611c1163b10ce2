/*
 * Keeps a small pool of timer pickups as children of this object. Start instantiates
 * amoundItemsInRoad copies, inactive. Create turns every pooled copy on at a random lane and
 * column. Hide turns them all off, and Update wobbles the active ones. Create should run after
 * Start, because until then the list holds only what the inspector assigned.
 */
using System.Collections.Generic;
using UnityEngine;

public class BonusTime : MonoBehaviour
{
    public GameObject timer;
    public List<GameObject> listTimer;

    /// <summary>
    /// Y values are absolute world heights, while X values are offsets added to this object's x.
    /// For example, at x = 20, picking 2.0 and -1.3 places the pickup at (22, -1.3, 0).
    /// </summary>
    float[] waypointY = new float[] { -0.5f, -1.3f, -2.1f, -3f };
    float[] waypointX = new float[] { -6.0f, -4.0f, -2.0f, 0.0f, 2.0f, 4.0f, 6.0f };

    int amoundItemsInRoad = 1;

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < amoundItemsInRoad; i++)
        {
            GameObject gameObjectBonus = GameObject.Instantiate(timer);
            // Passing false keeps the prefab's local position, rotation and scale under the new
            // parent instead of preserving its world placement.
            gameObjectBonus.transform.SetParent(gameObject.transform, false);
            gameObjectBonus.SetActive(false);
            listTimer.Add(gameObjectBonus);
        }
    }

    public void Create()
    {
        for (int i = 0; i < listTimer.Count; i++)
        {
            listTimer[i].SetActive(true);
            // The collider may have been switched off while the pickup was used before.
            // Re-enabling it makes each newly placed pickup collidable again.
            if (listTimer[i].GetComponent<CircleCollider2D>().isActiveAndEnabled == false)
            {
                listTimer[i].GetComponent<CircleCollider2D>().enabled = true;
            }

            listTimer[i].transform.position = new Vector3(transform.position.x + waypointX[Random.Range(0, waypointX.Length)],
                waypointY[Random.Range(0, waypointY.Length)], 0f);
        }
    }

    public void Hide()
    {
        for (int i = 0; i < listTimer.Count; i++)
        {
            listTimer[i].SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < listTimer.Count; i++)
        {
            if (listTimer[i].activeSelf)
            {
                // PingPong(Time.time * 200, 30) swings the angle between 0 and 30 degrees, and
                // each 0-to-30 leg takes 30 / 200 = 0.15 s.
                listTimer[i].transform.rotation = Quaternion.Euler(0, 0, Mathf.PingPong(Time.time * 200, 30));
            }
        }
    }
}
