/*
 * Turns the first touch on screen into swipe events, raised as static events so listeners need no
 * reference to the component. Began records a start point. Moved reports progress and, unless
 * releaseToConfirm is set, fires a swipe each time the finger covers the threshold distance from
 * the start, then moves the start point there. Ended or Canceled reports the lift and either
 * confirms or fails the swipe. Positions are projected onto the chosen axis before any distance or
 * direction check.
 */
using UnityEngine;

public class MobileSwipeController : MonoBehaviour
{

    [Tooltip("How will be the minimum swipe distance calculated?")]
    [SerializeField]
    private SwipeDistanceType distanceType = SwipeDistanceType.ScreenPercentage;

    [Tooltip("Choose the axis available for the swipe")]
    [SerializeField]
    private SwipeAxisType swipeAxis = SwipeAxisType.BothAxis;

    [Tooltip("Does the finger need to be pulled up to consider it valid?")]
    [SerializeField]
    private bool releaseToConfirm = false;

    [Tooltip("The screen width percentage to cover with the swipe to consider it valid.")]
    [SerializeField]
    private float screenWidthPercent = 20;

    [Tooltip("The distance in pixels to cover with the swipe to consider it valid.")]
    [SerializeField]
    private int pixelDistance = 100;

    private Vector2 initialPos;
    private Vector2 lastPos;
    private Vector2 currentPos;

    public enum SwipeAxisType
    {
        Horizontal,
        Vertical,
        BothAxis
    }

    public enum SwipeDistanceType
    {
        ScreenPercentage,
        FixedDistance
    }

    #region Events

    public delegate void SwipeController_OnTouchConfirmed(Vector2 touchPos);
    public static event SwipeController_OnTouchConfirmed OnTouchConfirmed;

    public delegate void SwipeController_OnSwipeMoving(Vector2 currentPosition, Vector2 lastPosition);
    public static event SwipeController_OnSwipeMoving OnSwipeMoving;

    public delegate void SwipeController_OnTouchEnded(Vector2 touchPos);
    public static event SwipeController_OnTouchEnded OnTouchEnded;

    public delegate void SwipeController_OnSwipeConfirmed(SwipeDirection direction);
    public static event SwipeController_OnSwipeConfirmed OnSwipeConfirmed;

    public delegate void SwipeController_OnSwipeFailed();
    public static event SwipeController_OnSwipeFailed OnSwipeFailed;
    #endregion

    void Start ()
    {
        // Negative inspector values are flipped and the percentage is capped at 100; for example,
        // -150 percent becomes 100.
        pixelDistance = Mathf.Abs(pixelDistance);
        screenWidthPercent = Mathf.Min(100, Mathf.Abs(screenWidthPercent));
    }

    void Update()
    {
        MobileSwipe();
    }

    void MobileSwipe()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Began)
            {
                initialPos = touch.position;
                // Zeroing the unused coordinate makes distance and direction depend on one axis
                // only; on Horizontal, a drag of (300,40) counts as 300 pixels.
                if (swipeAxis == SwipeAxisType.Horizontal)
                    initialPos.y = 0;
                else if (swipeAxis == SwipeAxisType.Vertical)
                    initialPos.x = 0;
                lastPos = initialPos;

                // The reported start position is already projected onto the axis.
                if (OnTouchConfirmed != null)
                    OnTouchConfirmed(initialPos);
            }
            else if (touch.phase == TouchPhase.Moved)
            {
                currentPos = touch.position;
                if (swipeAxis == SwipeAxisType.Horizontal)
                    currentPos.y = 0;
                else if (swipeAxis == SwipeAxisType.Vertical)
                    currentPos.x = 0;

                if (OnSwipeMoving != null)
                    OnSwipeMoving(currentPos, lastPos);

                if (!releaseToConfirm)
                {
                    if (validDistance)
                    {
                        SendSwipeInfo();
                        // Resetting the start point lets one long drag fire several swipes, one
                        // for each threshold distance covered.
                        initialPos = currentPos;
                    }
                }
                // After each Moved event lastPos holds this position, so the next OnSwipeMoving
                // receives the step between events.
                lastPos = currentPos;
            }
            else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                currentPos = touch.position;
                if (swipeAxis == SwipeAxisType.Horizontal)
                    currentPos.y = 0;
                else if (swipeAxis == SwipeAxisType.Vertical)
                    currentPos.x = 0;

                if (OnTouchEnded != null)
                    OnTouchEnded(currentPos);

                // In release mode the final move is reported before the distance check, so
                // listeners see the last step.
                if (releaseToConfirm)
                {
                    if (OnSwipeMoving != null)
                        OnSwipeMoving(currentPos, lastPos);

                    if (validDistance)
                        SendSwipeInfo();
                    else
                    {
                        if (OnSwipeFailed != null)
                            OnSwipeFailed();
                    }

                    lastPos = currentPos;
                }
                else
                {
                    // Without releaseToConfirm, lifting short of the threshold from the latest
                    // start point raises OnSwipeFailed, even if an earlier part of the same drag
                    // already confirmed a swipe.
                    if (!validDistance)
                    {
                        if (OnSwipeFailed != null)
                            OnSwipeFailed();
                    }
                }
            }
        }
    }

    void SendSwipeInfo()
    {
        if (OnSwipeConfirmed != null)
            OnSwipeConfirmed(CheckSwipeDirection());
    }

    SwipeDirection CheckSwipeDirection()
    {
        SwipeDirection swipeDirection = SwipeDirection.Null;

        if (swipeAxis == SwipeAxisType.BothAxis)
        {
            // Ties go to the horizontal axis and then to Right or Up; a move of (30,-30) gives
            // Right.
            if (Mathf.Abs(currentPos.x - initialPos.x) >= Mathf.Abs(currentPos.y - initialPos.y))
            {
                if (currentPos.x >= initialPos.x)
                    swipeDirection = SwipeDirection.Right;
                else
                    swipeDirection = SwipeDirection.Left;
            }
            else
            {
                if (currentPos.y >= initialPos.y)
                    swipeDirection = SwipeDirection.Up;
                else
                    swipeDirection = SwipeDirection.Down;
            }
        }
        else if (swipeAxis == SwipeAxisType.Horizontal)
        {
            if (currentPos.x >= initialPos.x)
                swipeDirection = SwipeDirection.Right;
            else
                swipeDirection = SwipeDirection.Left;
        }
        else
        {
            // Only the Vertical setting reaches here; x was zeroed, so y alone decides the
            // direction.
            if (currentPos.y >= initialPos.y)
                swipeDirection = SwipeDirection.Up;
            else
                swipeDirection = SwipeDirection.Down;
        }

        return swipeDirection;
    }

    bool validDistance
    {
        get
        {
            if (distanceType == SwipeDistanceType.ScreenPercentage)
            {
                // Example: on a 1080-pixel-wide screen at 20 percent, the drag must cover at least
                // 216 pixels, measured as the straight-line distance between the projected points.
                return (Vector2.Distance(currentPos, initialPos) >= Screen.width * (screenWidthPercent / 100));
            }
            else
            {
                return (Vector2.Distance(currentPos, initialPos) >= pixelDistance);
            }
        }
    }
}
