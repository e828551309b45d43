/// <summary>
/// Shared helpers.
/// </summary>
public static class MiscUtils
{
	/// <summary>
	/// One System.Random for the whole game.
	/// </summary>
	public static readonly System.Random SysRandom = new System.Random();
}
