/*
 * One possible reward inside a MapReward: a key, an item type code, a probability value, a maximum
 * amount, and icon and description strings for display. Nothing here checks the numeric ranges.
 */
using UnityEngine;

public class RewardItem 
{
	public RewardItem()
	{
	}

	string Key;

	public string key
	{
		get{
			return Key;
		}
		set
		{
			Key = value;
		}
	}

	int ItemType;

	public int itemType
	{
		get{
			return ItemType;
		}
		set
		{
			ItemType = value;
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

	int Max;

	public int max
	{
		get{
			return Max;
		}
		set
		{
			Max = value;
		}
	}

	string Icon;

	public string icon
	{
		get{
			return Icon;
		}
		set
		{
			Icon = value;
		}
	}

	string Desc;

	public string desc
	{
		get{
			return Desc;
		}
		set
		{
			Desc = value;
		}
	}
}
