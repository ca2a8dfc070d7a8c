/*
 * Data asset pairing a store package identifier with portrait and landscape sprites.
 */
using UnityEngine;

[CreateAssetMenu()]
public class CrossPromotionAd : ScriptableObject
{
    public  string appIdentifier;
    public Sprite adImagePortrait;
    public Sprite adImageLandscape;
}
