using System;
using UnityEngine;

/// <summary>
/// Tells listeners each change of PlayerController.PlayerState, passing the previous state.
/// </summary>
public class PlayerStateMonitor : MonoBehaviour
{
	public static event Action<PlayerState> OnPlayerStateChanged;

	public static PlayerStateMonitor Instance
	{
		get { return Singleton<PlayerStateMonitor>.Instance; }
	}

	internal static void Broadcast(PlayerState previous)
	{
		if (OnPlayerStateChanged != null)
		{
			OnPlayerStateChanged(previous);
		}
	}

	/// <summary>
	/// Stands the player up (after arriving crouched at a cover), unless it is already moving on.
	/// </summary>
	public void PlayerMustStandUp()
	{
		if (PlayerController.PlayerState == PlayerState.Crouch)
		{
			PlayerController.PlayerState = PlayerState.StandUp;
		}
	}
}
