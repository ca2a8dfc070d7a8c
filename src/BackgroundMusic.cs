/*
 * Asset pairing a music clip with its pitch and bpm values.
 */
using UnityEngine;
[CreateAssetMenu]
[System.Serializable]
public class BackgroundMusic : ScriptableObject
{
    public AudioClip musicClip;
    public float pitch;
    public float bpm;
}
