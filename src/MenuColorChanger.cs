/*
 * Tints and scrolls the menu background for each level. SetColorPaletteAndSpeed stores the
 * per-level arrays, and ChangeColorAndSpeed picks a target color and scroll speed by index.
 * LateUpdate fades both the background emission color and the selector image over colorTime
 * seconds while scrolling the main texture horizontally.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuColorChanger : MonoBehaviour {
    Color[] colorPalette;
    float[] speeds;
    private float newSpeed;
    private Color lastColor;
    private Color newColor;

    [SerializeField]
    private Color lockedColor = Color.grey;

    [SerializeField]
    private Renderer background;
    [SerializeField]
    private Image selector;
    private Material backgroundMat;

    /// <summary>
    /// cTimer counts up to colorTime; ChangeColorAndSpeed resets it to 0 to restart the fade.
    /// </summary>
    private float colorTime = .5f, cTimer;

    [SerializeField]
    private float scrollSpeedX = .6f;

    void Start ()
    {
        // Copies the shared material so the color and offset changes affect only this renderer.
        backgroundMat = new Material(background.sharedMaterial);
        background.material = backgroundMat;
	}

    public void SetColorPaletteAndSpeed(Color[] _colorPalette, float[] _speeds)
    {
        colorPalette = _colorPalette;
        speeds = _speeds;
    }

    public void ChangeColorAndSpeed(int lev)
    {
        // The fade starts from the current color, so a change during a fade carries on from where
        // it was.
        lastColor = background.material.GetColor("_EmisColor");

        // Locked levels use lockedColor but still take their own scroll speed.
        if(lev <= SessionData.LastLevelUnlocked)
            newColor = colorPalette[lev];
        else
            newColor = lockedColor;

        cTimer = 0;
        newSpeed = speeds[lev];
    }
	
	void LateUpdate ()
    {
        // The offset wraps into [0, 1); at time 5, newSpeed 0.5, scrollSpeedX 0.6 and scale 1, the
        // product is 1.5, which gives an offset of 0.5.
        var offsetX = Mathf.Repeat(Time.time * newSpeed * scrollSpeedX /*Aumenta la velocidad horizontal*/ / transform.localScale.x, 1);
        Vector2 texturePosition = new Vector2(offsetX, 0);

        if (cTimer < colorTime)
        {
            cTimer += Time.deltaTime;
            var c = Color.Lerp(lastColor, newColor, (cTimer / colorTime));
            background.material.SetColor("_EmisColor", c);
            selector.color = c;
        }

        background.material.SetTextureOffset("_MainTex", texturePosition);
    }
}
