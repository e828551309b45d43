/// <summary>
/// An ally (by item id) placed on a map point of a base.
/// </summary>
public class JidiServerDefenderItem
{
	public int pointId { get; set; }

	public string allyKey { get; set; }
}
