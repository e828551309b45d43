using Prime31.StateKit;

/// <summary>
/// Starts the next step of the boss's part sequence; after the last one it stays here.
/// </summary>
public class BossPartStateControlThinking : SKState<AgentEnemy>
{
    public override void reason()
    {
        base.reason();
        BossPartsStates parts = _context.PartsStates;
        if (parts.CurrentStateSequenceIndex + 1 >= parts.Sequence.Length)
        {
            return;
        }
        parts.CurrentStateSequenceIndex++;
        if (parts.CurrentStep.Type == BossPartsStates.StepType.HP)
        {
            _machine.changeState<BossPartStateControlHPState>();
        }
        else
        {
            _machine.changeState<BossPartStateControlTimeState>();
        }
    }

    public override void update(float deltaTime)
    {
    }
}
