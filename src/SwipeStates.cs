/// <summary>
/// None is value 0, so any unset field reads as None.
/// </summary>
public enum SwipeStates
{
    None,
    Up,
    Down
}
