using Prime31.StateKit;

/// <summary>
/// Crouches in cover for HideDuration, then thinks again.
/// </summary>
public class AIHideState : SKState<AgentAI>
{
    protected float _durationLeft;

    public AIHideState()
    {
    }

    public override void begin()
    {
        base.begin();
        _durationLeft = _context.AiComponet.AISetting.HideDuration;
        if (_context.Animator != null)
        {
            _context.Animator.SetBool(GlobalKeys.ANIMATOR_HASH_RUN, false);
            _context.Animator.SetBool(GlobalKeys.ANIMATOR_HASH_STAND_UP, false);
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
        // A zero or negative HideDuration leaves on the first reason tick.
        if (_durationLeft <= 0)
        {
            _context.ChangeToAiThinkState();
        }
    }

    public override void update(float deltaTime)
    {
    }
}
