/// <summary>
/// Crouches in cover for HideDuration, then thinks again.
/// </summary>
public class AIHideState : AITimedState
{
    public AIHideState()
    {
    }

    public override void begin()
    {
        base.begin();
        if (_context.Animator != null)
        {
            _context.Animator.SetBool(GlobalKeys.ANIMATOR_HASH_RUN, false);
            // Clearing stand-up is what crouches the agent for the hide.
            _context.Animator.SetBool(GlobalKeys.ANIMATOR_HASH_STAND_UP, false);
        }
    }

    public override void end()
    {
        base.end();
        if (_context.Animator != null)
        {
            // Stands the agent up again on leaving, whichever state comes next.
            _context.Animator.SetBool(GlobalKeys.ANIMATOR_HASH_STAND_UP, true);
        }
    }

    public override void reason()
    {
        base.reason();
        // The countdown runs here rather than in update; once Duration is used up, CountDown
        // changes to thinking.
        CountDown(TimeManager.DeltaTime(true));
    }

    public override void update(float deltaTime)
    {
    }
}
