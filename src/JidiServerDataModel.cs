/// <summary>
/// The base itself: its template (1-6, GDE "JidiInfo"), whether it is bought and the active one,
/// its crystal speed level (GDE "JidiLevelInfo" JidiLevel), the Unix time in ms the crystals were
/// last collected, and the crystals raids have taken since.
/// </summary>
public class JidiServerDataModel
{
	public uint id { get; set; }

	public int jidiTempId { get; set; }

	public bool enabled { get; set; }

	public bool purchased { get; set; }

	public int crystalSpeedLevelId { get; set; }

	public string resetTime { get; set; }

	public int crystalLose { get; set; }
}
