/*
 * Sets up a shield enemy whose moving state is AIMoveAndRotateState instead of AIMoveState, and
 * sends move requests to that state. A take-down state is added only when part states exist.
 */
using UnityEngine;
using Prime31.StateKit;

public class AgentEnemyShield : AgentEnemy {
	
	protected override void InitAiStateMachine()
	{
		SetEnemySpawnPoint();
		CurrentMoveTargetIndex ++;
		StateMachine = new SKStateMachine<AgentAI>(this, new AIWakeUpState());
		StateMachine.addState(new EnemyThinkingState());
		StateMachine.addState(new EnemyAttackState());
		StateMachine.addState(new AIHideState());
		StateMachine.addState(new EnemyInjuredState());
		StateMachine.addState(new AIMoveAndRotateState());
		StateMachine.addState(new AISpecialState());
		if(PartsStates != null)
		{
			StateMachine.addState(new EnemyTakeDownState());
		}
	}
	
	public override void ChangeToAiMoveState()
	{
		StateMachine.changeState<AIMoveAndRotateState>();
	}
}
