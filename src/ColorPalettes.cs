using UnityEngine;

/// <summary>
/// One colour role of ColorChanger: its base colour, the colour it is fading to and from, and the
/// palette it steps through at each phase change.
/// </summary>
[System.Serializable]
public struct ColorPalettes
{
    public Color baseColor;
    public Color currentColor;
    public Color lastColor;
    public Color[] colorList;
    public int colorCount;
}
