/*
 * Sets up an air-jet enemy whose moving state is AIMoveAndAttackState, and routes every move
 * request to that state. The take-down state is added only when part states are present.
 */
using UnityEngine;
using Prime31.StateKit;

public class AgentEnemyMoveAttack : AgentEnemyAirJet  {

	protected override void InitAiStateMachine()
	{
		SetEnemySpawnPoint();
		CurrentMoveTargetIndex ++;
		StateMachine = new SKStateMachine<AgentAI> (this, new AIWakeUpState ());
		StateMachine.addState (new EnemyThinkingState ());
		StateMachine.addState (new EnemyAttackState ());
		StateMachine.addState (new AIHideState ());
		StateMachine.addState (new EnemyInjuredState ());
		StateMachine.addState (new AIMoveAndAttackState ());
		StateMachine.addState (new AISpecialState ());
		if(PartsStates != null)
		{
			StateMachine.addState(new EnemyTakeDownState());
		}
	}

	public override void ChangeToAiMoveState()
	{
		StateMachine.changeState<AIMoveAndAttackState>();
	}
}
