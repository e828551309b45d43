/// <summary>
/// Mission scope, either Total (0) or OneGame (1).
/// </summary>
public enum MissionCategory {
    Total = 0,
    OneGame = 1,
}
