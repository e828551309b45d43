// The HUD Text asset's own file (its text directions), moved from src/ to stand beside the bl_HUDText stand-in.
public enum bl_Guidance
{
    /// <summary>
    /// Up is 0. Eight directions, with the diagonal ones last.
    /// </summary>
    Up,
    Down,
    Left,
    Right,
    LeftUp,
    RightUp,
    LeftDown,
    RightDown,
}
