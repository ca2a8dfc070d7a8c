/*
 * Drives the level's palette colors. Start resets the three palettes, and FirstPaint applies the
 * selected skin's sprite, scale and palette. Each frame UpdateColors writes the background
 * emission and module colors, and the illumination struct adds a fading flash on top.
 * ChangeColorPalette queues the next palette entry and restarts colorTimer, which UpdateColors
 * uses to blend from the colors last shown to the new ones. Each OnBeat event sets the flash to
 * its maximum, and it then decays toward zero.
 */
using UnityEngine;

public class ColorChanger : MonoBehaviour
{
    public SpriteRenderer playerRend;
    Transform p;

    public GameObject background;
    private Material backgroundMat;

    public ColorPalettes normalColors;
    public ColorPalettes brightColors;
    public ColorPalettes darkColors;

    public ColorIlluminationEffect colorIlluminationEffect;

    public float colorLerpTime;

    /// <summary>
    /// Seconds since the last ChangeColorPalette; blending runs only while it is below
    /// colorLerpTime.
    /// </summary>
    float colorTimer;

    /// <summary>
    /// Shared index into all three color lists, advanced and wrapped by ChangeColorPalette.
    /// </summary>
    int colorCount;

    bool dontColorSkin;

    public static ColorChanger Instance { get; set; }


    void Awake()
    {
        Instance = this;
    }
	void Start ()
    {
        p = playerRend.transform;

        backgroundMat = background.GetComponent<Renderer>().sharedMaterial;

        // Starting the timer at colorLerpTime means no blend runs until ChangeColorPalette resets
        // it to zero.
        colorTimer = colorLerpTime;

        normalColors.currentColor = normalColors.baseColor;
        brightColors.currentColor = brightColors.baseColor;
        darkColors.currentColor = darkColors.baseColor;


        normalColors.colorCount = 0;
        brightColors.colorCount = 0;
        darkColors.colorCount = 0;

        FirstPaint();
    }

    private void OnEnable()
    {
        BeatController.OnBeat += AdditiveFlash;
    }

    private void OnDisable()
    {
        BeatController.OnBeat -= AdditiveFlash;
    }

    private void AdditiveFlash()
    {
        colorIlluminationEffect.AdditiveFlash();
    }


    void SetColorPalettes(ColorPalette cp)
    {
        normalColors.baseColor = cp.normalBaseColor;
        brightColors.baseColor = cp.brightBaseColor;
        darkColors.baseColor = cp.darkBaseColor;

        normalColors.colorList = cp.normalColorPalette;
        brightColors.colorList = cp.brightColorPalette;
        darkColors.colorList = cp.darkColorPalette;
    }

    void FirstPaint()
    {
        Skin skin = SkinManager.GetSkin(SessionData.SelectedSkin);

        playerRend.sprite = skin.SkinSprite;

        // Scales relative to the existing scale rather than setting an absolute size.
        playerRend.transform.localScale *= skin.SizeMultiplier;

        // A skin without its own palette falls back to the palette of the current difficulty
        // level.
        if (skin.CustomPalette == null)
        {
            SetColorPalettes(LevelManager.Instance.CurrentDifLvl.colorPalette);
        }
        else
        {
            SetColorPalettes(skin.CustomPalette);
        }

        dontColorSkin = skin.DontColorSkin;

        if (dontColorSkin)
        {
            playerRend.color = Color.white;
        }
        else
        {
            playerRend.color = brightColors.baseColor;
        }

        backgroundMat.SetColor("_EmisColor", normalColors.baseColor);

        for (int i = 0; i < LevelManager.Instance.visibleModules.Count; i++)
        {
            LevelManager.Instance.visibleModules[i].GetComponent<SpriteRenderer>().color = darkColors.baseColor;
        }
    }

    void Update()
    {
        // UpdateColors must run before ApplyAdditive, because it rewrites _EmisColor from the
        // palette each frame. The flash is then added to a fresh color instead of piling up on the
        // previous frame's result.
        UpdateColors();
        colorIlluminationEffect.UpdateAdditiveAmount();
        colorIlluminationEffect.ApplyAdditive(backgroundMat);
    }

	void UpdateColors()
    {
        //if the game is not playing or if it's game over, color is set as the base color of the palette

        if (GameManager.currentState != CurrentGameStatus.Playing && GameManager.currentState != CurrentGameStatus.Completed)
        {
            normalColors.currentColor = normalColors.baseColor;
            brightColors.currentColor = brightColors.baseColor;
            darkColors.currentColor = darkColors.baseColor;
            backgroundMat.SetColor("_EmisColor", normalColors.baseColor);

        }
        //if the game is running and it's not game over
        else
        {
            //change the colors gradually
            if (colorTimer < colorLerpTime)
            {
                colorTimer += Time.deltaTime;

                // The lerp factor is colorTimer / colorLerpTime, clamped to [0, 1]. With
                // colorLerpTime 0.5 and colorTimer 0.25, each color sits halfway between lastColor
                // and currentColor.
                if (p && !dontColorSkin)
                    playerRend.color = Color.Lerp(brightColors.lastColor, brightColors.currentColor, Mathf.Clamp(colorTimer / colorLerpTime, 0, 1));

                backgroundMat.SetColor("_EmisColor", Color.Lerp(normalColors.lastColor, normalColors.currentColor, Mathf.Clamp(colorTimer / colorLerpTime, 0, 1)));

                for (int i = 0; i < LevelManager.Instance.visibleModules.Count; i++)
                {
                    LevelManager.Instance.visibleModules[i].GetComponent<SpriteRenderer>().color = Color.Lerp(darkColors.lastColor, darkColors.currentColor, Mathf.Clamp(colorTimer / colorLerpTime, 0, 1));
                }

            }
            else
            {
                // Once the blend is over, the player sprite is left as it is, while the background
                // and modules keep being set to the current colors.
                backgroundMat.SetColor("_EmisColor", normalColors.currentColor);

                for (int i = 0; i < LevelManager.Instance.visibleModules.Count; i++)
                {
                    LevelManager.Instance.visibleModules[i].GetComponent<SpriteRenderer>().color = darkColors.currentColor;
                }
            }


        }
    }

    //change colors on game over, but only once
    public void ChangeColorsGameOver()
    {

        if (p && !dontColorSkin)
            playerRend.color = brightColors.baseColor;

        backgroundMat.SetColor("_EmisColor", normalColors.baseColor);

        for (int i = 0; i < LevelManager.Instance.visibleModules.Count; i++)
        {
            LevelManager.Instance.visibleModules[i].GetComponent<SpriteRenderer>().color = darkColors.baseColor;
        }

    }

    
    //change the color palette
    public void ChangeColorPalette()
    {
        colorTimer = 0;

        // lastColor is taken from what is on screen now, so a change that arrives mid-blend starts
        // from the partly blended color.
        normalColors.lastColor = backgroundMat.GetColor("_EmisColor");
        normalColors.currentColor = normalColors.colorList[colorCount];

        if (p && !dontColorSkin)
            brightColors.lastColor = playerRend.color;
        brightColors.currentColor = brightColors.colorList[colorCount];

        // UpdateColors gives all modules the same color, so the first one stands for the rest;
        // with no modules, the old dark lastColor is kept.
        if (LevelManager.Instance.visibleModules.Count > 0)
            darkColors.lastColor = LevelManager.Instance.visibleModules[0].GetComponent<SpriteRenderer>().color;
        darkColors.currentColor = darkColors.colorList[colorCount];

        // The wrap length comes from normalColors, while the bright and dark lists are read at the
        // same index, so they need at least as many entries. With 3 entries the index runs 0, 1,
        // 2, 0.
        if (colorCount < normalColors.colorList.Length - 1)
            colorCount++;
        else
            colorCount = 0;
    }

}

/// <summary>
/// Per-frame white flash amount. Because ColorChanger holds it in a field, calling its methods
/// there updates the stored value in place.
/// </summary>
[System.Serializable]
public struct ColorIlluminationEffect
{
    public float additiveLerpTime;
    
    [HideInInspector]
    public float timerAdditive;
    public float maxAdditive;
    [HideInInspector]
    public float currentAdditive;
    [HideInInspector]
    public float currentAdditiveReference;

    public void UpdateAdditiveAmount()
    {
        // Eases currentAdditive toward zero. currentAdditiveReference holds the velocity
        // SmoothDamp carries between frames, and additiveLerpTime is the rough time to settle.
        currentAdditive = Mathf.SmoothDamp(currentAdditive, 0, ref currentAdditiveReference, additiveLerpTime);
    }

    public void ApplyAdditive(SpriteRenderer rend)
    {
        Color tempColor = rend.color;
        tempColor.r += currentAdditive;
        tempColor.g += currentAdditive;
        tempColor.b += currentAdditive;
        rend.color = tempColor;
    }

    public void ApplyAdditive(Material mat)
    {
        // Materials with an _EmisColor property get the flash on their emission; any other
        // material gets it on its main color.
        if(mat.HasProperty("_EmisColor"))
        {
            Color tempColor = mat.GetColor("_EmisColor");
            tempColor.r += currentAdditive;
            tempColor.g += currentAdditive;
            tempColor.b += currentAdditive;
            mat.SetColor("_EmisColor", tempColor);
        }
        else
        {
            Color tempColor = mat.color;
            tempColor.r += currentAdditive;
            tempColor.g += currentAdditive;
            tempColor.b += currentAdditive;
            mat.color = tempColor;
        }

    }

    public void AdditiveFlash()
    {
        // Jumps straight to the peak; UpdateAdditiveAmount then brings it back down.
        currentAdditive = maxAdditive;
    }

}
