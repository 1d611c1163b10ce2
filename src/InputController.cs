using UnityEngine;

/// <summary>
/// Turns a vertical pointer swipe into IsSwipe and SwipeState for the one frame in which it ends.
/// </summary>
public class InputController : MonoBehaviour
{
    public static InputController Instance;
    public static SwipeStates SwipeState;

    public bool IsSwipe { get; private set; }

    /// <summary>
    /// Shortest vertical move, in screen pixels, that counts as a swipe.
    /// </summary>
    [SerializeField] private float _minSwipeDistance = 50f;
    private Vector2 _pressPosition;

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        IsSwipe = false;
        SwipeState = SwipeStates.None;
        if (Input.GetMouseButtonDown(0))
        {
            _pressPosition = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0))
        {
            Vector2 swipe = (Vector2) Input.mousePosition - _pressPosition;
            // Mostly-horizontal moves and short taps are not swipes.
            if (Mathf.Abs(swipe.y) > Mathf.Abs(swipe.x) && Mathf.Abs(swipe.y) >= _minSwipeDistance)
            {
                IsSwipe = true;
                SwipeState = swipe.y > 0 ? SwipeStates.Up : SwipeStates.Down;
            }
        }
    }
}
