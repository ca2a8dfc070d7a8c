using UnityEngine;

/// <summary>
/// How the strength of a ScreenShaker2D shake changes over its time.
/// </summary>
public enum ShakeForce
{
    Constant,
    EaseIn,
    EaseOut,
    Smooth
}

/// <summary>
/// How MultipurposeCamera2D follows its target.
/// </summary>
public enum FollowMode
{
    Static,
    Linear,
    Smooth,
    TargetChild
}

/// <summary>
/// Eased interpolation between two values at t (0..1).
/// </summary>
public static class MathFx
{
    /// <summary>Eases in and out (smoothstep).</summary>
    public static float Hermite(float start, float end, float value)
    {
        return Mathf.Lerp(start, end, value * value * (3.0f - 2.0f * value));
    }

    /// <summary>Eases out: fast at the start, slow at the end.</summary>
    public static float Sinerp(float start, float end, float value)
    {
        return Mathf.Lerp(start, end, (float)System.Math.Sin(value * System.Math.PI * 0.5f));
    }

    /// <summary>Eases in: slow at the start, fast at the end.</summary>
    public static float Coserp(float start, float end, float value)
    {
        return Mathf.Lerp(start, end, 1.0f - (float)System.Math.Cos(value * System.Math.PI * 0.5f));
    }
}
