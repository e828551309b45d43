/// <summary>
/// Who a PlayerMoveForward wave event moves, passed as its number in the event's param: the player
/// with the allies, or the allies only.
/// </summary>
public enum MoveForwardType
{
    Player = 0,
    Ally = 1,
}
