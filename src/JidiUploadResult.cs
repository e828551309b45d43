/// <summary>
/// The server's answer to a raid: the crystals won and the player's updated account.
/// </summary>
public class JidiUploadResult
{
	public int crystal { get; set; }

	public AccountGeneral newGeneral { get; set; }
}
