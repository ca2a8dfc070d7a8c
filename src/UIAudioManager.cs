/*
 * Plays interface sound effects and switches the audio mixer between snapshots through one
 * persistent instance. Awake keeps the first instance across scene loads and destroys later
 * copies; the static play methods go through Instance, so it must exist.
 */
using UnityEngine;
using UnityEngine.Audio;

public class UIAudioManager : MonoBehaviour {
	public static string LastSnapshot = "DefaultSet";
	public AudioMixer mixer;
	public AudioMixerGroup MixerGroup_SFX;

	public UISFX SFX;

	#region Singleton Setup

	public static UIAudioManager Instance;

	// Awake, we initialize our singleton instance
	void Awake () {
		if (Instance == null) {
			Instance = this;
			// Detaches from any parent because DontDestroyOnLoad only applies to root objects.
			transform.parent = null;
			DontDestroyOnLoad (gameObject);	
		} else {
			DestroyImmediate (gameObject);	
		}
	}

	#endregion
	#region SFX Played on demand from buttons

	public static void PlayCoinSound() {
		// Pitch stays on the source after a call, so the plain overload resets it to 1.
		Instance.SFX.CoinSource.pitch = 1;
		Instance.SFX.CoinSource.PlayOneShot(Instance.SFX.Coin);
	}

	public static void PlayCoinSound(float pitch) {
		Instance.SFX.CoinSource.pitch = pitch;
		Instance.SFX.CoinSource.PlayOneShot(Instance.SFX.Coin);
	}


	public static void PlayRouletteSound()
	{
		Instance.SFX.RouletteSource.PlayOneShot (Instance.SFX.Clin);
	}

	public static void PlaySkinWonSound(Skin.SkinTypeEnum type, bool isSkinLocked = true)
	{
		AudioClip clipUsed = Instance.SFX.Reward;

		// An already unlocked skin always gets Duplicated; a locked Legendary gets
		// LegendaryReward; any other locked skin keeps Reward.
		if (!isSkinLocked) // skin already unlocked
			clipUsed = Instance.SFX.Duplicated;
		else if (type == Skin.SkinTypeEnum.Legendary) // legendary and locked
			clipUsed = Instance.SFX.LegendaryReward;

		Instance.SFX.RouletteSource.PlayOneShot (clipUsed);
	}

	public void PlayClip(AudioClip clip)
	{
		SFX.GeneralSource.PlayOneShot (clip);
	}

	#endregion
	#region Destruction
	void OnApplicationQuit () {
		Instance = null;
	}
	#endregion

	public void MuteAudio(bool mute)
	{
		if (!mute) {
			// Unmuting fades back over 0.1 seconds to the snapshot named in LastSnapshot.
			mixer.FindSnapshot (LastSnapshot ).TransitionTo (.1f);
		} else {
			mixer.FindSnapshot ("MutedAudio").TransitionTo (.1f);
		}
	}
}
