/*
 * Reply to an upload: the updated account general record, the map list, the equipment list and the
 * MapReward granted. Nothing is created here, so unset members stay null.
 */
using UnityEngine;
using System.Collections.Generic;

public class UploadResult 
{
	public UploadResult()
	{
	}

	AccountGeneral General;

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

	List<Map> MapList;

	public List<Map> mapList
	{
		get{
			return MapList;
		}
		set
		{
			MapList = value;
		}
	}

	List<Equipment> EquipmentList;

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

	MapReward Reward;

	public MapReward reward
	{
		get{
			return Reward;
		}
		set
		{
			Reward = value;
		}
	}
}
