using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the sound effects at the volume of the settings page (saved). Managed effects play on
/// this persistent object and stop when a scene loads; unmanaged ones play to their end.
/// </summary>
public class AudioController : MonoBehaviour
{
	public static AudioController Instance
	{
		get { return Singleton<AudioController>.Instance; }
	}

	/// <summary>
	/// Effect volume, 0 to 1.
	/// </summary>
	public static float volume
	{
		get { return xDataPrefs.Get("AudioVolume", 1f); }
		set { xDataPrefs.Set("AudioVolume", Mathf.Clamp01(value)); }
	}

	readonly List<AudioSource> _managed = new List<AudioSource>();
	readonly List<AudioSource> _unmanaged = new List<AudioSource>();

	public void PlayAudioEffect(AudioClip clip, bool unmanaged = false)
	{
		if (clip == null)
		{
			return;
		}
		var source = FreeSource(unmanaged ? _unmanaged : _managed);
		source.clip = clip;
		source.volume = volume;
		source.Play();
	}

	/// <summary>
	/// Plays an effect at a transform's position, scaled by a volume.
	/// </summary>
	public void PlayAudioEffectAt(AudioClip clip, Transform at, float volumeScale)
	{
		if (clip == null)
		{
			return;
		}
		var source = FreeSource(_managed);
		source.transform.position = at != null ? at.position : transform.position;
		source.clip = clip;
		source.volume = volume * volumeScale;
		source.Play();
	}

	AudioSource FreeSource(List<AudioSource> sources)
	{
		var source = sources.Find(s => s != null && !s.isPlaying);
		if (source == null)
		{
			var go = new GameObject("AudioEffect");
			go.transform.SetParent(transform);
			source = go.AddComponent<AudioSource>();
			source.playOnAwake = false;
			sources.Add(source);
		}
		return source;
	}

	void OnLevelWasLoaded(int level)
	{
		foreach (var source in _managed)
		{
			if (source != null)
			{
				source.Stop();
			}
		}
	}
}
