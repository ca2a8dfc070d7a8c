/*
 * Plays interface sounds: each method asks the UIAudioManager singleton to play one clip from its
 * SFX set, so the manager must exist before any of them is called. PlayWhoosh and PlayPomf are
 * instance methods and need a component instance to be called on; the others are static.
 */
using UnityEngine;

public class EndGameUIEvents : MonoBehaviour
{


    public static void PlayButton()
    {
        UIAudioManager.Instance.PlayClip(UIAudioManager.Instance.SFX.AffirmativeButton);
    }

    public static void PlayOpen()
    {
        UIAudioManager.Instance.PlayClip(UIAudioManager.Instance.SFX.Open);
    }

    public static void PlayClose()
    {
        UIAudioManager.Instance.PlayClip(UIAudioManager.Instance.SFX.Close);
    }

    public void PlayWhoosh()
    {
        UIAudioManager.Instance.PlayClip(UIAudioManager.Instance.SFX.Whoosh);

    }

    public void PlayPomf()
    {
        UIAudioManager.Instance.PlayClip(UIAudioManager.Instance.SFX.Pomf);
    }

    public static void PlayCoin()
    {
        UIAudioManager.Instance.PlayClip(UIAudioManager.Instance.SFX.Coin);
    }

    public static void PlayClin()
    {
        UIAudioManager.Instance.PlayClip(UIAudioManager.Instance.SFX.Clin);

    }

    public static void PlayCelebration()
    {
        UIAudioManager.Instance.PlayClip(UIAudioManager.Instance.SFX.Celebration);

    }

    public static void PlayReward()
    {
        UIAudioManager.Instance.PlayClip(UIAudioManager.Instance.SFX.Reward);

    }

    public static void PlayLegendaryReward()
    {
        UIAudioManager.Instance.PlayClip(UIAudioManager.Instance.SFX.LegendaryReward);

    }
}
