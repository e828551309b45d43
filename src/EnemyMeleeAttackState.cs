/// <summary>
/// The melee enemy's attack. Within reach of the melee point it offers the player the takedown
/// once per life (startCloseCombat) and strikes with its weapon bursts; out of reach it moves on.
/// </summary>
public class EnemyMeleeAttackState : EnemyAttackState
{
    private AgentEnemyMelee _melee;
    private bool _outOfReach;

    public EnemyMeleeAttackState()
    {
    }

    public override void onInitialized()
    {
        base.onInitialized();
        _melee = _context as AgentEnemyMelee;
    }

    public override void begin()
    {
        base.begin();
        _outOfReach = !_melee.CanAttack();
        if (!_outOfReach && !_melee.startCloseCombat)
        {
            _melee.startCloseCombat = CloseCombatController.Instance.ShowCloseCombat(_melee);
        }
    }

    public override void reason()
    {
        base.reason();
        if (_outOfReach)
        {
            _context.ChangeToAiMoveState();
        }
    }
}
