/*
 * Describes a player as seen in a PVP match: health and armor caps, display name, profile, level,
 * PVPRank standing and equipped items, all stored as given.
 */
using UnityEngine;
using System.Collections.Generic;

public class PVPPlayer
{
	const float DefaultMaxHP = 100000f;

	float _MaxHP;

	public float MaxHP
	{
		get{
			return _MaxHP;
		}
		set
		{
			_MaxHP = value;
		}
	}

	float _MaxArmor;

	public float MaxArmor
	{
		get{
			return _MaxArmor;
		}
		set
		{
			_MaxArmor = value;
		}
	}

	public string name { get; set; }

	public string profile { get; set; }

	public int level { get; set; }

	public PVPRank pvpRank { get; set; }

	public List<Equipment> equipments { get; set; }
}
