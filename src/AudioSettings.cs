using UnityEngine;

/// <summary>
/// Voice-over source and clips of a run.
/// </summary>
[System.Serializable]
public struct Voice
{
    public AudioSource source;
    public AudioClip[] countdownVoices;
    public AudioClip[] endlessModeVoices;
    public AudioClip[] startLevelVoices;
}

/// <summary>
/// Sound effects source and clips of a run.
/// </summary>
[System.Serializable]
public struct SFX
{
    public AudioSource source;
    public AudioClip newHighScoreClip;
    public AudioClip gameOverClip;
    public AudioClip nextLevelEnterClip;
    public AudioClip nextLevelExitClip;
}

/// <summary>
/// Sources and clips of the interface sounds.
/// </summary>
[System.Serializable]
public struct UISFX
{
    public AudioSource CoinSource;
    public AudioSource RouletteSource;
    public AudioSource GeneralSource;
    public AudioClip Coin;
    public AudioClip Clin;
    public AudioClip Reward;
    public AudioClip Duplicated;
    public AudioClip LegendaryReward;
    public AudioClip AffirmativeButton;
    public AudioClip Open;
    public AudioClip Close;
    public AudioClip Whoosh;
    public AudioClip Pomf;
    public AudioClip Celebration;
}
