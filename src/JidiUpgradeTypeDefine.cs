public enum JidiUpgradeTypeDefine
{
    /// <summary>
    /// Hp is 0 and the rest count up, so order matters if values are stored.
    /// </summary>
    Hp = 0,         //生命
    Attack,         //攻击
    CrystalSpeed,   //产能
    CrystalSlot,    //上料
}
