/*
 * Bundles the outcome of one played map level: the player and group, the chapter, level and type,
 * the result code and stars, the coins, diamonds and revive stones involved, the best score and
 * the mission array. It holds plain values only, with no checks or derived fields.
 */
using UnityEngine;

public class MapUpload 
{
	public MapUpload()
	{
	}


	uint GroupId;

	public uint groupId
	{
		get{
			return GroupId;
		}
		set
		{
			GroupId = value;
		}
	}

	uint PlayerId;

	public uint playerId
	{
		get{
			return PlayerId;
		}
		set
		{
			PlayerId = value;
		}
	}

	/// <summary>
	/// Chapter, level, type and result are signed ints, while the ids, coins, diamonds and best
	/// score are uint and cannot hold negative values.
	/// </summary>
	int Chapter;

	public int chapter
	{
		get{
			return Chapter;
		}
		set
		{
			Chapter = value;
		}
	}

	int MapLevel;

	public int mapLevel
	{
		get{
			return MapLevel;
		}
		set
		{
			MapLevel = value;
		}
	}

	int MapType;

	public int mapType
	{
		get{
			return MapType;
		}
		set
		{
			MapType = value;
		}
	}

	int Result;

	public int result
	{
		get{
			return Result;
		}
		set
		{
			Result = value;
		}
	}

	int Star;

	public int star
	{
		get{
			return Star;
		}
		set
		{
			Star = value;
		}
	}

	uint Coins;

	public uint coins
	{
		get{
			return Coins;
		}
		set
		{
			Coins = value;
		}
	}

	uint Diamonds;

	public uint diamonds
	{
		get{
			return Diamonds;
		}
		set
		{
			Diamonds = value;
		}
	}

	int ReviveStone;

	public int reviveStone
	{
		get{
			return ReviveStone;
		}
		set
		{
			ReviveStone = value;
		}
	}

	uint BestScore;

	public uint bestScore
	{
		get{
			return BestScore;
		}
		set
		{
			BestScore = value;
		}
	}

	/// <summary>
	/// The setter keeps the caller's array itself, so later edits to that array show up here too.
	/// </summary>
	int[] Mission;

	public int[] mission
	{
		get
		{
			return this.Mission;
		}
		set
		{
			this.Mission = value;
		}
	}

}
