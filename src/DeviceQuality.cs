/// <summary>
/// Six quality tiers, 0 to 5, named like Unity's default quality levels.
/// </summary>
public enum DeviceQuality
{
    Fastest = 0,
    Fast = 1,
    Simple = 2,
    Good = 3,
    Beautiful = 4,
    Fantastic = 5,
}
