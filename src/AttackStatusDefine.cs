/// <summary>
/// Values start at 1, so the default 0 is not a member.
/// </summary>
public enum AttackStatusDefine
{
    NoneAttack = 1,    //不攻击
    PauseAttack,     //暂停攻击
    Attacking,      //正在攻击
}
