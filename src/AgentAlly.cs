using System.Collections;
using com.lanbenex;
using Prime31.StateKit;
using UnityEngine;

/// <summary>
/// Battle ally: stands at its ally control point (or its SpecialPoint), fights the enemies and
/// tells the others through "AllyLivingStateChange" when it joins or dies.
/// </summary>
public class AgentAlly : AgentAI
{
	public AllyComponent AllyComponent { get; private set; }

	/// <summary>
	/// Slot of the ally: 0 and 1 for the equipped allies, 3 for reinforcements.
	/// </summary>
	public int AllyIndex { get; set; }

	protected override void Awake()
	{
		base.Awake();
		AgentType = E_AgentType.Ally;
		AllyComponent = GetComponent<AllyComponent>();
	}

	protected override void Start()
	{
		base.Start();
		Init();
	}

	protected virtual void Init()
	{
	}

	protected override IEnumerator SpawnCoroutine()
	{
		yield return StartCoroutine(base.SpawnCoroutine());
		Messenger.Broadcast("AllyLivingStateChange");
	}

	protected override void InitAiStateMachine()
	{
		StateMachine = new SKStateMachine<AgentAI>(this, new AIThinkingState());
		StateMachine.addState(new AllyAttackState());
		StateMachine.addState(new AIHideState());
		StateMachine.addState(new AIInjuredState());
		StateMachine.addState(new AIMoveState());
		StateMachine.addState(new AISpecialState());
		StateMachine.addState(new AIGatheringState());
	}

	public override void ChangeToAiAttackState()
	{
		if (StateMachine != null)
		{
			StateMachine.changeState<AllyAttackState>();
		}
	}

	/// <summary>
	/// The camera turns to this ally (an ally advance).
	/// </summary>
	public void BeObserving()
	{
		FPSCameraLockTarget.LookAtAlly(this);
	}

	public override Vector3 GetCurrentMoveTarget()
	{
		GameObject point = string.IsNullOrEmpty(SpecialPoint)
			? LevelManager.Instance.GetAlliesControlPoint(AllyIndex)
			: LevelManager.Instance.GetEnemyControlPoint(SpecialPoint);
		return point.transform.position;
	}

	/// <summary>
	/// The nearest living enemy; none while the preset enemies are not woken or once this ally is dead.
	/// </summary>
	public override Agent FindAttackTarget()
	{
		if (AgentEnemy.IsPresetEnemy || !IsAlive)
		{
			return null;
		}
		Agent target = null;
		float best = float.MaxValue;
		foreach (AgentEnemy enemy in AgentEnemy.AgentEnemies.Values)
		{
			float distance = (enemy.Transform.position - Transform.position).sqrMagnitude;
			if (enemy.IsAlive && distance < best)
			{
				best = distance;
				target = enemy;
			}
		}
		return target;
	}

	public override void OnAgentDead()
	{
		base.OnAgentDead();
		if (Animator)
		{
			Animator.SetTrigger(GlobalKeys.ANIMATOR_HASH_DYING);
		}
		Messenger.Broadcast("AllyLivingStateChange");
	}
}
