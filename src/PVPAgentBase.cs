using System;
using System.Collections;
using com.lanbenex;
using GameDataEditor;
using Prime31.StateKit;
using UnityEngine;

/// <summary>
/// A fighter of a PvP match run by the PVP AI states: wakes, fires bursts at the opposing agent
/// with its PVPWeaponController, stays, and attacks again until one side dies.
/// </summary>
public class PVPAgentBase : Agent
{
	public AIComponent AIComponent { get; private set; }
	public SKStateMachine<PVPAgentBase> StateMachine { get; private set; }

	/// <summary>
	/// The enemy data row the scene gives this fighter (its HP, weapons and attack rhythm), used
	/// when nobody has set the AI component's setting.
	/// </summary>
	public string SettingKey;

	private PVPWeaponController _weaponController;

	protected override void Awake()
	{
		base.Awake();
		AIComponent = GetComponent<AIComponent>();
		_weaponController = GetComponent<PVPWeaponController>();
		EnemySetting setting;
		if (AIComponent.AISetting == null && !string.IsNullOrEmpty(SettingKey) && GDEDataManager.DataDictionary.TryGetCustom(SettingKey, out setting))
		{
			var other = AIComponent as PVPOtherPlayerComponet;
			if (other != null) other.EnemySetting = setting;
			else AIComponent.AISetting = setting;
		}
	}

	protected override void Start()
	{
		base.Start();
		MaxHP = AIComponent.AISetting.CurrentHP;
		_weaponController.LoadWeapons(AIComponent.AISetting.WeaponID);

		StateMachine = new SKStateMachine<PVPAgentBase>(this, new PVPWakeUpState());
		StateMachine.addState(new PVPAIAttackState());
		StateMachine.addState(new PVPAIStayState());
	}

	protected virtual void Update()
	{
		if (StateMachine != null)
		{
			StateMachine.update(TimeManager.DeltaTime(true));
		}
	}

	public virtual PVPAgentBase FindAttackTarget()
	{
		return null;
	}

	/// <summary>
	/// Runs the action after the delay (scaled time), unless this agent has died meanwhile.
	/// </summary>
	public void DelayRun(float seconds, Action action)
	{
		StartCoroutine(DelayRunCoroutine(seconds, action));
	}

	private IEnumerator DelayRunCoroutine(float seconds, Action action)
	{
		yield return new WaitForSeconds(seconds);
		if (IsAlive && StateMachine != null)
		{
			action();
		}
	}

	public void ChangeToStayState()
	{
		if (StateMachine != null)
		{
			StateMachine.changeState<PVPAIStayState>();
		}
	}

	public void ChangeToAttackState()
	{
		if (StateMachine != null)
		{
			StateMachine.changeState<PVPAIAttackState>();
		}
	}

	public void Fire(PVPAgentBase target)
	{
		_weaponController.Fire(target.BodyPosition);
	}

	public override void OnAgentDead()
	{
		base.OnAgentDead();
		StateMachine = null;
	}
}
