/*
 * Holds a player's PVP standing within a group: win and loss counts overall and split by attack
 * and defence, scores, rank, display data, level and PVP coins, plus a derived victory rate.
 */
using UnityEngine;

public class PVPRank{

	public PVPRank()
	{

	}

	public uint id { get; set; }

	public uint groupId{ get; set; }

	public uint playerId { get; set; }

	public int pvpGroup { get; set; }

	public int defendWin { get; set; }

	public int defendLose { get; set;}

	public int attackWin { get; set; }

	public int attackLose { get; set; }

	public int victoryScore { get; set; }

	public int rank { get; set; }

	public int score { get; set; }

	public int win { get; set; }

	public int lose { get; set; }

	public string playerName { get; set; }

	public string profile { get; set; }

	public int LV { get; set; }

	public int pvpCoins { get; set; }

	/// <summary>
	/// Wins as a percentage of win plus lose; win 3 and lose 1 gives 3 / 4 * 100 = 75. With no
	/// games played it returns 0 instead of dividing by zero.
	/// </summary>
	public float VictoryRate { 

		get{

			if (win + lose > 0) 
				return ((float)win / (float)(win + lose) * 100f);
			else
				return 0f;
		}
	}
		
}
