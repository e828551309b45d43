public enum PVPBlocDefine
{
    /// <summary>
    /// MinePlayer is 0, the default side.
    /// </summary>
    MinePlayer = 0,     // 自己玩家
    OtherPlayer         // 其他玩家
}
