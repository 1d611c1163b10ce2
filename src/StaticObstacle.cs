/*
 * Scrolls a static obstacle left at the Corridor's ScrollingSpeed, but only after AllowMoving. At
 * leftBorder it stops and asks the Corridor to remove it. SetPosition places it at SpawningX on a
 * line's Y; the line number and sorting layer are set by separate calls.
 */
using UnityEngine;

public class StaticObstacle : MonoBehaviour
{
    public int CurrentLine;
    public float[] StartYCoordinates;
    private Rigidbody2D rigidBody;
    private float leftBorder;
    private SpriteRenderer spriteRenderer;
    private Vector2 tempVector;
    private bool canMove;
    private float speed;

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        rigidBody = GetComponent<Rigidbody2D>();
    }

    // Use this for initialization
    void Start()
    {
        leftBorder = Corridor.Instance.LeftBorder;
        // Read once, so later ScrollingSpeed changes do not reach this obstacle.
        speed = Corridor.Instance.ScrollingSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        if (canMove)
        {
            tempVector.Set(transform.position.x - speed * Time.deltaTime, transform.position.y);
            rigidBody.MovePosition(tempVector);
            if (transform.position.x <= leftBorder)
            {
                // Stops first, so removal runs only once, not on every later frame.
                StopMoving();
                Corridor.Instance.RemoveStaticObstacle(transform);
            }
        }
    }

    public void StopMoving()
    {
        canMove = false;
    }

    public void AllowMoving()
    {
        canMove = true;
    }

    public void SetPosition(int number, bool isStatic)
    {
        if (isStatic)
        {
            // Static placement sits one unit left of the normal spawn x.
            transform.localPosition = new Vector2(Corridor.Instance.SpawningX - 1, StartYCoordinates[number]);
        }
        else
        {
            transform.localPosition = new Vector2(Corridor.Instance.SpawningX, StartYCoordinates[number]);
        }
    }

    public void SetCurrentLineNumber(int number)
    {
        CurrentLine = number;
    }

    /// <summary>
    /// Устанавливает "линию", на которой находится объект
    /// </summary>
    public void SetLineLayer(int layerIndex)
    {
        spriteRenderer.sortingLayerName = "Line_" + layerIndex;
    }
}
