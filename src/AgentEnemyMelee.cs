/*
 * A melee enemy that always targets the player and walks to a melee control point supplied by the
 * level. GetCurrentMoveTarget and CanAttack both store the chosen point in _currentMoveTarget, and
 * CanAttack reports true once the enemy is within 1 unit of it. Death also ends close combat
 * through the shared controller.
 */
using UnityEngine;
using Prime31.StateKit;
using com.lanbenex;

public class AgentEnemyMelee :  AgentEnemyAirJet {

	public bool startCloseCombat = false;
	public bool doCloseCombat = false;
	
	private Vector3 _currentMoveTarget;
	
	protected override void InitAiStateMachine()
	{
		SetEnemySpawnPoint();
		CurrentMoveTargetIndex ++;
		StateMachine = new SKStateMachine<AgentAI>(this, new AIWakeUpState());
		StateMachine.addState(new EnemyThinkingState());
		StateMachine.addState(new EnemyMeleeAttackState());
		StateMachine.addState(new AIHideState());
		StateMachine.addState(new EnemyInjuredState());
		StateMachine.addState(new AIMoveState());
		StateMachine.addState(new AISpecialState());
		// The take-down state is registered only when part states exist.
		if(PartsStates != null)
		{
			StateMachine.addState(new EnemyTakeDownState());
		}
	}
	
	public override Agent FindAttackTarget()
	{
		return AgentPlayer.Player;
	}
	
	public override Vector3 GetCurrentMoveTarget()
	{
		// A preset enemy that cannot move and has no special point stays where it is.
		if(IsPresetEnemy && !CanMove && string.IsNullOrEmpty(SpecialPoint))
		{
			return transform.position;
		}
		
		// InitAiStateMachine increments the index, so after setup this branch is taken whenever
		// the index was not below zero beforehand.
		if(CurrentMoveTargetIndex > 0)
		{
			GameObject meleeTarget = LevelManager.Instance.GetTargetMeleeControlPoint();
			if(meleeTarget != null)
			{
				_currentMoveTarget = meleeTarget.transform.position;
				return _currentMoveTarget;
			}
			_currentMoveTarget = transform.position;
			return _currentMoveTarget;
		}
		
		_currentMoveTarget = base.GetCurrentMoveTarget();
		return _currentMoveTarget;
	}
	
	public override void ChangeToAiAttackState()
	{
		if(StateMachine == null)
			return;
		StateMachine.changeState<EnemyMeleeAttackState>();
	}
	
	public bool CanAttack()
	{
		// Like the move target lookup, this stays put when there is no melee control point.
		GameObject meleeTarget = LevelManager.Instance.GetTargetMeleeControlPoint();
		_currentMoveTarget = meleeTarget != null ? meleeTarget.transform.position : transform.position;
		return Vector3.Distance(_currentMoveTarget, this.transform.position) < 1f;
	}
	
	protected override void OnSpawned()
	{
		base.OnSpawned();
		// Both flags restart as false on each spawn.
		startCloseCombat = doCloseCombat = false;
	}
	
	public override void OnAgentDead()
	{
		base.OnAgentDead();
		CloseCombatController.Instance.DoCloseCombat(false);
	}
}
