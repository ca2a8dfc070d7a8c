/*
 * Asset grouping three color sets, normal, bright and dark, each a base color plus an array of
 * palette colors; DifficultyLevel and Skin reference it.
 */
using UnityEngine;
[System.Serializable]
[CreateAssetMenu]
public class ColorPalette : ScriptableObject
{
    #region Variables
    [Header("First Color")]
    public Color normalBaseColor;
    public Color[] normalColorPalette;

    [Header("Second Color Bright")]
    public Color brightBaseColor;
    public Color[] brightColorPalette;

    [Header("Second Color Dark")]
    public Color darkBaseColor;
    public Color[] darkColorPalette;


    #endregion
}
