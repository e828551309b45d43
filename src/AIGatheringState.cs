using Prime31.StateKit;

/// <summary>
/// Arrival at the agent's GatheringItem: the item is gathered, which lets the player move on,
/// and the agent thinks again.
/// </summary>
public class AIGatheringState : SKState<AgentAI>
{
    public AIGatheringState()
    {
    }

    public override void begin()
    {
        base.begin();
        _context.GatheringItem.IsDone = true;
    }

    public override void reason()
    {
        base.reason();
        _context.ChangeToAiThinkState();
    }

    public override void update(float deltaTime)
    {
    }
}
