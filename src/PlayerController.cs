/*
 * Moves the player each frame while the game state is Playing. The player advances horizontally
 * and climbs or falls by direction, which tap events set to 1 and release events set to -1. The
 * skin sprite's tilt eases toward plus or minus 45 degrees to match. A collision reports a crash.
 * Triggers handle high-score marks, the final module, difficulty and speed refreshes, connector
 * phase changes, and disabling blocks after the player leaves them.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    Transform skinTransform = null;
    Rigidbody2D playerRB = null;

    [Header("Player Base Data")]
    [SerializeField] private float velocityBaseMultiplier;
    [SerializeField] private float playerPivotSpeed;

    private float currentPlayerRot;
    /// <summary>
    /// Speed factor used until the countdown finishes or a trigger reloads it from
    /// LevelManager.VelocityMultiplier.
    /// </summary>
    private float currentVelocity = 2f;
    /// <summary>
    /// 1 moves up and -1 moves down; it also picks the sprite's target tilt.
    /// </summary>
    int direction = -1;

    #region ENABLE / DISABLE
    private void OnEnable()
    {
        // Each subscription is removed in OnDisable, so a disabled player gets no tap or countdown
        // events.
        MobileTapController.OnTapConfirmed += UPDirection;
        MobileTapController.OnTapReleased += DownDirection;
        BeatController.OnCountdownFinisher += UpdatePlayerVelocity;
    }

    private void OnDisable()
    {
        MobileTapController.OnTapConfirmed -= UPDirection;
        MobileTapController.OnTapReleased -= DownDirection;
        BeatController.OnCountdownFinisher -= UpdatePlayerVelocity;
    }
    #endregion

    // Start is called before the first frame update
    void Start()
    {
        AssignPlayerReferences();

        // A finger already on screen at start makes the player begin moving upward.
        direction = Input.touchCount > 0 ? 1 : -1;
    }

    void AssignPlayerReferences()
    {
        //PLAYER REFERENCES
        skinTransform = transform.Find("skin_sprite");
        if (skinTransform == null)
        {
            Debug.LogError("ERROR: Skin transform not found as child of playerGO.");
        }

        playerRB = GetComponent<Rigidbody2D>();
        if (playerRB == null)
        {
            Debug.LogError("ERROR: Player object does not contain a Rigidbody2D component.");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(GameManager.currentState == CurrentGameStatus.Playing)
        {
            ControlPlayerPosition();
            ControlPlayerRotation();
        }
    }

    void ControlPlayerPosition()
    {
        Vector3 posToMoveRoot = Vector3.zero;
        Vector3 posToMovePlayer = Vector3.zero;
        // With a parent, the parent carries the horizontal motion and the player only moves
        // vertically. For example, multiplier 1, velocity 2 and direction -1 move the parent +2
        // units/s on x and the player -2 units/s on y. Without a parent, the player takes both
        // axes itself.
        if (gameObject.transform.parent != null)
        {
            posToMoveRoot = new Vector3(velocityBaseMultiplier * currentVelocity, 0f, 0f);

            posToMovePlayer = new Vector3(0f, velocityBaseMultiplier * currentVelocity * direction, 0f);

            gameObject.transform.parent.Translate(posToMoveRoot * Time.deltaTime);
        } else
        {
            posToMovePlayer = new Vector3(velocityBaseMultiplier * currentVelocity, velocityBaseMultiplier * currentVelocity * direction, 0f);
        }

        gameObject.transform.Translate(posToMovePlayer * Time.deltaTime);

    }

    void ControlPlayerRotation()
    {
        Vector3 currentRot = skinTransform.eulerAngles;
        // The smooth time is 1/playerPivotSpeed, so a speed of 4 gives about 0.25 s to approach
        // the target angle. currentPlayerRot carries the damping velocity between frames.
        currentRot.z = Mathf.SmoothDampAngle(currentRot.z, 45f * direction, ref currentPlayerRot, 1f/playerPivotSpeed);
        skinTransform.eulerAngles = currentRot;
    }

    void UPDirection(Vector2 touchPos, int fingerID = 0)
    {
        direction = 1;
        // Every direction change adds a trail point.
        EffectsManager.Instance.AddTrailPoint();
    }

    void DownDirection(Vector2 touchPos, int fingerID = 0)
    {
        direction = -1;
        EffectsManager.Instance.AddTrailPoint();
    }

    void UpdatePlayerVelocity()
    {
        currentVelocity = LevelManager.Instance.VelocityMultiplier;
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        // On a crash, the trail is cleared and the intents count updated before the collided
        // object's name is reported.
        EffectsManager.Instance.ClearTrailPoints();
        LevelManager.Instance.UpdateIntentsNumber();

        GameManager.Instance.PlayerCrashed(col.gameObject.name);
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // High-score marks and the final module are handled here; every other trigger goes to the
        // else branch.
        if (col.gameObject.tag.Equals("HighScoreMark") || col.gameObject.tag.Equals("FinalModule"))
        {
            switch (col.gameObject.tag)
            {
                case "HighScoreMark":
                    EffectsManager.Instance.HighScoreEffects(gameObject);
                    AudioManager.HighScoreMarkFX();
                    ScoreController.Instance.DestroyHighScoreMark();
                    break;
                case "FinalModule":
                    // Reaching the final module also counts an attempt before the win is reported.
                    LevelManager.Instance.UpdateIntentsNumber();
                    GameManager.Instance.PlayerWon(gameObject);
                    break;
            }
        }
        else
        {
            // Any other trigger raises difficulty, but speed is only reloaded while the state is
            // Playing.
            LevelManager.Instance.UpdateDifficulty();

            if(GameManager.currentState == CurrentGameStatus.Playing)
            {
                UpdatePlayerVelocity();
            }

            if (col.gameObject.tag.Equals("ConnectorModule"))
            {
                // A connector starts a phase change at the player's current position.
                GameManager.Instance.StartPhaseChange(transform.position);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (!col.gameObject.tag.Equals("HighScoreMark"))
        {
            // Unity can only start a coroutine on an active object, hence the check before
            // disabling the exited block.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(LevelManager.Instance.DisableBlock(col.gameObject));

            }
            if (col.gameObject.tag.Equals("ConnectorModule"))
            {
                // Leaving a connector ends the phase change that entering it started.
                GameManager.Instance.EndPhaseChange(this.gameObject);
            }
        }
    }


}
