/*
 * Crossfades between several looping menu music tracks that all play at once, with only one
 * audible at a time, and picks a mixer snapshot from the audio setting and whether the chosen
 * level is unlocked. SetMusicSources must run first to create the sources and their velocity
 * buffers. ChangeMusic then starts a fade that Update drives each frame for musicTime seconds, and
 * then snaps the volumes to exactly 1 and 0.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MenuMusicChanger : MonoBehaviour{

    [SerializeField]
    private AudioMixer mixer;

    private AudioSource[] sources;

    private float musicTime = 0.3f, mTimer;
    /// <summary>
    /// One SmoothDamp velocity per source, indexed like sources and resized by SetMusicSources.
    /// </summary>
    private float[] musicVel;
    /// <summary>
    /// Index of the track that should be audible; it is also compared with the last unlocked level
    /// to choose the snapshot.
    /// </summary>
    private float currentLevel;

    private bool changingMusic;

	void Update () {
		if(changingMusic){
            if(mTimer < musicTime){
                mTimer += Time.deltaTime;

                for(int i = 0; i < sources.Length; i++){
                    // For example, with three sources and currentLevel 1, source 1 eases toward
                    // volume 1 and sources 0 and 2 ease toward 0 over about musicTime (0.3 s).
                    sources[i].volume = Mathf.SmoothDamp(sources[i].volume, i == currentLevel ? 1 : 0, ref musicVel[i], musicTime);
                }
            }
            else{
                // SmoothDamp only approaches its target, so the final frame sets exact volumes
                // before the fade stops.
                for(int i = 0; i < sources.Length; i++){
                    sources[i].volume = i == currentLevel ? 1 : 0;
                }

                changingMusic = false;
            }
        }
	}

    public void SetMusicSources(AudioClip[] clips){
        changingMusic = false;

        sources = new AudioSource[clips.Length];
        musicVel = new float[clips.Length];

        for(int i = 0; i < clips.Length; i++){
            GameObject s = new GameObject("MusicSource" + (i + 1).ToString("00"));
            s.transform.SetParent(this.transform);
            sources[i] = s.AddComponent<AudioSource>();
            // Each source routes to the first mixer group matching "Music", so that group's volume
            // and snapshot effects apply to it.
            sources[i].outputAudioMixerGroup = mixer.FindMatchingGroups("Music")[0];

            sources[i].volume = 0;
            sources[i].clip = clips[i];
            sources[i].loop = true;
            // Tracks start muted but playing, so switching later only changes volume rather than
            // restarting playback.
            sources[i].Play();
        }
    }

    public void ChangeMusic(int level){
        currentLevel = level;
        changingMusic = true;
        mTimer = 0;

        CheckAudioSettings();
    }

    public void CheckAudioSettings(){
        if(SessionData.AudioActive){
            // A locked level gets the low-pass snapshot; muted audio overrides both choices and
            // switches faster, in 0.1 s.
            if(currentLevel <= SessionData.LastLevelUnlocked){
                mixer.FindSnapshot("DefaultSet").TransitionTo(musicTime);
                UIAudioManager.LastSnapshot = "DefaultSet";
            }
            else{
                mixer.FindSnapshot("LowpassMusic").TransitionTo(musicTime);
                UIAudioManager.LastSnapshot = "LowpassMusic";
            }
        }
        else{
            mixer.FindSnapshot("MutedAudio").TransitionTo(0.1f);
            UIAudioManager.LastSnapshot = "MutedAudio";
        }
    }
}
