using System.Collections.Generic;

/// <summary>
/// One base of a player as the game server keeps it (LitJson DTO). Replies that change the
/// player's account carry it in newGeneral; an opponent's base carries its owner in playerInfo.
/// </summary>
public class JidiServerData
{
	public JidiServerDataModel model { get; set; }

	public List<JidiServerDefenderItem> defenderDataList { get; set; }

	public AccountGeneral newGeneral { get; set; }

	public PVPPlayer playerInfo { get; set; }
}
