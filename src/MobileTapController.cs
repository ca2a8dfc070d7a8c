/*
 * Reports touches as tap, hold and release events through static events, optionally for every
 * finger, and can also emit timed automatic taps. Update polls touches each frame, then runs the
 * auto-tap timer when both the inspector switch autoTapEnabled and the runtime flag set by
 * ActivateAutotap are on. An optional rate limit blocks all touch reporting after a new tap until
 * a countdown of 1/maxTapsPerSecond seconds runs out. The countdown advances only in frames that
 * are blocked.
 */
using UnityEngine;

public class MobileTapController : MonoBehaviour
{

    [SerializeField]
    private bool multiTouchEnabled = false;

    [SerializeField]
    private bool autoTapEnabled = false;
    private bool autoTapActive = false;
    private float autoTapTimer = 0;
    private float autoTapDurationTimer;
    private float autoTapDuration;
    [SerializeField]
    private int defaultAutoTapsPerSecond=10;
    private int autoTapsPerSecond=10;


    [SerializeField]
    private bool maxTapsEnabled = false;
    [SerializeField]
    private int maxTapsPerSecond = 0;
    /// <summary>
    /// canTap starts false with a zero timer, so with throttling on, the first polled frame only
    /// unlocks tapping and reports nothing.
    /// </summary>
    private bool canTap = false;
    private float maxTapTimer = 0;

    private float timeBetweenAutoTaps
    {
        get
        {
            return (1f / autoTapsPerSecond);
        }
    }

    private float timeBetweenTaps
    {
        get
        {
            return (1f / maxTapsPerSecond);
        }
    }

    #region Events

    /// <summary>
    /// The fingerId defaults let single-touch calls omit it; listeners then receive 0.
    /// </summary>
    public delegate void TapController_OnTapConfirmed(Vector2 touchPos, int fingerId = 0);

    public delegate void TapController_OnTapHolded(Vector2 touchPos, int fingerId = 0);

    public delegate void TapCOntroller_OnTapReleased(Vector2 touchPos, int fingerId = 0);

    public delegate void TapController_OnAutoTapConfirmed();

    public static event TapController_OnTapConfirmed OnTapConfirmed;

    public static event TapController_OnTapHolded OnTapHolded;

    public static event TapCOntroller_OnTapReleased OnTapReleased;

    public static event TapController_OnAutoTapConfirmed OnAutoTapConfirmed;

    #endregion

    void Start ()
    {
        
    }

    void Update()
    {
        MobileTap();

        if(autoTapEnabled && autoTapActive)
            AutoTap();
	}

    /// <summary>
    /// Mouse counterpart of MobileTap using the same rate limit; the mouse position is passed
    /// without a fingerId, so listeners get 0.
    /// </summary>
    void SimulateTapInEditor()
    {
        if (canTap || !maxTapsEnabled || maxTapsPerSecond==0)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (OnTapConfirmed != null)
                    OnTapConfirmed(Input.mousePosition);
                canTap = false;
            }
            else if(Input.GetMouseButton(0))
            {
                if (OnTapHolded != null)
                    OnTapHolded(Input.mousePosition);
            }
            else if(Input.GetMouseButtonUp(0))
            {
                if (OnTapReleased != null)
                    OnTapReleased(Input.mousePosition);
            }
        }
        else
        {
            CheckTapCounter();
        }


    }

    void MobileTap()
    {
        // Throttling applies only when it is enabled with a nonzero rate, which also keeps
        // timeBetweenTaps from being evaluated with zero; while tapping is blocked, holds and
        // releases are dropped too.
        if (canTap || !maxTapsEnabled || maxTapsPerSecond==0)
        {
            if (Input.touchCount > 0)
            {
                if (multiTouchEnabled)
                {
                    for (int i = 0; i < Input.touchCount; i++)
                    {
                        Touch touch = Input.GetTouch(i);

                        if (touch.phase == TouchPhase.Began)
                        {
                            if (OnTapConfirmed != null)
                                OnTapConfirmed(touch.position, touch.fingerId);

                            // Only new touches lock tapping; several fingers that begin in the
                            // same frame all get OnTapConfirmed before the lock is checked again
                            // next frame.
                            canTap = false;
                        }

                        else if (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved)
                        {
                            if (OnTapHolded != null)
                                OnTapHolded(touch.position, touch.fingerId);
                        }

                        else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                        {
                            if (OnTapReleased != null)
                                OnTapReleased(touch.position, touch.fingerId);
                        }
                    }
                }
                else
                {
                    Touch touch = Input.GetTouch(0);

                    if (touch.phase == TouchPhase.Began)
                    {
                        if (OnTapConfirmed != null)
                            OnTapConfirmed(touch.position);

                        canTap = false;
                    }

                    else if (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved)
                    {
                        if (OnTapHolded != null)
                            OnTapHolded(touch.position);
                    }

                    else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {
                        if (OnTapReleased != null)
                            OnTapReleased(touch.position);
                    }
                }
            }
        }
        else
        {
            CheckTapCounter();
        }
    }

    void CheckTapCounter()
    {
        // Example with maxTapsPerSecond 4: after a tap, blocked frames count down 0.25 seconds,
        // then tapping unlocks and the timer is refilled for the next lock.
        maxTapTimer -= Time.deltaTime;
        if(maxTapTimer<=0)
        {
            canTap = true;
            maxTapTimer = timeBetweenTaps;
        }
    }

    void AutoTap()
    {
        // The countdown left from earlier runs is not reset on activation, so the first auto tap
        // arrives within one interval at most; at 10 per second, taps then come every 0.1 seconds.
        autoTapTimer -= Time.deltaTime;
        if(autoTapTimer<=0)
        {
            autoTapTimer = timeBetweenAutoTaps;
            if (OnAutoTapConfirmed != null)
                OnAutoTapConfirmed();
        }
        // A duration of zero means auto tap runs until EndAutoTap is called.
        if(autoTapDuration>0)
        {
            autoTapDurationTimer -= Time.deltaTime;
            if(autoTapDurationTimer<=0)
            {
                EndAutoTap();
            }
        }
    }

    public void ActivateAutotap(int autoTapsPerSecond = 0, float duration = 0)
    {
        autoTapActive = true;

        // Passing 0, or no rate at all, falls back to defaultAutoTapsPerSecond.
        if (autoTapsPerSecond == 0)
            this.autoTapsPerSecond = defaultAutoTapsPerSecond;
        else
            this.autoTapsPerSecond = autoTapsPerSecond;

        autoTapDuration = duration;
        autoTapDurationTimer = duration;
    }

    /// <summary>
    /// This overload keeps whatever rate was set last, which is 10 before any other activation, and
    /// is chosen for float arguments such as ActivateAutotap(5f).
    /// </summary>
    public void ActivateAutotap(float duration)
    {
        autoTapActive = true;

        autoTapDuration = duration;
        autoTapDurationTimer = duration;
    }

    /// <summary>
    /// Only clears the flag; the countdown values stay as they are until the next activation
    /// overwrites the duration.
    /// </summary>
    public void EndAutoTap()
    {
        autoTapActive = false;
    }
}
