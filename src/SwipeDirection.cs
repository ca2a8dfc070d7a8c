/// <summary>
/// Direction of a confirmed swipe, as MobileSwipeController reports it.
/// </summary>
public enum SwipeDirection
{
    Null,
    Left,
    Right,
    Up,
    Down
}
