/// <summary>
/// The server's record of one of the player's items (LitJson DTO): itemType is the item ID, one
/// record per item.
/// </summary>
public class Equipment
{
	public uint playerId { get; set; }

	public string itemType { get; set; }

	public int advanceLevel { get; set; }
}
