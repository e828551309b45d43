/*
 * Holds Google Play leaderboard id strings for total stars and trophy points.
 */
using UnityEngine;

public class SocialConstants {
    //===========google play===============
    //LeaderBoard
	public const string LEADERBOARD_TOTALSTARS = "LEADERBOARD_TOTALSTARS_ID";
	public const string LEADERBOARD_TROPHYPOINTS = "LEADERBOARD_TROPHYPOINTS_ID";
}
