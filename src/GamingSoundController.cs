/*
 * One-shot clips go to AudioController, played at a transform when one is given, while slow motion
 * and gun fire use looping AudioSources kept on this object. Each gun's source is made on its
 * first shot, keyed by type and id, and each shot stamps the time. Nothing stops a gun loop by
 * itself, so StopLoopShootSound must be called once firing has paused longer than LOOP_GAP.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sounds of a level. Gun sounds are Resources "Sounds/Weapons/&lt;gun id&gt;"; a gun that keeps
/// firing keeps its sound looping until it has not fired for LOOP_GAP seconds.
/// </summary>
public class GamingSoundController : MonoBehaviour
{
	/// <summary>
	/// Seconds of silence before a gun loop may stop: with the last shot at 10.00 s, a stop call at
	/// 10.15 s leaves it playing and one at 10.25 s stops it.
	/// </summary>
	const float LOOP_GAP = 0.2f;

	public AudioClip headShot;
	public AudioClip decelerate;
	public AudioClip gunReload;
	public AudioClip explosion;
	public AudioClip playerDead;
	public AudioClip zombieMove;
	public AudioClip endWin;
	public AudioClip endLose;
	public AudioClip endBullet;

	AudioSource _decelerate;
	readonly Dictionary<string, AudioSource> _guns = new Dictionary<string, AudioSource>();
	readonly Dictionary<string, float> _lastShot = new Dictionary<string, float>();

	public static GamingSoundController Instance
	{
		get { return Singleton<GamingSoundController>.Instance; }
	}

	void Play(AudioClip clip, Transform at = null)
	{
		if (at != null)
		{
			AudioController.Instance.PlayAudioEffectAt(clip, at, 1f);
		}
		else
		{
			AudioController.Instance.PlayAudioEffect(clip);
		}
	}

	public void PlayHeadShotSound(Transform at) { Play(headShot, at); }

	public void PlayExploreSound(Transform at) { Play(explosion, at); }

	public void PlayPlayerDeadSound(Transform at) { Play(playerDead, at); }

	public void PlayZombieMoveSound(Transform at) { Play(zombieMove, at); }

	public void PlayGunReloadSound() { Play(gunReload); }

	public void PlayEndWinSound() { Play(endWin); }

	public void PlayEndLoseSound() { Play(endLose); }

	public void PlayEndBulletSound() { Play(endBullet); }

	/// <summary>
	/// The slow-motion sound loops until StopDecelerateSound.
	/// </summary>
	public void PlayDecelerateSound()
	{
		if (_decelerate == null)
		{
			_decelerate = gameObject.AddComponent<AudioSource>();
			_decelerate.loop = true;
		}
		_decelerate.clip = decelerate;
		// Volume is copied from AudioController.volume on every call, so a change reaches a
		// playing loop only on the next call.
		_decelerate.volume = AudioController.volume;
		if (!_decelerate.isPlaying)
		{
			_decelerate.Play();
		}
	}

	public void StopDecelerateSound()
	{
		if (_decelerate != null)
		{
			_decelerate.Stop();
		}
	}

	public void PlayGunShootSoundAt(int type, string id, Transform at)
	{
		// Type 2 and id "ak" give the key "2_ak"; the clip is loaded by id alone, so one id under
		// two types shares a clip but gets two sources.
		string key = type + "_" + id;
		AudioSource source;
		if (!_guns.TryGetValue(key, out source))
		{
			source = new GameObject("GunSound_" + key).AddComponent<AudioSource>();
			source.transform.SetParent(transform);
			source.clip = Resources.Load<AudioClip>("Sounds/Weapons/" + id);
			source.loop = true;
			_guns[key] = source;
		}
		_lastShot[key] = Time.time;
		if (at != null)
		{
			source.transform.position = at.position;
		}
		source.volume = AudioController.volume;
		if (!source.isPlaying)
		{
			source.Play();
		}
	}

	public void StopLoopShootSound(int type, string id)
	{
		string key = type + "_" + id;
		AudioSource source;
		float last;
		if (_guns.TryGetValue(key, out source) && _lastShot.TryGetValue(key, out last) && Time.time - last > LOOP_GAP && source.isPlaying)
		{
			source.Stop();
		}
	}
}
