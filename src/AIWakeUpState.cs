using Prime31.StateKit;

/// <summary>
/// The first state of a spawned unit: on the first update it sets off for its move target. It
/// is the machine's initial state, so nothing happens in begin, which runs before the other
/// states are added.
/// </summary>
public class AIWakeUpState : SKState<AgentAI>
{
    public AIWakeUpState()
    {
    }

    public override void reason()
    {
        base.reason();
        _context.ChangeToAiMoveState();
    }

    public override void update(float deltaTime)
    {
    }
}
