/// <summary>
/// The military helicopter's attack: it turns to the target and fires the bursts of its weapon
/// order like a soldier, without cover (it always shoots from where it hovers).
/// </summary>
public class EnemyHelicopterAttackState : EnemyAttackState
{
    public EnemyHelicopterAttackState()
    {
    }

    public override void begin()
    {
        base.begin();
        if (CurrentAttackTarget != null && CurrentAttackTarget.IsAlive)
        {
            CanExit = false;
            Status = AttackStatus.Stand;
        }
    }
}
