/*
 * Generic enemy pause state: it waits 0.8 seconds of game time after entering, then rolls once to
 * choose attack or move. The roll passes when a uniform value in [0,1] is at most
 * AISetting.Aggressivity. For example, aggressivity 0.3 attacks about 30% of the time.
 */
using UnityEngine;
using Prime31.StateKit;

public class EnemyThinkingState : SKState<AgentAI> {

	protected float _endThinkTime;

	public EnemyThinkingState()
	{
	}

    public override void onInitialized()
    {
        base.onInitialized();
    }

	public override void begin()
	{
        base.begin();
        _endThinkTime = TimeManager.GameTime + 0.8f;
	}

    protected bool AttackAgain
    {
        get
        {
            // A fresh value is drawn on every read; the float overload of Random.Range includes
            // both ends.
            float rand = Random.Range(0f, 1f);
            return rand <= _context.AiComponet.AISetting.Aggressivity;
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
            if (AttackAgain)
            {
                _context.ChangeToAiAttackState();
            }
            else
            {
                _context.ChangeToAiMoveState();
            }
        }
    }
    
    public override void update(float deltaTime)
	{
	}

}
