using UnityEngine;
using Prime31.StateKit;

/// <summary>
/// Arrival at the agent's SpecialPoint: it turns to face the way the point faces, then thinks
/// again.
/// </summary>
public class AISpecialState : SKState<AgentAI>
{
    public AISpecialState()
    {
    }

    public override void begin()
    {
        base.begin();
        GameObject point = LevelManager.Instance.GetEnemyControlPoint(_context.SpecialPoint);
        _context.Transform.rotation = Quaternion.LookRotation(point.transform.forward);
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
