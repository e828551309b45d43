/// <summary>
/// The victory animation of a level (GDE MapLevel VictoryType, passed to AgentPlayer.OnVictory):
/// 1 walks to the victory point, 2 and 3 play a victory pose with the allies. Kept as int
/// constants because the table and OnVictory hold it as an int.
/// </summary>
public static class VictoryType
{
    public const int Type01 = 1;
    public const int Type02 = 2;
    public const int Type03 = 3;
}
