/*
 * Chooses a hostage's next step after an AttackPreparation delay. While the move-target index is
 * still inside the enemy component's AttackPoints, a HideChance roll picks hiding or moving. Once
 * the index has passed the last point, the hostage leaves instead.
 */
using UnityEngine;
using Prime31.StateKit;

public class HostageThinkingState : SKState<AgentAI> {

	protected float _endThinkTime;

    private EnemyComponet _enemyComponet;

	public HostageThinkingState()
	{
	}

    public override void onInitialized()
    {
        base.onInitialized();
        // reason reads AttackPoints through this cast, so the AI component is expected to be an
        // EnemyComponet.
        _enemyComponet = (_context.AiComponet as EnemyComponet);
    }

	public override void begin()
	{
        base.begin();
        _endThinkTime = TimeManager.GameTime + _context.AiComponet.AISetting.AttackPreparation;
	}

    protected bool IsHide
    {
        get
        {
            // Rolled fresh on each read; HideChance 0.25 hides about a quarter of the time.
            float rand = Random.Range(0f, 1f);
            return rand <= _context.AiComponet.AISetting.HideChance;
        }
    }

	public override void end()
	{
        base.end();
    }
    
    public override void reason()
	{
        base.reason();
        if (_endThinkTime < TimeManager.GameTime)
        {
            // For example, with three attack points, indices 0 to 2 keep the hostage moving or
            // hiding, and index 3 makes it leave.
            if (_context.CurrentMoveTargetIndex < _enemyComponet.AttackPoints.Length)
            {
                if (IsHide)
                {
                    _context.ChangeToAiHideState();
                }
                else
                {
                    _context.ChangeToAiMoveState();
                }
            }
            else
            {
                (_context as AgentHostage).OnAgentLeave();
                // Leaves once: a survivor's leave ends 2.5 s later.
                _endThinkTime = float.MaxValue;
            }
        }
    }
    
    public override void update(float deltaTime)
	{
	}

}
