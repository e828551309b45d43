using UnityEngine;
using Prime31.StateKit;

/// <summary>
/// The allies' thinking: away from its move target the agent moves there; otherwise, every
/// AttackPreparation seconds, it attacks when it has a target and keeps thinking when it has none.
/// </summary>
public class AIThinkingState : SKState<AgentAI>
{
    protected float _endThinkTime;

    public AIThinkingState()
    {
    }

    public override void begin()
    {
        base.begin();
        _endThinkTime = TimeManager.GameTime + _context.AiComponet.AISetting.AttackPreparation;
    }

    public override void reason()
    {
        base.reason();
        if (_endThinkTime >= TimeManager.GameTime)
        {
            return;
        }
        // Ground-plane distance, so a flying drone (whose target is its own position) stays.
        Vector3 offset = _context.GetCurrentMoveTarget() - _context.Transform.position;
        offset.y = 0;
        if (offset.magnitude > 0.5f)
        {
            _context.ChangeToAiMoveState();
        }
        else if (_context.FindAttackTarget() != null)
        {
            _context.ChangeToAiAttackState();
        }
        else
        {
            _endThinkTime = TimeManager.GameTime + _context.AiComponet.AISetting.AttackPreparation;
        }
    }

    public override void update(float deltaTime)
    {
    }
}
