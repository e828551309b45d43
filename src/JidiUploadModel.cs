/// <summary>
/// The outcome of a raid (1 victory, 0 defeat) on the base with the given id.
/// </summary>
public class JidiUploadModel
{
	public int result { get; set; }

	public uint targetJidiId { get; set; }
}
