/*
 * Outcome of one PVP fight for a player in a group: the two fighters' ids, a result code, a reward
 * amount and an update time.
 */
using UnityEngine;

public class PVPResult {

	public PVPResult()
	{

	}

	public uint playerId { get; set;}

	public uint groupId { get; set;}

	public int updateTime { get;set;}

	public uint srcId { get; set;}

	public uint againstId{ get; set;}

	public int result { get; set;}

	public int rewards{ get; set;}

}
