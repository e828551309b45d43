/*
 * Drives a pooled AI agent: Awake caches the animator, nav agent and its base speed, and OnSpawned
 * waits one frame before setting HP and building the state machine. Each Update rescales animation
 * and movement by the global time scale, then ticks the state machine with scaled delta time. The
 * ChangeTo methods are the shared way to switch states, and each does nothing while StateMachine
 * is null, which is before the spawn coroutine finishes or after a non-ally dies. Subclasses
 * override the move-target and attack-target hooks and may replace the set of states.
 */
using System;
using System.Collections;
using Prime31.StateKit;
using PathologicalGames;
using UnityEngine;
using com.lanbenex;

public class AgentAI : Agent
{
	public string SpecialPoint = string.Empty;
	private float _navMeshAgentSpeed;
	private bool _isSlow;
	public virtual int CurrentMoveTargetIndex { get; set; }
	public AIComponent AiComponet { get; private set; }
	public SKStateMachine<AgentAI> StateMachine { get; protected set; }
	public Vector3 SpawnPoint { get; protected set; }
	public Animator Animator { get; protected set; }
	public NavMeshAgent NavMeshAgent { get; protected set; }
	public bool IsInjured { get; set; }
	public bool HasInitializeTag { get; set; }
	public GatheringItem GatheringItem { get; protected set; }

	protected override void Awake()
	{
		base.Awake();
		_isSlow = false;
		AiComponet = GetComponent<AIComponent>();
		Animator = GetComponent<Animator>();
		NavMeshAgent = GetComponent<NavMeshAgent>();
		// The unscaled speed is kept so slow-motion scaling always multiplies from the original
		// value and never compounds.
		_navMeshAgentSpeed = NavMeshAgent != null ? GetComponent<NavMeshAgent>().speed : 0f;
	}

	protected virtual void OnSpawned()
	{
		StartCoroutine(SpawnCoroutine());
	}

	protected virtual void OnDespawned()
	{
	}

	public override void OnAgentDead()
	{
		base.OnAgentDead();

		// Allies keep their state machine on death; every other agent drops it, so Update stops
		// ticking and state changes become no-ops.
		if (this is AgentAlly)
		{
			return;
		}

		StateMachine = null;
	}

	protected virtual IEnumerator SpawnCoroutine()
	{
		// Waiting to the end of the frame lets other components finish their spawn setup before
		// AISetting is read.
		yield return new WaitForEndOfFrame();

		CurrentMoveTargetIndex = 0;
		MaxHP = AiComponet.AISetting.CurrentHP;

		InitAiStateMachine();

		yield return 0;
	}

	protected virtual void InitAiStateMachine()
	{
		// The machine starts in the thinking state; the other states are registered so changeState
		// can find them by type.
		StateMachine = new SKStateMachine<AgentAI>(this, new AIThinkingState());
		StateMachine.addState(new AIAttackState());
		StateMachine.addState(new AIHideState());
		StateMachine.addState(new AIInjuredState());
		StateMachine.addState(new AIMoveState());
		StateMachine.addState(new AISpecialState());
		StateMachine.addState(new AIGatheringState());
	}

	protected virtual void Update()
	{
		// Slow motion: at TimeScale 0.5 a base speed of 3.5 becomes 1.75. When the scale returns
		// to 1 or above, speeds are restored once and the flag clears, so normal-speed frames skip
		// this work.
		if (_isSlow && TimeManager.TimeScale >= 1)
		{
			if (Animator != null)
			{
				Animator.speed = TimeManager.TimeScale;
			}

			if (NavMeshAgent != null)
			{
				NavMeshAgent.speed = _navMeshAgentSpeed * TimeManager.TimeScale;
			}

			_isSlow = false;
		}
		else if (TimeManager.TimeScale < 1)
		{
			if (Animator != null)
			{
				Animator.speed = TimeManager.TimeScale;
			}

			if (NavMeshAgent != null)
			{
				NavMeshAgent.speed = _navMeshAgentSpeed * TimeManager.TimeScale;
			}

			_isSlow = true;
		}

		if (StateMachine != null)
		{
			// Passing true to DeltaTime makes states advance on the scaled clock, in step with the
			// slowed movement.
			StateMachine.update(TimeManager.DeltaTime(true));
		}
	}

	public virtual void ChangeToAiThinkState()
	{
		if (StateMachine != null)
		{
			StateMachine.changeState<AIThinkingState>();
		}
	}

	public virtual void ChangeToAiAttackState()
	{
		if (StateMachine != null)
		{
			StateMachine.changeState<AIAttackState>();
		}
	}

	public virtual void ChangeToAiHideState()
	{
		if (StateMachine != null)
		{
			StateMachine.changeState<AIHideState>();
		}
	}

	public virtual void ChangeToAiInjuredState()
	{
		if (StateMachine != null)
		{
			StateMachine.changeState<AIInjuredState>();
		}
	}

	public virtual void ChangeToAiMoveState()
	{
		if (StateMachine != null)
		{
			StateMachine.changeState<AIMoveState>();
		}
	}

	public virtual void ChangeToAiSpecialState()
	{
		if (StateMachine != null)
		{
			StateMachine.changeState<AISpecialState>();
		}
	}

	public virtual void ChangeToAiGatheringState()
	{
		if (StateMachine != null)
		{
			StateMachine.changeState<AIGatheringState>();
		}
	}

	public virtual void ChangeToPointDaijiState(Action changeState)
	{
		if (StateMachine != null)
		{
			// 判断是指路待机动作是否存在,不存在直接跳转至指定动作
			if (!Animator.HasState(0, Animator.StringToHash("point_daiji")))
			{
				changeState();
			}
			else
			{
				ZombiePointDaijiState pointDaijiState = StateMachine.changeState<ZombiePointDaijiState>();
				// The pointing state receives the callback so it can make the follow-up change
				// itself.
				pointDaijiState.ChangeState = changeState;
			}
		}
	}

	public virtual void OnMovePathComplete()
	{
	}

	/// <summary>
	/// The default target is the world origin; subclasses supply real targets.
	/// </summary>
	public virtual Vector3 GetCurrentMoveTarget()
	{
		return Vector3.zero;
	}

	public virtual Agent FindAttackTarget()
	{
		return null;
	}
}
