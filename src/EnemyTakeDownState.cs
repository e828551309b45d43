using Prime31.StateKit;

/// <summary>
/// A boss knocked down through its take-down parts: it stops, stays down for a while and offers
/// the player the close-combat takedown, then thinks again.
/// </summary>
public class EnemyTakeDownState : SKState<AgentAI>
{
    /// <summary>
    /// Seconds down, as long as the takedown's slow motion.
    /// </summary>
    private const float TAKE_DOWN_DURATION = 5f;

    private float _durationLeft;

    public EnemyTakeDownState()
    {
    }

    public override void begin()
    {
        base.begin();
        _durationLeft = TAKE_DOWN_DURATION;
        _context.AiComponet.StopForceFire();
        if (_context.NavMeshAgent != null && _context.NavMeshAgent.enabled)
        {
            _context.NavMeshAgent.Stop();
        }
        if (_context.Animator != null)
        {
            _context.Animator.SetBool(GlobalKeys.ANIMATOR_HASH_RUN, false);
            _context.Animator.SetBool(GlobalKeys.ANIMATOR_HASH_STAND_UP, false);
        }
        if (CloseCombatController.Instance)
        {
            CloseCombatController.Instance.ShowCloseCombat(_context as AgentEnemy);
        }
    }

    public override void end()
    {
        base.end();
        if (_context.Animator != null)
        {
            _context.Animator.SetBool(GlobalKeys.ANIMATOR_HASH_STAND_UP, true);
        }
    }

    public override void reason()
    {
        base.reason();
        _durationLeft -= TimeManager.DeltaTime(true);
        if (_durationLeft <= 0)
        {
            _context.ChangeToAiThinkState();
        }
    }

    public override void update(float deltaTime)
    {
    }
}
