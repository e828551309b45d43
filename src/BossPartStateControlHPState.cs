using Prime31.StateKit;

/// <summary>
/// A part step that lasts until the boss's HP falls to the step's fraction of MaxHP.
/// </summary>
public class BossPartStateControlHPState : SKState<AgentEnemy>
{
    public override void reason()
    {
        base.reason();
        if (_context.CurrentHPPercent <= _context.PartsStates.CurrentStep.Value)
        {
            _machine.changeState<BossPartStateControlThinking>();
        }
    }

    public override void update(float deltaTime)
    {
    }
}
