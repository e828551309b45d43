/*
 * Describes what a map can drop: a diamond amount, a probability value and the candidate
 * RewardItem list. ServerData and UploadResult carry these records.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapReward 
{
	public MapReward()
	{
	}

	/// <summary>
	/// The map is referenced by a string here, while Map.id is a uint.
	/// </summary>
	string MapId;

	public string mapId
	{
		get{
			return MapId;
		}
		set
		{
			MapId = value;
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

	int Probability;

	public int probability
	{
		get{
			return Probability;
		}
		set
		{
			Probability = value;
		}
	}

	List<RewardItem> RewardItems;

	public List<RewardItem> rewardItems
	{
		get{
			return RewardItems;
		}
		set
		{
			RewardItems = value;
		}
	}
}
