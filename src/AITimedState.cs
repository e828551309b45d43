using Prime31.StateKit;

/// <summary>
/// A state that lasts Duration seconds from begin, then thinks again; subclasses choose where
/// to call CountDown.
/// </summary>
public abstract class AITimedState : SKState<AgentAI>
{
    protected float _durationLeft;

    /// <summary>
    /// Seconds the state lasts, read on begin: the setting's HideDuration unless overridden.
    /// </summary>
    protected virtual float Duration => _context.AiComponet.AISetting.HideDuration;

    public override void begin()
    {
        base.begin();
        _durationLeft = Duration;
    }

    /// <summary>
    /// Takes seconds off the time left; once none is left (at once for a Duration of zero or
    /// less), thinks again.
    /// </summary>
    protected void CountDown(float seconds)
    {
        _durationLeft -= seconds;
        if (_durationLeft <= 0)
        {
            _context.ChangeToAiThinkState();
        }
    }
}
