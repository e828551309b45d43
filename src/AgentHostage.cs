/*
 * A hostage AI agent takes hits from melee, projectiles and explosions and funnels them into
 * TakeDamage. TakeDamage recalculates HP, then either moves the hostage into its injured state
 * once it drops below half HP, or handles its death. A death caused by the player costs the player
 * cash, turns on the ragdoll and returns the object to a pool. OnAgentLeave is the rescue exit: it
 * does the same death bookkeeping without the ragdoll and records a rescue. Live hostages are kept
 * in a static map from spawn to despawn, and FocusOn pans a cloned camera toward one of them.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using PathologicalGames;
using DG.Tweening;
using com.lanbenex;
/// <summary>
/// AI Hostage 人質
/// </summary>
public class AgentHostage : AgentAI {

	/// <summary>
	/// Filled in OnSpawned and emptied in DoRemoveEnemy and OnDespawned. Dictionary.Add throws if
	/// the GameObject is already a key, so every spawn must be matched by a despawn.
	/// </summary>
	public static Dictionary<GameObject, AgentHostage> AgentUnits = new Dictionary<GameObject, AgentHostage>();

	public EnemyComponet EnemyComponet { get; set; }
		
	/// <summary>
	/// Once set, the injured state change in OnAgentTakeDamage can happen only once per hostage.
	/// </summary>
	protected bool isInjured;
	/// <summary>
	/// Ratio of current HP to the configured HP, compared against 0.5 in OnAgentTakeDamage.
	/// </summary>
	public float CurrentHpPercent { get { return this.CurrentHP / this.AiComponet.AISetting.CurrentHP; } }


	// --------------------------------------
	#region Unity functions
	// --------------------------------------

	public override bool IsValidHit(Agent attacker)
	{
		// Every attacker is accepted here; friend filtering happens later, and only in OnMeleeHit.
		return true;
	}

	// Damage 近戰傷害
	public override void OnHitZoneMeleeDamage(HitZone zone, DamageData data)
	{
		if (!IsAlive) return;
		// Melee always counts as a body hit and skips the head lookup in GetBodyPart.
		OnMeleeHit(zone, data, E_BodyPart.Body, false);
	}
	

	// Hit [Type 1/2] 射擊傷害
	public override void OnHitZoneProjectileHit(HitZone zone, Projectile proj, HitInfo info)
	{
		if (!IsAlive) return;
		E_BodyPart bodyPart = GetBodyPart(zone);
		this.OnProjectileHit(proj, zone, bodyPart, false);
	}

	// Explode 爆炸
	public override void OnHitZoneRangeDamage(HitZone zone, Agent attacker, float damage, Vector3 impulse, float exploForce, Vector3 exploPosition, float exploRadius, string wpnId, E_DamageType wpnType)
	{
		if (!IsAlive) return;
		E_BodyPart bodyPart = GetBodyPart(zone);

		// Explosions only hurt through body zones; a zone whose name contains HEAD takes no range
		// damage.
		if (bodyPart == E_BodyPart.Body)
		{
			OnReceiveRangeDamage(zone, attacker, damage, impulse, exploForce, exploPosition, exploRadius, wpnId, wpnType);
		}
	}

	// --------------------------------------

	protected override void Awake()
	{
		base.Awake();
		EnemyComponet = GetComponent<EnemyComponet>();
	}
	#endregion

	// --------------------------------------

	#region Public functions

	protected override void InitAiStateMachine()
	{
		// SpawnPoint is read from the current attack point before any state is created.
		SetEnemySpawnPoint();
		StateMachine = new Prime31.StateKit.SKStateMachine<AgentAI>(this, new AIWakeUpState());
		StateMachine.addState(new HostageThinkingState());
		StateMachine.addState(new AIHideState());
		StateMachine.addState(new HostageInjuredState());
		StateMachine.addState(new AIMoveState());
		StateMachine.addState(new AISpecialState());
	}

	protected virtual void SetEnemySpawnPoint()
	{
		SpawnPoint = GetCurrentMoveTarget();
	}


	public override void ChangeToAiThinkState()
	{
		// Think and attack requests both lead to HostageThinkingState, so a hostage never enters
		// an attack state.
		StateMachine.changeState<HostageThinkingState>();
	}

	public override void ChangeToAiAttackState()
	{
		StateMachine.changeState<HostageThinkingState>();
	}

	public override Vector3 GetCurrentMoveTarget() {
		// Relies on EnemyComponet, which is fetched in Awake, having an attack point at
		// CurrentMoveTargetIndex.
		return EnemyComponet.GetAttackPoint(CurrentMoveTargetIndex).transform.position;
	}

	protected override void OnSpawned()
	{
		AgentUnits.Add(GameObject, this);
		base.OnSpawned();
	}

	protected override IEnumerator SpawnCoroutine()
	{
		// The base spawn must finish first. Disabling the ragdoll then makes the rigidbodies
		// kinematic and re-enables the Animator that the IK depends on.
		yield return StartCoroutine(base.SpawnCoroutine());

		// 因為模型加入IK所以必須先啟動Animator才能寫入骨架位置
		DoDisableRigidoll();
		
	}

	protected override void OnDespawned()
	{
		base.OnDespawned();
		// DoRemoveEnemy removes the entry before despawning, so the key may already be gone here.
		if (AgentUnits.ContainsKey(GameObject))
			AgentUnits.Remove(GameObject);
	}

	public void OnDestroy()
	{
		// Destroying the object runs the same cleanup, so the static map never holds destroyed
		// objects.
		OnDespawned();
	}

	protected override void Update () {
		base.Update();
		
	}
	#endregion

	// --------------------------------------

	#region Protected funcitons - Send Damage

	// melee attack by player or agent
	public override void OnMeleeHit(HitZone zone, DamageData data, E_BodyPart bodyPart = E_BodyPart.Body, bool bodyPartDestroyed = false)
	{
		// check if is friend
		if (IsAlive && !IsFriend(data.Attacker))
		{
			float damage = data.Damage;
			TakeDamage(data.Attacker, damage, null, data.Impulse, data.WeaponID, data.WeaponType, bodyPart, bodyPartDestroyed);
		}
	}


	// bullet hit agent
	public override void OnProjectileHit(Projectile projectile, HitZone hitZone = null, E_BodyPart bodyPart = E_BodyPart.Body, bool bodyPartDestroyed = false)
	{
		if (IsAlive)
		{
			// set damage
			float damage = projectile.Damage;

			// kill by "MELEE"
			bool isMelee = projectile.ProjectileBulletName.EndsWith("/Melee");
			// Bullets whose name ends in "/Melee" ignore the hit zone modifier. For example, 20
			// damage on a zone with a modifier of 2 deals 40, or 20 if the bullet is melee.
			if (!isMelee)
				damage *= hitZone.DamageModifier;

			// tak damage
			TakeDamage(projectile.Agent, damage, projectile.Transform, projectile.Transform.forward * projectile.Impuls, projectile.WeaponID, projectile.DamageType, bodyPart, bodyPartDestroyed);

			// show damage msg
			ShowDamageMessage(projectile.Agent, damage, hitZone.transform, 99);


			// disable the hit
			projectile.hitProcessed = true;
		}
	}

	// bullet explode and damage on Agent
	public override void OnReceiveRangeDamage(HitZone zone, Agent attacker, float damage, Vector3 impuls, float exploForce, Vector3 exploPosition, float exploRadius, string weaponId, E_DamageType damageType)
	{
		if (IsAlive)
		{
			// take damage
			TakeDamage(attacker, damage, null, impuls, weaponId, damageType, E_BodyPart.Body);
		}
	}
	#endregion

	#region Protected functions - Damage Process

	/// <summary>
	/// CalcArmorAndHp runs first, so IsAlive already reflects this hit when the branch below is
	/// chosen.
	/// </summary>
	protected override void TakeDamage(Agent inAttacker, float inDamage, Transform inHitTransform, Vector3 inImpulse, string inWeaponId, E_DamageType damageType, E_BodyPart bodyPart = E_BodyPart.Body, bool bodyPartDestroyed = false)
	{
		// get hp & armor
		CalcArmorAndHp(inDamage);

		// if alive
		if (IsAlive)
		{
			if (inAttacker.AgentType == E_AgentType.Player)
			{
				// The hit tip only appears when the player is the attacker.
				UITipsManager.Instance.HitTips.SetTips(CentralTips.Type.HitTip, 0);
			}
			OnAgentTakeDamage();
		}
		else
		{
			// Hostage被打死會扣錢
			if(inAttacker.AgentType == E_AgentType.Player)
			{
				DEBUG.LogError("Minus 30% Cash From Player");
				// Only the player pays for a hostage's death, through MultiplyPlayerCash with
				// -0.3. Kills by other agents cost nothing.
				GameManager.MultiplyPlayerCash(-0.3f);
			}

			OnAgentDead();
		}
	}


	public override void OnAgentDead()
	{
		base.OnAgentDead();
		// The ragdoll is enabled after the base death handling and before the object is despawned.
		DoEnableRigidoll();
		DoRemoveEnemy();
	}

	public virtual void OnAgentLeave()
	{
		// Leaving reuses the base death bookkeeping but skips the ragdoll, and counts one rescued
		// hostage.
		base.OnAgentDead();
		DoRemoveEnemy();
		DataCollector.Collect(DataType.RescueHostage, 1);
	}

	protected override void OnAgentTakeDamage()
	{
		base.OnAgentTakeDamage();

		// Triggers at most once, on the first hit that leaves HP below half.
		if (!isInjured && this.CurrentHpPercent < 0.5f)
		{	
			isInjured = true;
			StateMachine.changeState<HostageInjuredState>();
		}
	}

	#endregion

	#region Protected functions

	private void DoEnableRigidoll()
	{
		DoControlRigidoll(true);
	}

	protected void DoControlRigidoll(bool enable)
	{
		// Enabling makes every child rigidbody non-kinematic and turns the Animator off, so
		// physics drives the bones; disabling does the reverse.
		Rigidbody[] _rigidbody = GetComponentsInChildren<Rigidbody>();
		for (int i = _rigidbody.Length; --i >= 0; )
			_rigidbody[i].isKinematic = !enable;

		Animator anim = GetComponent<Animator>();
		anim.enabled = !enable;
	}

	private void DoDisableRigidoll()
	{
		DoControlRigidoll(false);
	}

	protected virtual void DoRemoveEnemy()
	{
		AgentUnits.Remove(GameObject);
		// The object goes back to the "POOL_WILL_DESTROY" pool rather than being destroyed
		// directly.
		PoolManager.Pools["POOL_WILL_DESTROY"].Despawn(Transform);
	}

	protected override E_BodyPart GetBodyPart(HitZone zone)
	{
		// The match ignores case, so a zone named "Head_Zone" or "npc_head" counts as Head.
		if (zone.name.ToUpper().Contains("HEAD"))
			return E_BodyPart.Head;

		return E_BodyPart.Body;
	}
	#endregion

	#region Public Functions - Damage Message, just for Hostage
	public override void ShowDamageMessage(Agent attacker, float damage, Transform trans, int size, bool isCritical = false, bool isCombo = false)
	{
		if (attacker is AgentPlayer)
		{
			// Damage from the player is shown rounded with no decimals: red when critical or
			// combo, yellow otherwise. No number is shown for any other attacker.
			if (isCritical || isCombo)
          		HUDManager.Instance.ShowDamageMessage(damage.ToString("N0"), trans, Color.red, size);
        	else
           		HUDManager.Instance.ShowDamageMessage(damage.ToString("N0"), trans, Color.yellow, size);
		}
	}
	#endregion


	public void FocusOn(Action onCompleted)
	{
		// instantiate camera
		Camera cam = GameObject.Instantiate<Camera>(Camera.main);
		// The clone draws above the main camera and clips anything nearer than 3 units.
		cam.depth += 1f;
		cam.nearClipPlane = 3f;
		Transform camT = cam.transform;
		camT.position = Camera.main.transform.position;
		camT.rotation = Camera.main.transform.rotation;

		Vector3 lookPoint = BodyPosition + new Vector3(0f, 1.5f, 0f);
		// The target is 4 units short of a point 1.5 units above the body, on the line from the
		// camera. A camera 10 units away therefore travels 6 units over 2 seconds.
		Vector3 targetPoint = lookPoint - (lookPoint - camT.position).normalized * 4f;
		camT.DOMove(targetPoint, 2.0f)
			.OnComplete(() => {
				// The callback runs before the cloned camera is destroyed.
				if (onCompleted != null)
					onCompleted();
				UnityEngine.Object.Destroy(cam.gameObject);
			});
	}

}
