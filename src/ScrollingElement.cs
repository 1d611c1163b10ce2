/*
 * Scrolls a background segment left through its Rigidbody2D at the speed given to Moving. Every
 * 0.3 s it registers each of its spawning points lying in the on-screen band ahead of the player
 * with the Corridor, and unregisters the rest. Reset returns it to its starting position.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrollingElement : MonoBehaviour
{
    public List<Transform> SpawningPoints;
    private Corridor corridorController;
    private Rigidbody2D cashedRigidbody;
    private Vector2 startPosition;
    private Vector2 tempVector;
    private float spawningBorder;

    public SpriteRenderer SpRenderer { get; private set; }

    void Awake()
    {
        // Half the visible width: orthographicSize times aspect, e.g. 5 × 1920/1080 ≈ 8.89.
        spawningBorder = Camera.main.orthographicSize * Screen.width / Screen.height;
        SpRenderer = GetComponent<SpriteRenderer>();
        cashedRigidbody = GetComponent<Rigidbody2D>();
        startPosition = transform.position;
    }

    // Use this for initialization
    void Start()
    {
        corridorController = Corridor.Instance;
        // Starts at once and repeats every 0.3 s for the object's lifetime.
        InvokeRepeating("CheckingAvailablePoints", 0, 0.3f);
    }

    private void CheckingAvailablePoints()
    {
        foreach (Transform point in SpawningPoints)
        {
            // A point counts while its x lies between 4 and twice the half-width (≈17.8 in that
            // example); the Contains checks keep the Corridor's list free of duplicates.
            if (point.position.x < (2 * spawningBorder) && point.position.x > 4)
            {
                if (!corridorController.GetAvailableSpawningPoints().Contains(point))
                {
                    corridorController.AddSpawningPoint(point);
                }
            }
            else
            {
                if (corridorController.GetAvailableSpawningPoints().Contains(point))
                {
                    corridorController.RemoveSpawningPoint(point);
                }
            }
        }
    }

    public void Reset()
    {
        transform.position = startPosition;
    }

    public void Moving(float speed)
    {
        tempVector.Set(transform.position.x - speed * Time.deltaTime, transform.position.y);
        cashedRigidbody.MovePosition(tempVector);
    }

    public Rigidbody2D GetCashedRigidbody()
    {
        return cashedRigidbody;
    }
}
