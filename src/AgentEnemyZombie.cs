/*
 * Runs a zombie enemy on top of the shared enemy agent. It registers zombie states in a state
 * machine and picks targets at random among allies, hostages and the player. Each move destination
 * is a fortification point for the next row, a target's position or a point from the base class.
 * GetCurrentMoveTarget writes _currentMoveTarget, CurrentFortification and IsMeleeAttackStart, and
 * CanMeleeAttack later reads them to pick its distance check. Damage and death hooks raise speed
 * to rush speed, free occupied fortification points, keep survivors' AimedCount balanced and fire
 * head or body explosions. Messenger events send the zombie back to the move state or reselect its
 * target.
 */
using UnityEngine;
using com.lanbenex;
using System.Collections.Generic;
using System.Linq;

public class AgentEnemyZombie : AgentEnemy {
	public FortificationController CurrentFortification;
	public Explosion HeadExplosion;
	public Explosion BodyExplosion;

	protected ZombieComponent ZombieComponet;

	/// <summary>
	/// Avoidance priority read in Awake; the move state restores it after the attack state lowered
	/// it to 20.
	/// </summary>
	private int _defaultPriority;
	/// <summary>
	/// Last body part passed to TakeDamage; OnAgentDead skips the body explosion when the killing
	/// hit was on the head.
	/// </summary>
	private E_BodyPart _bodyPart;
	/// <summary>
	/// Result of the last CanMeleeAttack check; at death a true value means the current point and
	/// its fortification must be released.
	/// </summary>
	private bool _canMeleeAttack;
	/// <summary>
	/// Set when a killing hit lands on a combo zone, so DoEnableRigidoll can fire the head
	/// explosion for the last enemy, which the delayed call skips.
	/// </summary>
	private bool _canHeadExplo;

	/// <summary>
	/// Destination shared by GetCurrentMoveTarget, CanMeleeAttack and OnAgentDead; reset to a fresh
	/// point on each spawn.
	/// </summary>
	private FortificationPoint _currentMoveTarget = new FortificationPoint();
	/// <summary>
	/// Melee reach, also used as the stopping distance when a warrior heads straight for its
	/// target.
	/// </summary>
	private float _attackDistance = 2.7f;

	public bool IsMeleeAttackStart { get; set; }
	public ZombieAnimationOverrider AnimationOverrider { get; private set;}

	protected override void Awake() {
		base.Awake ();

		IsMeleeAttackStart = false;
		// The as-cast yields null when AiComponet is not a ZombieComponent.
		ZombieComponet = AiComponet as ZombieComponent;
		_defaultPriority = NavMeshAgent.avoidancePriority;
		AnimationOverrider = this.GetComponent<ZombieAnimationOverrider>();
	}

	protected override void Start() {
		base.Start ();

		// When movement stops, the zombie goes back to its own move state.
		Messenger.AddListener<bool>("MoveForward", delegate(bool isMoving){
			if(!isMoving){
				ChangeToAiMoveState();
			}
		});

		// Any ally living or dying forces a fresh random pick, so a target is not kept when a
		// closer ally appears or one dies.
		Messenger.AddListener("AllyLivingStateChange",delegate{
			this.CurrentAttackTarget = SelectAttackTarget();
		});
	}

	protected override void InitAiStateMachine() {
		SetEnemySpawnPoint();
		CurrentMoveTargetIndex++;
		// Starts in the wake-up state; every other state must be added here before changeState can
		// switch to it.
		StateMachine = new Prime31.StateKit.SKStateMachine<AgentAI>(this, new AIWakeUpState());
		StateMachine.addState(new ZombieThinkingState());
		StateMachine.addState(new ZombieAttackState());
		StateMachine.addState(new EnemyInjuredState());
		StateMachine.addState(new ZombieMoveState());
		StateMachine.addState(new AIHideState());
		StateMachine.addState(new AISpecialState());
		StateMachine.addState(new ZombieChargingState());
		StateMachine.addState(new ZombiePointDaijiState());
		// The take-down state is registered only when PartsStates exists.
		if(PartsStates != null) {
			StateMachine.addState(new EnemyTakeDownState());
		}
	}

	/// <summary>
	/// Pooled instances are reset here: fortification, melee flags and the head point hidden by a
	/// head explosion, before base spawn logic runs and animations are reset.
	/// </summary>
	protected override void OnSpawned() {
		CurrentFortification = null;
		_canMeleeAttack = false;
		_currentMoveTarget = new FortificationPoint();
		_canHeadExplo = false;
		HeadPoint.gameObject.SetActive(true);
		IsMeleeAttackStart = false;

		base.OnSpawned ();

		AnimationOverrider.InitAnimation();
	}

	public override void OnProjectileHit(Projectile projectile, HitZone hitZone = null, E_BodyPart bodyPart = E_BodyPart.Body, bool bodyPartDestroyed = false) {
		base.OnProjectileHit (projectile, hitZone, bodyPart, bodyPartDestroyed);

		// Only a killing hit on a combo zone with a head explosion prefab set arms the effect.
		if(hitZone != null && hitZone.ComboZone && !this.IsAlive && HeadExplosion){
			_canHeadExplo = true;
			// After a delay of 2 the explosion fires unless this is the last enemy; that case is
			// handled in DoEnableRigidoll.
			GameManager.StartThread(2, new System.Action(()=>{
				if(!WaveManager.Instance.IsLastEnemy){
					ApplyHeadExplosion();
				}
			}));
		}
	}

	public override void OnReceiveRangeDamage(HitZone zone, Agent attacker, float damage, Vector3 impuls,
		float exploForce, Vector3 exploPosition, float exploRadius, string weaponId, E_DamageType damageType) {
			base.OnReceiveRangeDamage (zone, attacker, damage, impuls, exploForce, exploPosition, exploRadius, weaponId, damageType);
	}

	public void ApplyHeadExplosion() {
		Explosion exp = ProjectileEffectManager.Instance.GetExplosion(HeadExplosion, HeadPosition, Quaternion.identity);
		var plane = exp.transform.FindChild("Object_Plane");
		// Puts the plane back at the zombie's root height: root y 0 and head y 1.7 give a local
		// offset of -1.7 up from the explosion at the head.
		plane.localPosition = (this.transform.position.y - HeadPosition.y) * Vector3.up;
		HeadPoint.gameObject.SetActive(false);
	}

	public void ApplyBodyExplosion() {
		// Zero delay plus base death removes the body at once, as the explosion replaces it.
		this.DestroyDelayTime = 0;
		base.OnAgentDead();

		// add damage area
		if(BodyExplosion == null) {
			return;
		}

		Explosion exp = ProjectileEffectManager.Instance.GetExplosion(BodyExplosion, BodyPosition, Quaternion.identity);
		if(exp == null) {
			return;
		}

		var plane = exp.transform.FindChild("Object_Plane");
		plane.localPosition = (this.transform.position.y - BodyPosition.y) * Vector3.up;

		exp.fromWeapon = ZombieComponet.AISetting.WeaponID;
		exp.causer = this;
		GunModel gunModel = ItemsDataBase.Instance.GetGunByID(exp.fromWeapon);
		// Damage comes from the gun model named by the zombie's WeaponID, scaled through
		// AISetting.CurrentDamage, and friends take the same amount.
		var damage = ZombieComponet.AISetting.CurrentDamage(0, gunModel.Setting.Damage);
		exp.damageToFriend = exp.damage = damage;
		exp.impulse = 2000;
	}

	protected override void TakeDamage(Agent inAttacker, float inDamage, Transform inHitTransform, Vector3 inImpulse, string inWeaponId, E_DamageType damageType, 
		E_BodyPart bodyPart = E_BodyPart.Body, bool bodyPartDestroyed = false) {

		_bodyPart = bodyPart;
		// CurrentHpPercent is read before the damage applies, so only the first hit from full
		// health re-paths the agent; GetCurrentMoveTarget then sees the lowered health and, for a
		// warrior, starts a melee chase.
		if(CurrentHpPercent < 1) {
			base.TakeDamage (inAttacker, inDamage, inHitTransform, inImpulse, inWeaponId, damageType, bodyPart, bodyPartDestroyed);
		}else {
			base.TakeDamage (inAttacker, inDamage, inHitTransform, inImpulse, inWeaponId, damageType, bodyPart, bodyPartDestroyed);

			if(!IsMeleeAttackStart && NavMeshAgent) {
				NavMeshAgent.SetDestination (GetCurrentMoveTarget());
			}
		}
	}

	public override Agent FindAttackTarget() {
		if(AgentEnemy.IsPresetEnemy) {
			return null;
		}

		// A living current target is kept; otherwise a new one is drawn.
		if(CurrentAttackTarget != null && CurrentAttackTarget.IsAlive) {
			return CurrentAttackTarget;
		}

		return SelectAttackTarget();
	}

	private Agent SelectAttackTarget() {
		if(AgentEnemy.IsPresetEnemy) {
			return null;
		}

		// Allies are added first, so when both allies are alive they sit at indexes 0 and 1 after
		// dead entries are removed.
		List<Agent> AttackTargetList = new List<Agent>();

		if(AllyManager.Instance && AllyManager.Instance.Allies.Count > 0) {
			AttackTargetList.AddRange(AllyManager.Instance.Allies.ToArray());
		}

		if(AgentHostage.AgentUnits.Count > 0) {
			AttackTargetList.AddRange(AgentHostage.AgentUnits.Select(unit=>unit.Value).Cast<Agent>());
		}

		// The player is a candidate on every level type except Sniper.
		if(GameManager.LevelType != GameManager.GameType.Sniper) {
			AttackTargetList.Add(AgentPlayer.Player as Agent);
		}

		AttackTargetList.RemoveAll(x => !x.IsAlive);

		if(AttackTargetList.Count > 0) {
			int index = UnityEngine.Random.Range(0, AttackTargetList.Count);

			if(AttackTargetList[index] is AgentAlly) {
				if(AllyManager.Instance && AllyManager.Instance.Allies.Count > 0) {
					// A random pick landing on an ally is replaced by the nearer of two living
					// allies, e.g. allies at 3 and 5 units give the first.
					if(AllyManager.Instance.Allies.Count == 2 && AllyManager.Instance.Allies[0].IsAlive && AllyManager.Instance.Allies[1].IsAlive) {
						if(Vector3.Distance(AttackTargetList[0].transform.position, this.transform.position) <= Vector3.Distance(AttackTargetList[1].transform.position, this.transform.position)) {
							CurrentAttackTarget = AttackTargetList[0];
						}else {
							CurrentAttackTarget = AttackTargetList[1];
						}
					}else if(AllyManager.Instance.Allies.Count == 1 && AllyManager.Instance.Allies[0].IsAlive) {
						CurrentAttackTarget = AttackTargetList[0];
					}else {
						CurrentAttackTarget = AttackTargetList[index];
					}
				}else {
					CurrentAttackTarget = null;
				}
			} else if(AttackTargetList[index] is AgentSurvivor) {
				CurrentAttackTarget = AttackTargetList[index];
				AgentSurvivor targetAsSurvivor = CurrentAttackTarget as AgentSurvivor;
				// Counted here and decremented in OnAgentDead, so each survivor knows how many
				// zombies chose it.
				if(targetAsSurvivor != null) targetAsSurvivor.AimedCount++;
			}else {
				CurrentAttackTarget = AttackTargetList[index];
			}
		}else {
			CurrentAttackTarget = null;
		}

		return CurrentAttackTarget;
	}

	public override void ChangeToAiMoveState() {
		if(NavMeshAgent) {
			NavMeshAgent.avoidancePriority = _defaultPriority;
			// An accelerated zombie already at rush speed keeps its run animation at double speed.
			if(ZombieComponet 
				&& ZombieComponet.AISetting!=null && ZombieComponet.AISetting.Accelerated
				&& NavMeshAgent.speed >= ZombieComponet.AISetting.RushSpeed) {
				Animator.SetFloat(GlobalKeys.ANIMATOR_HASH_RUN_ANIMATION_SPEED, 2);
			}
		}
        if(StateMachine != null)
		StateMachine.changeState<ZombieMoveState>();
	}

	public override void ChangeToAiThinkState() {
		StateMachine.changeState<ZombieThinkingState>();
	}

	public override void ChangeToAiAttackState() {
		if(StateMachine == null)
			return;
            // Lower values give this agent precedence in avoidance while attacking;
            // ChangeToAiMoveState restores the default.
            NavMeshAgent.avoidancePriority = 20;
        if(AgentEnemy.IsPresetEnemy) {
			ChangeToAiThinkState();
		}else {
			StateMachine.changeState<ZombieAttackState>();
		}
	}

	public override void ChangeToAiInjuredState() {
		// Swaps the beaten clip before the base switches state, so the injured state plays the new
		// clip.
		AnimationOverrider.ReplaceBeatenAnimation();
		base.ChangeToAiInjuredState();
	}

	public virtual void ChangeToAiChargingState() {
		StateMachine.changeState<ZombieChargingState>();
	}

	public override Vector3 GetCurrentMoveTarget() {
		if(AgentEnemy.IsPresetEnemy && !AgentEnemy.CanMove && string.IsNullOrEmpty(SpecialPoint)) {
			_currentMoveTarget = new FortificationPoint(this.transform.position);
		}

		if(AgentEnemy.IsPresetEnemy) {
			// Preset enemies always use the base destination.
			_currentMoveTarget = new FortificationPoint(base.GetCurrentMoveTarget());
			return _currentMoveTarget.Position;
		}
		
		if(SpawnPoint == Vector3.zero) {
			_currentMoveTarget = new FortificationPoint(base.GetCurrentMoveTarget());
			return _currentMoveTarget.Position;
		}

		// A warrior chases in melee if a chase has started, it is hurt, or a roll is at most
		// Aggressivity; Aggressivity 0.3 gives about a 30% chance per call.
		if((ZombieSetting.ZombieType)AiComponet.AISetting.Type == ZombieSetting.ZombieType.Warrior) {
			if(IsMeleeAttackStart || CurrentHpPercent < 1 || UnityEngine.Random.Range(0f, 1f) <= AiComponet.AISetting.Aggressivity) {
				Agent targetAgent = SelectAttackTarget();
				if(targetAgent is AgentPlayer || targetAgent is AgentAlly) {
					// Fortifications are keyed by the next row's number as a string, e.g.
					// CurrentRow 2 gives key 3.
					string index = (LevelManager.Instance.CurrentRow + 1).ToString();
					// With no usable fortification row, the warrior runs straight at the target
					// and stops at melee range.
					if(FortificationManager.Instance == null || FortificationManager.Instance.Fortifications.ContainsKey(index) == false
						|| FortificationManager.Instance.IsAnyFortificationDestroyed(index)) {
						CurrentFortification = null;
						_currentMoveTarget = new FortificationPoint(targetAgent.transform.position);
						NavMeshAgent.stoppingDistance = _attackDistance;
					} else {
						_currentMoveTarget = FortificationManager.Instance.GetTargetPoint(index, SpawnPoint);
						if(_currentMoveTarget != null) {
							CurrentFortification = _currentMoveTarget.Fortification;
							NavMeshAgent.stoppingDistance = 1f;
						} else {
							// Fallback chain: point for the spawn point, then a random point, then
							// the target's own position.
							_currentMoveTarget = FortificationManager.Instance.GetRandomPoint(index);
							CurrentFortification = (_currentMoveTarget == null ? null : _currentMoveTarget.Fortification);
							NavMeshAgent.stoppingDistance = (_currentMoveTarget == null ? _attackDistance : 1f);
							if(_currentMoveTarget == null) _currentMoveTarget = new FortificationPoint(targetAgent.transform.position);
						}
					}
				} else if(targetAgent is AgentSurvivor) {
					CurrentFortification = null;
					_currentMoveTarget = new FortificationPoint(targetAgent.transform.position);
					NavMeshAgent.stoppingDistance = 1.5f;
				}

				// Without a living target the zombie targets itself and stands still.
				if(targetAgent == null || !targetAgent.IsAlive) {
					CurrentFortification = null;
					CurrentAttackTarget = this;
					_currentMoveTarget = new FortificationPoint(this.transform.position);
					NavMeshAgent.stoppingDistance = 0.5f;
				}

				IsMeleeAttackStart = true;
				ShowEnemyDialog(AgentEnemy.EnemyDialogType.OnSurprise);
			}else {
				// Random.Range on ints excludes the upper bound, so with 4 attack points the index
				// is 1, 2 or 3.
				CurrentMoveTargetIndex = UnityEngine.Random.Range(1, ZombieComponet.AttackPoints.Length);
				_currentMoveTarget = new FortificationPoint(base.GetCurrentMoveTarget());
				IsMeleeAttackStart = false;
			}
		} else if((ZombieSetting.ZombieType)AiComponet.AISetting.Type == ZombieSetting.ZombieType.Ranger) {
			_currentMoveTarget = new FortificationPoint(base.GetCurrentMoveTarget());
		}
		// Types other than Warrior and Ranger return the previous destination unchanged.
		return _currentMoveTarget.Position;
	}

	/// <summary>
	/// Decides melee reach by what GetCurrentMoveTarget chose: a player behind a fortification
	/// needs both player and zombie within reach of it, a melee chase measures to its own point,
	/// otherwise to the fortification or straight to the target.
	/// </summary>
	public bool CanMeleeAttack() {
		if(CurrentAttackTarget == null && CurrentFortification == null) {
			return false;
		}
		if(CurrentAttackTarget != null && !CurrentAttackTarget.IsAlive) {
			ChangeToAiMoveState();
			return false;
		}
		if(CurrentFortification != null) {
			// A destroyed fortification keeps melee off.
			if(CurrentFortification.IsDestroyed) {
				_canMeleeAttack = false;
			} else {
				if(CurrentAttackTarget is AgentPlayer) {
					_canMeleeAttack = Vector3.Distance(CurrentAttackTarget.transform.position, CurrentFortification.transform.position) < _attackDistance 
									&& Vector3.Distance(CurrentFortification.transform.position, this.transform.position) < _attackDistance;
				} else {
					if(IsMeleeAttackStart) {
						_canMeleeAttack = Vector3.Distance(_currentMoveTarget.Position, this.transform.position) < _attackDistance;
					} else {
						_canMeleeAttack = Vector3.Distance(CurrentFortification.transform.position, this.transform.position) < _attackDistance;
					}
					// Occupies the point so others skip it; OnAgentDead frees it.
					if(_canMeleeAttack && IsMeleeAttackStart) _currentMoveTarget.IsOccupied = true;
				}
			}
		} else if(CurrentAttackTarget != null) {
			_canMeleeAttack = Vector3.Distance(CurrentAttackTarget.transform.position, this.transform.position) < _attackDistance;
		}
		// Explosion zombies keep their own attack animation.
		if(_canMeleeAttack && !ZombieComponet.AISetting.Explosion) {
			AnimationOverrider.ReplaceAttackAnimation();
		}
		return _canMeleeAttack;
	}

	protected override void OnAgentTakeDamage() {
		// Runs once per life, since speed is already rush speed on later hits: surprise dialog,
		// faster speed and run clip at double speed.
		if(ZombieComponet.AISetting.Accelerated && NavMeshAgent.speed < ZombieComponet.AISetting.RushSpeed) {
			ShowEnemyDialog(AgentEnemy.EnemyDialogType.OnSurprise);
			NavMeshAgent.speed = ZombieComponet.AISetting.RushSpeed;
			AnimationOverrider.ReplaceRunningAnimation();
			Animator.SetFloat(GlobalKeys.ANIMATOR_HASH_RUN_ANIMATION_SPEED, 2);
		}
		base.OnAgentTakeDamage();
	}

	public override void OnAgentDead() {
		if(_canMeleeAttack) {
			_currentMoveTarget.IsOccupied = false;
			if(_currentMoveTarget.Fortification != null) {
				_currentMoveTarget.Fortification.IsOccupied = false;
			}
		}

		// warrior skill explosion
		if(ZombieComponet.AISetting.Explosion && _bodyPart != E_BodyPart.Head) {
			ApplyBodyExplosion();
		}else {
			base.OnAgentDead();
		}

		AgentSurvivor targetAsSurvivor = CurrentAttackTarget as AgentSurvivor;
		if(targetAsSurvivor != null) targetAsSurvivor.AimedCount--;
	}

	public void ShowAirJetFx() {
		IsAirJet = true;
	}

	public void HideAirJetFx() {
		IsAirJet = false;
	}

	protected override void DoEnableRigidoll() {
		// Fires the head explosion deferred for the last enemy when the ragdoll turns on.
		if(WaveManager.Instance.IsLastEnemy && _canHeadExplo) {
			ApplyHeadExplosion();
		}

		base.DoEnableRigidoll();
	}
}
