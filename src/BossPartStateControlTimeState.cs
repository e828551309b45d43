using Prime31.StateKit;

/// <summary>
/// A part step that lasts the step's Value in seconds of slow-motion game time.
/// </summary>
public class BossPartStateControlTimeState : SKState<AgentEnemy>
{
    private float _timeLeft;

    public override void begin()
    {
        base.begin();
        _timeLeft = _context.PartsStates.CurrentStep.Value;
    }

    public override void reason()
    {
        base.reason();
        _timeLeft -= TimeManager.DeltaTime(true);
        if (_timeLeft <= 0)
        {
            _machine.changeState<BossPartStateControlThinking>();
        }
    }

    public override void update(float deltaTime)
    {
    }
}
