/*
 * One entry of a PVP fight history: attacker and target ids, role and result codes, the rank
 * change, the opponent's name, profile and level, and a numeric update time.
 */
using UnityEngine;

public class PVPRecord
{
	public PVPRecord ()
	{
	
	}

	public uint id { get; set; }

	public uint groupId{ get; set; }

	public uint srcPlayerId{ get; set; }

	public uint targetPlayerId{ get; set; }

	public int role{ get; set; }

	public int result{ get; set; }

	public int rankChange{ get; set; }

	public string fightName { get; set; }

	public string fightProfile{ get; set; }

	public int fightLevel { get; set; }

	public long updateTime{ get; set; }



}
