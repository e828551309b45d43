/// <summary>
/// A boss knocked down through its take-down parts: it stops, stays down for a while and offers
/// the player the close-combat takedown, then thinks again.
/// </summary>
public class EnemyTakeDownState : AIHideState
{
    /// <summary>
    /// Seconds down, as long as the takedown's slow motion.
    /// </summary>
    private const float TAKE_DOWN_DURATION = 5f;

    public EnemyTakeDownState()
    {
    }

    protected override float Duration => TAKE_DOWN_DURATION;

    public override void begin()
    {
        // Stops before the hide pose is set.
        _context.AiComponet.StopForceFire();
        if (_context.NavMeshAgent != null && _context.NavMeshAgent.enabled)
        {
            _context.NavMeshAgent.Stop();
        }
        base.begin();
        if (CloseCombatController.Instance)
        {
            CloseCombatController.Instance.ShowCloseCombat(_context as AgentEnemy);
        }
    }
}
