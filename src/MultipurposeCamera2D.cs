using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 	This script controls the camera on an 2D environment, target tracking, screen shakes and mouse/joystick aiming.
/// </summary>

[RequireComponent(typeof(Camera))]
public class MultipurposeCamera2D : MonoBehaviour
{
    [Space(14)]
    public Transform Target;

    [HideInInspector]
    public bool XConstraint;

    [HideInInspector]
    public bool YConstraint;


    // Shake component
    private ScreenShaker2D shaker;
    /// <summary>
    /// Returns the ScreenShaker2D component of the camera.
    /// </summary>
    public ScreenShaker2D Shaker { get { return shaker; } }

    // Main camera
    [HideInInspector]
    public Camera CameraComponent;

    // Camera velocty in all directions
    private Vector3 currentVelocity = new Vector3(0, 0, 0);
    /// <summary>
    /// Returns the current velocity of the camera.
    /// </summary>
    public float CurrentVelocity { get { return currentVelocity.magnitude; } }
    /// <summary>
    /// Returns the direction of the camera movement.
    /// </summary>
    public Vector2 CurrentDirection { get { return currentVelocity.normalized; } }

    // Camera's rig (Usefull for Parallax FX, shake, etc)
    private Transform rig;

    [Space(14)]
    public FollowMode Mode = FollowMode.Smooth;

    public Vector2 Offset = new Vector2(0, 2.5f);

    public Vector2 Offset43 = new Vector2(0, 2.5f);

    [HideInInspector]
    public float SmoothingAmount = 10;

    /// <summary>
    /// Initialize must run before the shaker's Initialization, since the shaker records the
    /// camera's local position after SetRig has parented it.
    /// </summary>
    void Start()
    {
        // Initialize!
        Initialize();

        // Setting target FPS to 60.
        Application.targetFrameRate = 60;

        // After initialize main stuff, start camera thinks.
        if (shaker != null)
            shaker.Initialization();
    }

    /// <summary>
    /// This function initialize all the data and check if everything is cool. If there is something disabled, the all components will be disabled.
    /// </summary>
    void Initialize()
    {
        CameraComponent = GetComponent<Camera>();

        shaker = GetComponent<ScreenShaker2D>();

        #region Error Checking
        // The main camera component.
        if (CameraComponent == null)
        {
            // Each failed check disables the shaker too, because ShakeUpdate is only driven from
            // this component's LateUpdate.
            Debug.LogError(gameObject.name + " has not a Camera component. Disabling MultipurposeCamera2D and related components.");

            if (shaker != null)
                shaker.enabled = false;

            enabled = false;

            return;
        }
        // The main camera component is active?.
        else if (!CameraComponent.enabled)
        {
            Debug.LogError(gameObject.name + "'s Camera component is disabled. Disabling MultipurposeCamera2D and related components.");

            if (shaker != null)
                shaker.enabled = false;

            enabled = false;

            return;
        }

        // The target is set or not.
        if (Target == null)
        {
            Debug.LogError(gameObject.name + ": MultipurposeCamera2D's Target variable is null. Disabling MultipurposeCamera2D and related components.");

            if (shaker != null)
                shaker.enabled = false;

            enabled = false;

            return;
        }

        // The camera is set to perspective? If so, warn.
        if (!CameraComponent.orthographic)
            Debug.LogWarning(gameObject.name + " has a MultipurposeCamera2D component assigned, but it's Camera component is set to Perspective Projection.");

        // Is Smooth Mode on but the Smoothing Amount value is 0?
        if (Mode == FollowMode.Smooth)
        {
            // A smoothing of 0 gives SmoothDamp a zero smooth time, so the camera snaps to the
            // target like Linear mode.
            if (SmoothingAmount == 0)
                Debug.LogWarning(gameObject.name + "'s MultipurposeCamera2D component is set to Smooth, but the Smoothing Amount value is 0. Consider to set it to Linear instead.");

            else if (SmoothingAmount < 0)
            {
                // Noob alarm! Negative value for smoothing? No way!
                SmoothingAmount = 0;

                Debug.LogWarning(gameObject.name + "'s MultipurposeCamera2D component is set to Smooth, but the Smoothing Amount value was negative. It's been set to 0 for security reasons. Consider to set the Mode to Linear instead of Smooth.");

            }
        }
        #endregion

        // Some constraints are locked and a different mode is on? Display a warning but will let continue to the code.
        if (Mode != FollowMode.Static && (XConstraint == true && YConstraint == true))
            Debug.LogWarning(gameObject.name + "'s MultipurposeCamera2D component has both X and Y constraints active. Consider to set it to Static instead.");

        // Lastly. Let's Set the rig (pivot camera) for move, shake, etc.
        SetRig();
    }

    /// <summary>
    ///  Instantiate a empty object and adopt the camera asset.
    /// </summary>
    void SetRig()
    {
        // The 1.4 aspect threshold picks Offset43 for narrower screens such as 4:3 (1.33) and
        // Offset for wider ones such as 16:9 (1.78); only this initial placement uses Offset43,
        // following always uses Offset.
        if (CameraComponent.aspect < 1.4f)
        {
            transform.position = new Vector3(Target.position.x + Offset43.x, Target.position.y + Offset43.y, transform.position.z);
        }
        else
        {
            transform.position = new Vector3(Target.position.x + Offset.x, Target.position.y + Offset.y, transform.position.z);
        }

        // The camera is reparented under a new rig object so following moves the rig while shaking
        // moves the camera's local position; the two never fight over the same transform.
        GameObject i = new GameObject("Camera Rig: " + name);

        i.transform.position = transform.position;

        rig = i.transform;

        transform.SetParent(rig);

        // In TargetChild mode the target rides along with the rig, so LateUpdate skips
        // FollowTarget for this mode.
        if (Mode == FollowMode.TargetChild) Target.SetParent(rig);
    }
    // Now update.
    void LateUpdate()
    {
        // If the Mode is not TargetChild, the starts the CameraController
        if (Mode != FollowMode.Static && Mode != FollowMode.TargetChild)
            FollowTarget();

        // Z is captured before the shake so the random sphere offset cannot push the camera along
        // its view axis.
        float zCoord = transform.position.z;

        if (shaker != null)
            shaker.ShakeUpdate();

        // Lock Z to the camera.
        transform.position = new Vector3(transform.position.x, transform.position.y, zCoord);
    }

    /// <summary>
    /// Updates camera inside udate.
    /// </summary>
    void FollowTarget()
    {
        // If there's a target, follow.
        if (Target != null)
        {
            // Linear mode doesn't calculate the smooth damp.
            if (Mode == FollowMode.Linear)
            {
                // Every axis is locked.
                if (XConstraint == true && YConstraint == true)
                    return;

                // If the X is lock, lest change only the y position.
                else if (XConstraint == true && YConstraint == false)
                    rig.position = new Vector3(rig.position.x, Target.position.y + Offset.y, rig.position.z);

                // If the Y is lock, lest change only the x position.
                else if (XConstraint == false && YConstraint == true)
                    rig.position = new Vector3(Target.position.x + Offset.x, rig.position.y, rig.position.z);

                // Noting locked, update all positions.
                else
                    rig.position = new Vector3(Target.position.x + Offset.x, Target.position.y + Offset.y, rig.position.z);
            }
            else
            {
                // Every axis is locked.
                if (XConstraint == true && YConstraint == true)
                    return;

                // If the X is lock, lest change only the y position.
                else if (XConstraint == true && YConstraint == false)
                {
                    // Z is kept from the rig so the target's depth never moves the camera.
                    Vector3 destination = new Vector3(rig.position.x, Target.position.y + Offset.y, rig.position.z);
                    // The smooth time scales with deltaTime, so at 60 FPS a SmoothingAmount of 10
                    // gives about 0.17 seconds; lower frame rates give longer lag.
                    rig.position = Vector3.SmoothDamp(rig.position, destination, ref currentVelocity, SmoothingAmount * Time.deltaTime);
                }
                // If the Y is lock, lest change only the x position.
                else if (XConstraint == false && YConstraint == true)
                {
                    Vector3 destination = new Vector3(Target.position.x + Offset.x, rig.position.y, rig.position.z);
                    rig.position = Vector3.SmoothDamp(rig.position, destination, ref currentVelocity, SmoothingAmount * Time.deltaTime);
                }
                // Noting locked, update all positions.
                else
                {
                    Vector3 destination = new Vector3(Target.position.x + Offset.x, Target.position.y + Offset.y, rig.position.z);
                    rig.position = Vector3.SmoothDamp(rig.position, destination, ref currentVelocity, SmoothingAmount * Time.deltaTime);
                }
            }
        }
        // No target, throw a error and disable this.
        else
        {
            Debug.LogError(gameObject.name + ": the target to follow is not set.");
            // Disabling stops further per-frame errors once the target is destroyed.
            enabled = false;
        }
    }
}
