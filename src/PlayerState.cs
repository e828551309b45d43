/// <summary>
/// 角色状态
/// </summary>
public enum PlayerState {
    /// <summary>
    /// Default is 0, so an unset state reads as Default.
    /// </summary>
    Default = 0,
    Crouch = 1,
    StandUp = 2,
    Running = 3,
    Transition = 4,
}
