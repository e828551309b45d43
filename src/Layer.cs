using UnityEngine;
using com.lanbenex;

/// <summary>
/// The game's physics layers (UIModel is 8, by name) and the masks built from them.
/// </summary>
public static class Layer
{
	public const int Default = 0;
	public const int IgnoreRaycast = 2;
	public const int Player = 9;
	public const int Enemy = 10;
	public const int Door = 11;
	public const int Fence = 12;

	public static class Mask
	{
		/// <summary>
		/// What hides an enemy from the crosshair: level geometry, doors and fences.
		/// </summary>
		public const int CrosshairBlockers = 1 << Default | 1 << Door | 1 << Fence;

		/// <summary>
		/// What an ally's shot stops at: the crosshair blockers, the player and the enemies it aims at.
		/// </summary>
		public const int FriendlyBulletBlockersForAlly = CrosshairBlockers | 1 << Player | 1 << Enemy;
	}

	/// <summary>
	/// The layer of an agent's side: enemies on Enemy, the player and its friends on Player.
	/// </summary>
	public static int GetLayer(Agent agent)
	{
		return agent != null && agent.AgentType == E_AgentType.Enemy ? Enemy : Player;
	}

	public static void Set(this GameObject go, int layer, bool recursive = false)
	{
		if (go == null)
		{
			return;
		}
		go.layer = layer;
		if (recursive)
		{
			foreach (Transform child in go.transform)
			{
				Set(child.gameObject, layer, true);
			}
		}
	}
}
