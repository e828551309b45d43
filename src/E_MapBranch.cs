/// <summary>
/// Map branch choice, with None (0) as the default, then Top and Bottom.
/// </summary>
public enum E_MapBranch
{
    None = 0,
    Top,
    Bottom,
}
