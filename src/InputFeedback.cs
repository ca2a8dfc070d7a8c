/*
 * Shows a ripple sprite where the player taps or clicks. On a new touch or left click, it moves to
 * that spot under the parent camera. Over ExpandTime it then grows from zero toward MaxScale along
 * one curve, while fading from MaxAlpha along another. EndFeedback leaves the sprite at full size
 * but fully transparent.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InputFeedback : MonoBehaviour
{
    [Header("Scalation")]
    public float MaxScale;
    public AnimationCurve ScaleBehaviour;
    public float ExpandTime;
    [Header("Alpha Fade")]
    public float MaxAlpha;
    public AnimationCurve AlphaBehaviour;

    float touchBeganTime;
    SpriteRenderer rend;
    bool feedback;
    private Camera cam;

    private void Awake()
    {
        rend = GetComponent<SpriteRenderer>();
        cam = GetComponentInParent<Camera>();
    }

    private void Update() {
        // The ripple only runs on the main menu or in the game scene while not playing; elsewhere
        // a running ripple is ended at once.
        if((SceneManager.GetActiveScene().name == "game_scene" && GameManager.currentState != CurrentGameStatus.Playing) || SceneManager.GetActiveScene().name == "main_menu") {
            GetTap();

            if(feedback)
                UpdateExpanding();
        }
        else if(feedback)
            EndFeedback();
    }

    private void GetTap() {
        if (Application.isMobilePlatform) {
            // Only the first touch counts, and only on the frame it begins.
            if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began) {
                Move(Input.touches[0].position);
                StartExpanding();
            }
        }
        else {
            if (Input.GetMouseButtonDown(0)) {
                Move(Input.mousePosition);
                StartExpanding();
            }
        }
    }

    private void Move(Vector2 screenPos) {

        // Screen points carry no depth, so z is set just past the near clip plane to place the
        // sprite right in front of the camera.
        var worldTarget = cam.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, cam.nearClipPlane + 0.1f));
        transform.position = worldTarget;
    }

    private void StartExpanding() {
        touchBeganTime = Time.timeSinceLevelLoad;
        feedback = true;
        UpdateExpanding();
    }

    private void UpdateExpanding() {
        // Example: with ExpandTime 0.5, a frame 0.25 s after the tap gives 0.5, which both curves
        // then map.
        float expandPercent = (Time.timeSinceLevelLoad - touchBeganTime) / ExpandTime;

        float addPercent = ScaleBehaviour.Evaluate(expandPercent);
        float newScalation = Mathf.Lerp(0, MaxScale, addPercent);

        transform.localScale = new Vector3(newScalation, newScalation, 1);

        addPercent = AlphaBehaviour.Evaluate(expandPercent);
        float newAlpha = Mathf.Lerp(MaxAlpha, 0, addPercent);

        rend.color = new Color(rend.color.r, rend.color.g, rend.color.b, newAlpha);

        // The last few percent of the curves are skipped; EndFeedback snaps straight to the final
        // state.
        if(expandPercent >= 0.95f)
            EndFeedback();
    }

    private void EndFeedback() {
        transform.localScale = new Vector3(MaxScale, MaxScale, 1);
        rend.color = new Color(rend.color.r, rend.color.g, rend.color.b, 0);

        feedback = false;
    }
}
