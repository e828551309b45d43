/*
 * Forwards a click to the plugin controller's singleton so it opens the leaderboard screen.
 */
using UnityEngine;

public class LeaderboardButton : MonoBehaviour {

	public void OnShowLeaderboard(){
		PluginController.Instance.ShowLeaderboardUI ();
	}
}
