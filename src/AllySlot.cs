/// <summary>
/// Ally slot choice, where Null (0) is the default, as in IModelState.Equip.
/// </summary>
public enum AllySlot
{
    Null = 0,
    Left,
    Right,
}
