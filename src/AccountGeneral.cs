/// <summary>
/// The player's general data as the game server keeps it (LitJson DTO).
/// </summary>
public class AccountGeneral
{
	public uint playerId { get; set; }

	public uint groupId { get; set; }

	public string name { get; set; }

	public uint level { get; set; }

	public uint experience { get; set; }

	public uint coins { get; set; }

	public uint diamonds { get; set; }

	public int pvpCoins { get; set; }

	public int crystal { get; set; }

	/// <summary>
	/// Stamina points.
	/// </summary>
	public int actions { get; set; }

	/// <summary>
	/// UTC ticks from which stamina recovers.
	/// </summary>
	public long apRecoverTimePoint { get; set; }
}
