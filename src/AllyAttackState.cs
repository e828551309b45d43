/// <summary>
/// An ally's attack: the bursts of its weapon order, like an enemy's, but a target killed during
/// the burst is replaced by the next one the ally finds; with none left it stops.
/// </summary>
public class AllyAttackState : EnemyAttackState
{
    public AllyAttackState()
    {
    }

    public override void update(float deltaTime)
    {
        if (!CanExit && (CurrentAttackTarget == null || !CurrentAttackTarget.IsAlive))
        {
            CurrentAttackTarget = DoGetShootTarget();
        }
        base.update(deltaTime);
    }
}
