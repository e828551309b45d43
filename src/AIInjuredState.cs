/// <summary>
/// Stands hurt for HideDuration, then thinks again; leaving clears IsInjured so the next injury
/// can react.
/// </summary>
public class AIInjuredState : AITimedState
{
    public AIInjuredState()
    {
    }

    public override void begin()
    {
        base.begin();
        if (_context.NavMeshAgent != null && _context.NavMeshAgent.enabled)
        {
            _context.NavMeshAgent.Stop();
        }
        if (_context.Animator != null)
        {
            _context.Animator.SetBool(GlobalKeys.ANIMATOR_HASH_RUN, false);
        }
    }

    public override void end()
    {
        base.end();
        _context.IsInjured = false;
    }

    /// <summary>
    /// Subclasses that count down in reason override this with an empty update.
    /// </summary>
    public override void update(float deltaTime)
    {
        CountDown(deltaTime);
    }
}
