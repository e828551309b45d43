/*
 * Carries one player's ranking entry within a server group: rank, overall and attack/defence win
 * and loss counters, hero id, time of the last challenge, display name, profile, reward text,
 * level, PVP count and previous rank, plus the player's AccountGeneral record. Every property
 * reads and writes its own backing field with no validation, so values are whatever the source
 * assigned. A static Instance field lets one Ranking be shared across the program.
 */
using UnityEngine;
using System;

public class Ranking
{
	public Ranking()
    {
    }

	uint Id;
	
	public uint id
	{
		get
		{
			return Id;
		}
		set
		{
			Id = value;
		}
	}

	uint PlayerId;
	
	public uint playerId
	{
		get
		{
			return PlayerId;
		}
		set
		{
			PlayerId = value;
		}
	}

    uint GroupId;
	
	public uint groupId
	{
		get
		{
			return GroupId;
		}
		set
		{
			GroupId = value;
		}
	}

    /// <summary>
    /// Rank and the win and loss counters are uint; in C#'s default unchecked context, subtracting
    /// below zero wraps to a very large value instead of going negative.
    /// </summary>
    uint Rank;
	
	public uint rank
	{
		get
		{
			return Rank;
		}
		set
		{
			Rank = value;
		}
	}
	
	uint Win;
	
	public uint win
	{
		get
		{
			return Win;
		}
		set
		{
			Win = value;
		}
	}
	
	uint Lose;
	
	public uint lose
	{
		get
		{
			return Lose;
		}
		set
		{
			Lose = value;
		}
	}
	
	uint HeroId;
	
	public uint heroId
	{
		get
		{
			return HeroId;
		}
		set
		{
			HeroId = value;
		}
	}

	/// <summary>
	/// DateTime is a struct, so a Ranking whose challenge time was never set reports
	/// DateTime.MinValue, not null.
	/// </summary>
	DateTime LastChallenge;
	
	public DateTime lastChallenge
	{
		get
		{
			return LastChallenge;
		}
		set
		{
			LastChallenge = value;
		}
	}
	
	string PlayerName;
	
	public string playerName
	{
		get
		{
			return PlayerName;
		}
		set
		{
			PlayerName = value;
		}
	}
	
	string Reward;
	
	public string reward
	{
		get
		{
			return Reward;
		}
		set
		{
			Reward = value;
		}
	}
	
	string Profile;
	
	public string profile
	{
		get
		{
			return Profile;
		}
		set
		{
			Profile = value;
		}
	}

    AccountGeneral Accountgeneral;

    public AccountGeneral accountgeneral
    {
        get
        {
            return Accountgeneral;
        }
        set
        {
            Accountgeneral = value;
        }
    }

	uint DefendWin;

	public uint defendWin
	{
		get
		{
			return DefendWin;
		}
		set
		{
			DefendWin = value;
		}
	}

    uint DefendLose;

	public uint defendLose
	{
		get
		{
			return DefendLose;
		}
		set
		{
			DefendLose = value;
		}
	}

    uint AttackWin;

	public uint attackWin
	{
		get
		{
			return AttackWin;
		}
		set
		{
			AttackWin = value;
		}
	}

    uint AttackLose;

	public uint attackLose
	{
		get
		{
			return AttackLose;
		}
		set
		{
			AttackLose = value;
        }
    }

	/// <summary>
	/// Shared by all Ranking objects; nothing in this class assigns it, so it stays null until some
	/// code does.
	/// </summary>
	public static Ranking Instance;

	int PvpCount;
	public int pvpCount
	{
		get { return PvpCount; }
		set { PvpCount = value; }
	}
	int lV;
	public int LV
	{
		get { return lV; }
		set { lV = value; }
    }

    /// <summary>
    /// The previous rank is kept as a string, unlike the numeric rank field.
    /// </summary>
    string PreRank;
    public string preRank
    { 
		get { return PreRank; }
		set { PreRank = value; }
	}
}
