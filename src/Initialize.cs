using UnityEngine;

/// <summary>
/// Whether the game came up through its start (scene 1 holds the persistent GlobalSettingManager),
/// as opposed to a level scene opened on its own; a started game names its level in
/// GlobalSettingManager.storeLoadSceneName.
/// </summary>
public static class Initialize
{
	public static bool Startup
	{
		get { return Object.FindObjectOfType(typeof(GlobalSettingManager)) != null; }
	}
}
