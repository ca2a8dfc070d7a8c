/*
 * Fades the alpha of a full-screen Image between 0 and 1 over fadeTime seconds, using a coroutine
 * on the single Instance. The static FadeIn and FadeOut let other code fade without holding a
 * reference. A counter of running fades keeps the static fading flag true while fades overlap.
 * When no active instance exists, the callback runs at once in the same call.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen fade of a scene. FadeOut darkens the screen and then calls its callback (where the
/// scene changes); FadeIn clears it. Without a FadeController in the scene the callback runs at once.
/// </summary>
public class FadeController : MonoBehaviour
{
    public delegate void FadeCallback();

    public static FadeController Instance { get; set; }
    /// <summary>
    /// True while at least one C_Fade is running.
    /// </summary>
    public static bool fading;

    [SerializeField] private Image fadeImage;
    [SerializeField] private float fadeTime = 0.3f;

    private static int running;

    void Awake()
    {
        Instance = this;
        // Statics outlive a scene load, and a fade stopped by destroying the old controller never
        // decrements running, so both are reset here.
        running = 0;
        fading = false;
    }

    public static void FadeIn(FadeCallback onFinish = null)
    {
        Fade(1, 0, onFinish);
    }

    public static void FadeOut(FadeCallback onFinish)
    {
        Fade(0, 1, onFinish);
    }

    static void Fade(float from, float to, FadeCallback onFinish)
    {
        // Unity cannot start a coroutine on an inactive object, so the callback runs at once
        // instead of waiting.
        if (Instance == null || !Instance.gameObject.activeInHierarchy)
        {
            if (onFinish != null)
                onFinish();
            return;
        }
        Instance.StartCoroutine(Instance.C_Fade(from, to, onFinish));
    }

    IEnumerator C_Fade(float from, float to, FadeCallback onFinish)
    {
        running++;
        fading = true;
        fadeImage.gameObject.SetActive(true);
        float timer = 0;
        // With fadeTime 0.3 and frames of 0.1 s, alpha goes 0.33, 0.67, 1.0. Lerp clamps t, so a
        // last frame that overshoots still gives the end value.
        while (timer < fadeTime)
        {
            timer += Time.deltaTime;
            SetAlpha(Mathf.Lerp(from, to, timer / fadeTime));
            yield return null;
        }
        SetAlpha(to);
        // After a fade-out the image stays active so it keeps covering the screen. It is only
        // hidden once fully clear.
        if (to <= 0)
            fadeImage.gameObject.SetActive(false);
        running--;
        fading = running > 0;
        // The counters are updated first, so fading is already false inside the callback when this
        // was the only fade.
        if (onFinish != null)
            onFinish();
    }

    void SetAlpha(float alpha)
    {
        Color c = fadeImage.color;
        fadeImage.color = new Color(c.r, c.g, c.b, alpha);
    }
}
