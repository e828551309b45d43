/*
 * Holds a player's data as delivered by the server: the account general record, ranking, equipment
 * list and a map drop table keyed by string. Static fields keep program-wide copies of the general
 * record, PVP rank, equipment, maps and drops.
 */
using UnityEngine;
using System.Collections.Generic;


public class ServerData 
{

	AccountGeneral General;
	Ranking UserRanking;
	List<Equipment> EquipmentList;
	/// <summary>
	/// This field is public and also exposed through dropItems, so both names reach the same
	/// dictionary.
	/// </summary>
	public Dictionary<string, MapReward> DropItems;

	public static AccountGeneral generalInstance;

	public static PVPRank playerPvpRank;

	public static List<Equipment> equipmentInstance;
	public static List<Map> mapInstance;
	public static Dictionary<string,MapReward> mapDrops;

	public AccountGeneral general
	{
		get{
			return General;
		}
		set
		{
			General = value;
		}
	}

	public Ranking userRanking
	{
		get{
			return UserRanking;
		}
		set
		{
			UserRanking = value;
		}
	}

	public List<Equipment> equipmentList
	{
		get{
			return EquipmentList;
		}
		set
		{
			EquipmentList = value;
		}
	}

	public Dictionary<string, MapReward> dropItems
	{
		get{
			return DropItems;
		}
		set
		{
			DropItems = value;
		}
	}
}
