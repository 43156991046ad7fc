/*
 * Plays clips from Clips on one of two AudioSources, music or effects, at volumes that are read
 * from and saved to storage. Awake registers the instance and applies the saved volumes, so the
 * static calls do nothing before it has run. Each play sets the source's volume back to the stored
 * value for that source.
 */
using UnityEngine;

/// <summary>
/// Music and sound effects with their saved volumes; the statics do nothing without an instance.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public static SoundManager Instance;

	public AudioSource MusicSource;
	public AudioSource EffectSource;

	/// <summary>
	/// One clip per AudioID, indexed by its value.
	/// </summary>
	public AudioClip[] Clips;

	public float SoundVolume { get; private set; }
	public float MusicVolume { get; private set; }

	void Awake()
	{
		Instance = this;
		// 1 is the volume used when no value has been saved yet.
		SoundVolume = StorageManager.GetFloat(StorageKey.SoundVolume, 1);
		MusicVolume = StorageManager.GetFloat(StorageKey.MusicVolume, 1);
		if (EffectSource != null)
		{
			EffectSource.volume = SoundVolume;
		}
		if (MusicSource != null)
		{
			MusicSource.volume = MusicVolume;
		}
	}

	public static void PlayMusic(AudioID id, float delay, bool loop)
	{
		if (Instance != null)
		{
			Instance.Play(Instance.MusicSource, id, Instance.MusicVolume, delay, loop);
		}
	}

	public static void PlayEffect(AudioID id, float delay)
	{
		if (Instance != null)
		{
			Instance.Play(Instance.EffectSource, id, Instance.SoundVolume, delay, false);
		}
	}

	public static void SetSoundVolume(float volume)
	{
		if (Instance != null)
		{
			Instance.SoundVolume = volume;
			// Each change is saved at once, so the next Awake starts from it.
			StorageManager.SetFloat(StorageKey.SoundVolume, volume);
			if (Instance.EffectSource != null)
			{
				Instance.EffectSource.volume = volume;
			}
		}
	}

	public static void SetMusicVolume(float volume)
	{
		if (Instance != null)
		{
			Instance.MusicVolume = volume;
			StorageManager.SetFloat(StorageKey.MusicVolume, volume);
			if (Instance.MusicSource != null)
			{
				Instance.MusicSource.volume = volume;
			}
		}
	}

	void Play(AudioSource source, AudioID id, float volume, float delay, bool loop)
	{
		int index = (int)id;
		// The clip index is the AudioID's integer value. For example, an id whose value is 3 needs
		// Clips.Length of at least 4 and Clips[3] set; otherwise a warning is logged and nothing
		// plays.
		if (source == null || Clips == null || index < 0 || index >= Clips.Length || Clips[index] == null)
		{
			Debug.LogWarning("SoundManager: cannot play " + id);
			return;
		}
		source.clip = Clips[index];
		source.loop = loop;
		source.volume = volume;
		// PlayDelayed restarts the source, so a clip still playing on the same source is cut off.
		source.PlayDelayed(delay);
	}
}
