/*
 * Shakes the camera by moving its local position, inside the rig that MultipurposeCamera2D
 * creates, toward a chain of random points. A StartScreenShake call sets force, duration and an
 * optional force curve and priority. It then picks the first point and starts a timer coroutine
 * that calls EndScreenShake when the duration is over. MultipurposeCamera2D calls Initialization
 * to record the rest position, then calls ShakeUpdate from its LateUpdate each frame; afterwards
 * it restores the camera's z, which the shake may have moved.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 	Screen shake component for Multipurpose Camera 2D.
/// </summary>
[RequireComponent(typeof(MultipurposeCamera2D))]
public class ScreenShaker2D : MonoBehaviour
{
    private ShakeForce shakeForceProgression;

    /// <summary>
    /// Seconds spent moving from one shake point to the next.
    /// </summary>
    private float shakeRate = 0.05f;

    /// <summary>
    /// Priority of the running shake; a new request replaces it only if its own priority is equal
    /// or higher.
    /// </summary>
    private int currentShakePriority;

    private float shakeForce;

    private float startShakeTime;

    private float lastShakePosTime;

    private float shakeTotalTime;

    private bool shaking;

    public bool Shaking { get { return shaking; } }

    /// <summary>
    /// Rest local position recorded by Initialization; EndScreenShake returns the camera here.
    /// </summary>
    private Vector3 initialCamPos = Vector3.zero;

    /// <summary>
    /// Start and end of the segment the camera is currently moving along.
    /// </summary>
    private Vector3 lastCamPos = Vector3.zero;

    private Vector3 shakeCamPos = Vector3.zero;

    void Start()
    {
        MultipurposeCamera2D mc3D = GetComponent<MultipurposeCamera2D>();

        if (mc3D == null)
        {
            Debug.LogError(gameObject.name + " has a ScreenShaker2D component but it hasn't a MultipurposeCamera2D component. Disabling ScreenShaker2D component.");
            enabled = false;
        }
        else if (!mc3D.enabled)
        {
            Debug.LogError(gameObject.name + " has a ScreenShaker2D component but it's MultipurposeCamera2D component is disabled. Disabling ScreenShaker2D component.");
            enabled = false;
        }
    }

    public void Initialization()
    {
        // Runs after the camera is parented to its rig, so this stores the position relative to
        // the rig.
        initialCamPos = transform.localPosition;
        lastCamPos = initialCamPos;
    }

    public void ShakeUpdate()
    {
        // if is need to shake
        if (shaking)
            ScreenShake();
    }

    public void StartScreenShake(float force, float time, float rate)
    {
        if (shaking)
        {
            // Overloads without a priority argument use 0, so while a shake runs they can only
            // replace one of priority 0 or below.
            if (currentShakePriority <= 0)
            {
                // Ending first stops the old timer coroutine and puts the camera back at rest, so
                // the new shake starts from there with a fresh timer.
                EndScreenShake();
                shakeForce = force;
                shakeForceProgression = ShakeForce.Constant;
                currentShakePriority = 0;
                startShakeTime = Time.timeSinceLevelLoad;
                shakeTotalTime = time;
                NewScreenShakePos();
                shaking = true;

                StartCoroutine("C_ScreenShakeTime");
            }

        }
        else
        {
            shakeForce = force;
            shakeForceProgression = ShakeForce.Constant;
            currentShakePriority = 0;
            startShakeTime = Time.timeSinceLevelLoad;
            shakeTotalTime = time;
            NewScreenShakePos();
            shaking = true;

            StartCoroutine("C_ScreenShakeTime");
        }
    }

    public void StartScreenShake(float force, float time, float rate, ShakeForce forceProgression)
    {
        if (shaking)
        {
            if (currentShakePriority <= 0)
            {
                EndScreenShake();
                shakeForce = force;
                shakeForceProgression = forceProgression;
                currentShakePriority = 0;
                startShakeTime = Time.timeSinceLevelLoad;
                shakeTotalTime = time;
                NewScreenShakePos();
                shaking = true;

                StartCoroutine("C_ScreenShakeTime");
            }

        }
        else
        {
            shakeForce = force;
            shakeForceProgression = forceProgression;
            currentShakePriority = 0;
            startShakeTime = Time.timeSinceLevelLoad;
            shakeTotalTime = time;
            NewScreenShakePos();
            shaking = true;

            StartCoroutine("C_ScreenShakeTime");
        }
    }

    public void StartScreenShake(float force, float time, float rate, int priority)
    {
        if (shaking)
        {
            if (currentShakePriority <= priority)
            {
                EndScreenShake();
                shakeForce = force;
                shakeForceProgression = ShakeForce.Constant;
                currentShakePriority = priority;
                startShakeTime = Time.timeSinceLevelLoad;
                shakeTotalTime = time;
                NewScreenShakePos();
                shaking = true;

                StartCoroutine("C_ScreenShakeTime");
            }
        }
        else
        {
            shakeForce = force;
            shakeForceProgression = ShakeForce.Constant;
            currentShakePriority = priority;
            startShakeTime = Time.timeSinceLevelLoad;
            shakeTotalTime = time;
            NewScreenShakePos();
            shaking = true;

            StartCoroutine("C_ScreenShakeTime");
        }
    }

    public void StartScreenShake(float force, float time, float rate, ShakeForce forceProgression, int priority)
    {
        if (shaking)
        {

            if (currentShakePriority <= priority)
            {
                EndScreenShake();
                shakeForce = force;
                shakeForceProgression = forceProgression;
                currentShakePriority = priority;
                startShakeTime = Time.timeSinceLevelLoad;
                shakeTotalTime = time;
                NewScreenShakePos();
                shaking = true;

                StartCoroutine("C_ScreenShakeTime");
            }
        }
        else
        {
            shakeForce = force;
            shakeForceProgression = forceProgression;
            currentShakePriority = priority;
            startShakeTime = Time.timeSinceLevelLoad;
            shakeTotalTime = time;
            NewScreenShakePos();
            shaking = true;

            StartCoroutine("C_ScreenShakeTime");
        }
    }

    IEnumerator C_ScreenShakeTime()
    {
        yield return new WaitForSeconds(shakeTotalTime);

        EndScreenShake();
    }


    void NewScreenShakePos()
    {
        // Store last pos
        lastCamPos = transform.localPosition;
        lastShakePosTime = Time.timeSinceLevelLoad;

        // Any progression other than the three cases below, such as Constant, keeps the full
        // force. Those three scale it by t, the share of shakeTotalTime that has passed.
        float progression = shakeForce;

        // Get progression
        float t = (Time.timeSinceLevelLoad - startShakeTime) / shakeTotalTime;

        switch (shakeForceProgression)
        {
            case ShakeForce.EaseIn:
                progression = MathFx.Coserp(0, shakeForce, t);
                break;
            case ShakeForce.EaseOut:
                progression = MathFx.Sinerp(shakeForce, 0, t);
                break;

            case ShakeForce.Smooth:
                // Smooth rises over the first half and falls over the second. At t 0.25 it
                // interpolates from 0 to force at 0.5; at t 0.75 it interpolates from force to 0
                // at 0.5.
                if (t <= 0.5f)
                {
                    progression = MathFx.Hermite(0, shakeForce, t * 2);

                }
                else
                {
                    progression = MathFx.Hermite(shakeForce, 0, (t - 0.5f) * 2);

                }
                break;
        }

        // The next point is a random offset within a sphere of radius progression around the rig's
        // origin, so its z varies too.
        shakeCamPos = Random.insideUnitSphere * progression;
    }


    void ScreenShake()
    {
        // t is measured from the last new point, so each point is reached over shakeRate seconds.
        float t = (Time.timeSinceLevelLoad - lastShakePosTime) / shakeRate;

        // With shakeRate 0.05, 0.03 seconds after the last point t is 0.6, and the camera is 60%
        // of the way to shakeCamPos.
        transform.localPosition = Vector3.Lerp(lastCamPos, shakeCamPos, t);

        // Snapping at 0.95 instead of 1 chains the next point without waiting for a frame that
        // lands exactly on the end.
        if (t >= 0.95f)
        {
            transform.localPosition = shakeCamPos;
            NewScreenShakePos();
        }
    }

    public void EndScreenShake()
    {
        StopCoroutine("C_ScreenShakeTime");
        // Resetting the priority to 0 lets any later request start a new shake.
        currentShakePriority = 0;
        shaking = false;
        transform.localPosition = initialCamPos;
    }
}
