/*
 * Menu entry data for a level; SessionData counts these under Resources/MenuLevels.
 */
using UnityEngine;
using UnityEngine.Analytics;
[CreateAssetMenu]
public class LevelMenuData : ScriptableObject {

    public string Name;
    public float BackgroundVelocity;
    public AudioClip MusicClip;
    public Color BackgroundColor = Color.black;


}
