/*
 * Plays the game's music, voice lines and sound effects through serialized AudioSources and one
 * AudioMixer, and does nothing audible while SessionData.AudioActive is false. It listens to
 * BeatController: on each beat during the countdown state it plays the next countdown voice, and
 * when the countdown ends it starts the music. The static FX methods all go through the Instance
 * singleton, so an AudioManager must have run Awake before any of them is called. Mixer snapshots
 * switch between default, low-pass and muted, and each switch stores its name in
 * UIAudioManager.LastSnapshot.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Static rotation index into startLevelVoices, shared with endlessVoiceCount by the static
    /// PlayVoiceOver; Awake resets both to 0.
    /// </summary>
    private static int voiceCount = 0;
    /// <summary>
    /// Index of the next countdown voice; it grows on every countdown beat even past the clip
    /// count, so extra beats stay silent.
    /// </summary>
    private int countdown = 0;
    private static int endlessVoiceCount = 0;

    /// <summary>
    /// Set only by GameOverFX; while true, LowpassMusic(false) no longer restores the default
    /// snapshot, so the music stays muffled after a crash.
    /// </summary>
    private bool isDying = false;

    //Audio
    public Voice voiceSFX;
    public SFX sfx;
    public AudioSource music;
    public AudioMixer mixer;

    public static AudioManager Instance { get; set; }

    void OnEnable()
    {
        BeatController.OnBeat += OnBeat;
        BeatController.OnCountdownFinisher += OnCountdownFinished;
    }

    void OnDisable()
    {
        BeatController.OnBeat -= OnBeat;
        BeatController.OnCountdownFinisher -= OnCountdownFinished;
    }

    // Use this for initialization
    void Awake()
    {
        // Only the first instance claims Instance, but every instance still resets the shared
        // voice counters below.
        if (Instance == null)
        {
            Instance = this;
        }
        voiceCount = 0;
        endlessVoiceCount = 0;
    }

    private void Start()
    {
        // The muted snapshot is applied directly because LowpassMusic returns without effect when
        // audio is off.
        if (SessionData.AudioActive)
            LowpassMusic(false, .1f);
        else
        {
            mixer.FindSnapshot("MutedAudio").TransitionTo(.1f);
            UIAudioManager.LastSnapshot = "MutedAudio";
        }
    }

    private void OnBeat()
    {
        if (GameManager.currentState == CurrentGameStatus.OnCountdown)
        {
            // With 3 countdown clips, the 4th beat finds countdown == 3, plays nothing and still
            // increments.
            if (countdown < voiceSFX.countdownVoices.Length)
                PlaySourceOneShotAdditive(voiceSFX.source, voiceSFX.countdownVoices[countdown]);
            countdown++;
        }
    }

    private void OnCountdownFinished()
    {
        // PlaySource restarts the music from the beginning if it was already playing.
        PlaySource(music);
    }

    #region UTILITY
    public void SetBackgroundMusic(AudioClip clip)
    {
        music.clip = clip;
    }
    public void PlaySourceOneShot(AudioSource source, AudioClip clip)
    {
        if (SessionData.AudioActive)
        {
            // Interrupts whatever the source is playing so that clips on it replace each other,
            // unlike PlaySourceOneShotAdditive, which lets them overlap.
            if (source.isPlaying)
                source.Stop();
            source.PlayOneShot(clip);
        }

    }

    public void PlaySourceOneShotAdditive(AudioSource source, AudioClip clip)
    {
        if (SessionData.AudioActive)
        {
            source.PlayOneShot(clip);
        }
    }

    public void PlaySource(AudioSource source)
    {
        if (SessionData.AudioActive)
        {
            if (source.isPlaying)
                source.Stop();
            source.Play();
        }
    }

    /// <summary>
    /// Stops both sources whether or not audio is active.
    /// </summary>
    public void MuteSFX()
    {
        sfx.source.Stop();
        voiceSFX.source.Stop();
    }

    public void LowpassMusic(bool active, float time)
    {
        if (SessionData.AudioActive)
        {
            // Turning low-pass on always applies; turning it off only returns to DefaultSet while
            // not dying.
            if (active)
            {
                mixer.FindSnapshot("LowpassMusic").TransitionTo(time);
                UIAudioManager.LastSnapshot = "LowpassMusic";
            }
            else if (!isDying)
            {
                mixer.FindSnapshot("DefaultSet").TransitionTo(time);
                UIAudioManager.LastSnapshot = "DefaultSet";
            }
        }
    }

    public void SetMasterVolume(float newVolume)
    {
        // Clamped to the -80..20 dB range of a mixer volume, so 35 becomes 20.
        newVolume = Mathf.Clamp(newVolume, -80, 20);
        mixer.SetFloat("MasterVolume", newVolume);
    }

    public void SetMusicVolume(float newVolume)
    {
        newVolume = Mathf.Clamp(newVolume, -80, 20);
        mixer.SetFloat("MusicVolume", newVolume);
    }
    #endregion

    #region AUDIO FX CLIPS


    /// <summary>
    /// Sfx de nuevo highscore
    /// </summary>
    public static void HighScoreMarkFX()
    {
        // Like every static FX method here, this dereferences Instance with no null check.
        Instance.PlaySourceOneShotAdditive(Instance.sfx.source, Instance.sfx.newHighScoreClip);
    }

    /// <summary>
    /// SFX de final de partida (crash)
    /// </summary>
    public static void GameOverFX()
    {
        // Order matters: the sources are silenced first, isDying is set before the low-pass call,
        // and the crash clip plays on the voice source.
        Instance.MuteSFX();
        Instance.isDying = true;
        Instance.PlaySourceOneShot(Instance.voiceSFX.source, Instance.sfx.gameOverClip);
        Instance.LowpassMusic(true, 0.3f);
    }

    /// <summary>
    /// SFX de completar nivel
    /// </summary>
    public static void LevelCompleteFX()
    {
        Instance.PlaySourceOneShot(Instance.sfx.source, Instance.sfx.nextLevelEnterClip);
    }

    /// <summary>
    /// SFX de cambio de fase: entrar en el conector
    /// </summary>
    public static void EnterConnectorFX()
    {
        // The voice line plays on every connector entry; the low-pass and the clip are skipped
        // while PhaseCount is 0 outside endless mode.
        PlayVoiceOver();
        if (LevelManager.Instance.PhaseCount > 0 || LevelManager.Instance.EndlessMode)
        {
            Instance.LowpassMusic(true, 0.3f);
            Instance.PlaySourceOneShot(Instance.sfx.source, Instance.sfx.nextLevelEnterClip);
        }
    }

    /// <summary>
    /// SFX de cambio de fase: salir del conector
    /// </summary>
    public static void ExitConnectorFX()
    {
        if (LevelManager.Instance.PhaseCount > 0 || LevelManager.Instance.EndlessMode)
        {
            Instance.LowpassMusic(false, 0.3f);
            Instance.PlaySourceOneShot(Instance.sfx.source, Instance.sfx.nextLevelExitClip);
        }
    }

    /// <summary>
    /// Reproduce voces del jugador
    /// </summary>
    public static void PlayVoiceOver()
    {
        // Rotation: with 3 clips the index plays 0, 1, 2, then wraps to 0 after playing 2. The
        // clip is read before the bounds check, so an empty array throws.
        if (LevelManager.Instance.EndlessMode)
        {
            Instance.PlaySourceOneShot(Instance.voiceSFX.source, Instance.voiceSFX.endlessModeVoices[endlessVoiceCount]);
            if (endlessVoiceCount >= Instance.voiceSFX.endlessModeVoices.Length - 1)
                endlessVoiceCount = 0;
            else
                endlessVoiceCount++;
        }
        else
        {
            Instance.PlaySourceOneShot(Instance.voiceSFX.source, Instance.voiceSFX.startLevelVoices[voiceCount]);
            if (voiceCount >= Instance.voiceSFX.startLevelVoices.Length - 1)
                voiceCount = 0;
            else
                voiceCount++;
        }
    }

    #endregion
}
