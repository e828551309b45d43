/// <summary>
/// ID
/// </summary>
public enum E_AgentType {
    /// <summary>
    /// Player is 0, so an unset agent type reads as Player.
    /// </summary>
    Player = 0,
    /// <summary>
    /// 敌人
    /// </summary>
    Enemy = 1,
    /// <summary>
    /// 盟友
    /// </summary>
    Ally = 2,
    /// <summary>
    /// 幸存者
    /// </summary>
    Survivor = 3,
}
