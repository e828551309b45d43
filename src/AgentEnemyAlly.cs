/*
 * An enemy variant whose kill bookkeeping, state set and death handling differ from the base
 * enemy. Removal updates the shared enemy registry and the kill counters, then raises the dead
 * event. After death the state machine is dropped, so later attack-state requests do nothing.
 */
using UnityEngine;
using Prime31.StateKit;

public class AgentEnemyAlly : AgentEnemy {

	protected override void Start()
	{
		ExplosionTargets = GetComponentsInChildren<HitZone>();
	}
	
	protected override void DoRemoveEnemy()
	{
		if(AgentEnemies.ContainsKey(this.GameObject))
		{
			if(AgentEnemies[this.GameObject].AiComponet.AISetting.Marked)
			{
				MarkedEnemiesKilledCount ++;
			}
			AgentEnemies.Remove(this.GameObject);
			// A negative count restarts at 1 instead of counting up from below zero; for example,
			// -3 becomes 1, while 3 becomes 4.
			if(EnemiesKilledCount < 0){
				EnemiesKilledCount = 1;
			}else{
				EnemiesKilledCount ++;
			}
		}
		InvokeOnEnemyDead();
	}
	
	protected override void InitAiStateMachine()
	{
		SetEnemySpawnPoint();
		CurrentMoveTargetIndex ++;
		StateMachine = new SKStateMachine<AgentAI>(this, new AIWakeUpState());
		StateMachine.addState(new EnemyThinkingState());
		StateMachine.addState(new EnemyAttackState());
		StateMachine.addState(new AIHideState());
		StateMachine.addState(new EnemyInjuredState());
		StateMachine.addState(new AIMoveState());
		StateMachine.addState(new AISpecialState());
	}
	
	public override void ChangeToAiAttackState()
	{
		if(StateMachine == null)
			return;
		if(IsPresetEnemy)
		{
			StateMachine.changeState<EnemyThinkingState>();
		}
		else
		{
			StateMachine.changeState<EnemyAttackState>();
		}
	}
	
	
	public override void OnAgentDead()
	{
		base.OnAgentDead();
		StateMachine = null;
		GetComponent<Animator>().SetTrigger(GlobalKeys.ANIMATOR_HASH_DYING);
	}
}
