/*
 * Chooses a war-gear agent's next step after an AttackPreparation delay. A passed aggressivity
 * roll disables the NavMesh agent and enters the attack state that matches the vehicle type.
 * Otherwise the NavMesh agent is re-enabled and the agent returns to AIMoveState.
 */
using UnityEngine;
using Prime31.StateKit;

public class EnemyWarGearThinkingState : SKState<AgentAI> {

	protected float _endThinkTime;

    private AgentEnemyWarGear _enemyWG;

	public EnemyWarGearThinkingState()
	{
	}

    public override void onInitialized()
    {
        base.onInitialized();
        // reason relies on this cast result for NavAgent and m_WarGearType without a null check.
        _enemyWG = _context as AgentEnemyWarGear;
    }

	public override void begin()
	{
        base.begin();
        _endThinkTime = TimeManager.GameTime + _context.AiComponet.AISetting.AttackPreparation;
	}

    protected bool AttackAgain
    {
        get
        {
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
                // The NavMesh agent is turned off before attacking so it does not move while the
                // attack state aims.
                _enemyWG.NavAgent.enabled = false;
                // For a war-gear type other than these two, no state change happens. The agent
                // stays here and rolls again on the next tick, since the think time has already
                // passed.
                if (_enemyWG.m_WarGearType == AgentEnemyWarGear.WarGear.Tank)
                {
                    _machine.changeState<EnemyTankAttackState>();
                }
                else if (_enemyWG.m_WarGearType == AgentEnemyWarGear.WarGear.MilitaryHelicopter)
                {
                    _machine.changeState<EnemyHelicopterAttackState>();
                }
            }
            else
            {
                _enemyWG.NavAgent.enabled = true;
                _machine.changeState<AIMoveState>();
            }
        }
    }
    
    public override void update(float deltaTime)
	{
	}

}
