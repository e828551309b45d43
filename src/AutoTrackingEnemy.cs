using UnityEngine;

/// <summary>
/// The Tracking item's aim assist. It tracks while enabled, not paused (a camera look-at pauses
/// it) and the player lives; the camera leaves free turning to it meanwhile.
/// </summary>
public class AutoTrackingEnemy : MonoBehaviour
{
	private static AutoTrackingEnemy _instance;
	private bool _paused;
	private bool _dead;

	public static AutoTrackingEnemy Instance
	{
		get { return _instance ? _instance : (_instance = Singleton<AutoTrackingEnemy>.Instance); }
	}

	public static bool IsTracking
	{
		get { return _instance && _instance.isActiveAndEnabled && !_instance._paused && !_instance._dead; }
	}

	void Awake()
	{
		_instance = this;
	}

	public void Pause(bool pause)
	{
		_paused = pause;
	}

	/// <summary>
	/// Shots do not interrupt tracking.
	/// </summary>
	public void OnFire()
	{
	}

	public void OnDead()
	{
		_dead = true;
	}

	public void OnRevive()
	{
		_dead = false;
	}
}
