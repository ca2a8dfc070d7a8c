/*
 * Asset describing one player skin: identity, rarity, sprite and optional overrides for trail,
 * effects, palette, background and music. SessionData keys its saved lock and equip state by
 * SkinID.
 */
using UnityEngine;

[System.Serializable]
public class Skin : ScriptableObject {

    public enum SkinTypeEnum
    {
        Normal,
        Superior,
        Legendary
    }

    [Header("Skin Info")]
    public string SkinName;
    public string SkinID;
    public SkinTypeEnum SkinType;
    public int SkinLevel;
    public Sprite SkinSprite;
    public float SizeMultiplier = 1;
    public GameObject CustomTrail;
    public GameObject[] CustomFx;
    public GameObject CustomDestroyPrefab;
    public bool DontColorSkin = false;
    public ColorPalette CustomPalette;
    public Material CustomBackground;
    public BackgroundMusic CustomMusic;

    public bool CanBeBought = false;

    /// <summary>
    /// Hidden from the Inspector; SessionData fills and saves it from PlayerPrefs.
    /// </summary>
    [HideInInspector]
    public bool EquippedOnce = false;


}
