/*
 * Drives tanks and helicopters as enemies, picking the attack state from m_WarGearType. A
 * transport helicopter gets no attack state. Instead it registers itself with WaveEventManager,
 * advances its move target on each think, and on reaching attack points either moves the wave
 * index on or leaves the scene. Destroyed gear notifies any attached rope, hides its children and
 * spawns an explosion.
 */
using DG.Tweening;
using Prime31.StateKit;
using UnityEngine;
using PathologicalGames;

public class AgentEnemyWarGear : AgentEnemy {
	
	[System.Flags]
	public enum WarGear
	{
		Tank = 0,
		MilitaryHelicopter = 1,
		TransportHelicopter = 2
	}
	
	public WarGear m_WarGearType = WarGear.Tank;
	public Explosion m_Explosion;
	public NavMeshAgent NavAgent { get; set;}
	
	public Transform RelatedRope { get; set;}
	
	protected override void Awake()
	{
		base.Awake();
		NavAgent = GetComponent<NavMeshAgent>();
	}
	
	protected override void InitAiStateMachine()
	{	
		SetEnemySpawnPoint();
		StateMachine = new SKStateMachine<AgentAI>(this, new AIWakeUpState());
		StateMachine.addState(new EnemyWarGearThinkingState());
		
		if(m_WarGearType == WarGear.Tank)
		{
			StateMachine.addState(new EnemyTankAttackState());
		}
		else if(m_WarGearType == WarGear.MilitaryHelicopter)
		{
			StateMachine.addState(new EnemyHelicopterAttackState());
		}
		else if(m_WarGearType == WarGear.TransportHelicopter)
		{
			// A transport helicopter starts without a rope and becomes the event manager's current
			// helicopter.
			RelatedRope = null;
			WaveEventManager.Instance.HelicopterInstance = this.transform;
		}
		
		StateMachine.addState(new EnemyWarGearInjuredState());
		
		StateMachine.addState(new AIMoveState());
		StateMachine.addState(new AISpecialState());		
	}
	
	public override void ChangeToAiThinkState()
	{
		if(m_WarGearType == WarGear.TransportHelicopter)
		{
			CurrentMoveTargetIndex ++;
		}
		StateMachine.changeState<EnemyWarGearThinkingState>();
	}
	
	public override void ChangeToAiAttackState()
	{
		// Navigation is turned off for every gear type when attacking.
		NavAgent.enabled = false;
		if(m_WarGearType == WarGear.Tank)
		{
  			StateMachine.changeState<EnemyTankAttackState>();
		}
		else if(m_WarGearType == WarGear.MilitaryHelicopter)
		{
			StateMachine.changeState<EnemyHelicopterAttackState>();
		}
		else if(m_WarGearType == WarGear.TransportHelicopter)
		{
			// Both checks run, so a point that is both first and last advances the wave and also
			// removes the helicopter.
			if(this.EnemyComponet.IsAtFirstAttackPoint(transform))
			{
				WaveManager.Instance.CurrentWaveIndex ++;
			}
			
			if(this.EnemyComponet.IsAtLastAttackPoint(transform))
			{
				RemoveFromScene();
			}
		}
	}
	
	protected override void DoRemoveEnemy()
	{	
		WaveEventManager.Instance.HelicopterInstance = null;
		if(RelatedRope)
		{
			RelatedRope.GetComponent<RopeController>().OnHelicopterCrashed();
		}
		
		for(var i = 0; i < this.transform.childCount; i++)
		{
				this.transform.GetChild(i).gameObject.SetActive(false);
		}
		var obj = ProjectileEffectManager.Instance.GetExplosion(m_Explosion, this.transform.position + new Vector3(0f, 1.5f, 0f), Quaternion.identity);
		base.DoRemoveEnemy();
	}
	
	/// <summary>
	/// Leaves without destruction effects: it unregisters the helicopter, raises the dead event and
	/// returns the object to the pool after a 0.5-second delay.
	/// </summary>
	private void RemoveFromScene()
	{
		WaveEventManager.Instance.HelicopterInstance = null;
		if(AgentEnemy.AgentEnemies.ContainsKey(this.GameObject))
		{
			AgentEnemy.AgentEnemies.Remove(this.GameObject);
		}
		InvokeOnEnemyDead();
		PoolManager.Pools["POOL_WILL_DESTROY"].Despawn(transform, 0.5f);
	}
}
