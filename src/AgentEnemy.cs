/*
 * Runs a pooled human enemy. On spawn it adds itself to the shared static AgentEnemies table and
 * builds its AI state machine, plus a second machine for boss parts when a BossPartsStates
 * component is present. Melee, ranged and projectile hits are routed into TakeDamage. On death it
 * leaves the table, counts the kill and raises OnEnemyDead after a delay. Preset enemies get no
 * attack target until the first hit on any of them clears the static IsPresetEnemy flag; that
 * broadcasts ChangeToAttack and, after a further delay, sends the other enemies running. The
 * ragdoll stays off while alive and is switched on just before despawn, either directly or at the
 * end of FocusOn's slow-motion bullet-camera sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.lanbenex;
using DG.Tweening;
using Prime31.StateKit;
using UnityEngine;

///人类角色敌人需要继承这个类
public class AgentEnemy : AgentAI
{
    /// <summary>
    /// Shared by every enemy. It is incremented once per enemy leaving AgentEnemies, and a negative
    /// value is treated as zero before the increment.
    /// </summary>
    public static int EnemiesKilledCount = 0;
    /// <summary>
    /// Incremented alongside EnemiesKilledCount when the departing enemy's AISetting is Marked.
    /// </summary>
    public static int MarkedEnemiesKilledCount = 0;
    public Agent CurrentAttackTarget;
    
    /// <summary>
    /// TagBarManager
    /// </summary>
    protected TagBarManager TagBarManager;
    /// <summary>
    /// Backing field shared by all enemies, so clearing it for one clears it for the whole level.
    /// </summary>
    private static bool _isPresetEnemy;

    /// <summary>
    /// 玩家喷气式失受到伤害有特别处理
    /// </summary>
    protected bool IsAirJet = false;
    /// <summary>
    /// Set once in Update when HP first falls below half while still above zero; reset on each
    /// spawn.
    /// </summary>
    private bool _hasShowDialog = false;

    // 最后一次敌人死亡的点击方式
    private E_DamageType _lastDamageType;
    private tag_Text _tagText;
    private Tweener _tagTweener;
    private int _tagIndex = -1;
    /// <summary>
    /// Delay handed to the pool's Despawn call each time the body is removed.
    /// </summary>
    protected float DestroyDelayTime = 3.0f;
    /// <summary>
    /// True only after OnReceiveRangeDamage, cleared by melee and projectile hits. DoEnableRigidoll
    /// applies the stored explosion force only while it is true.
    /// </summary>
    private bool _isExploDamage = false;
    private HitZone _lastHitZone;
    private float _exploForce;
    private Vector3 _exploPosition;
    private float _exploRadius;
    /// <summary>
    /// HP fraction at which the next injured reaction fires. It steps down 0.75 → 0.5 → 0.25 → 0 as
    /// OnAgentTakeDamage triggers, and is reset to 0.75 on spawn.
    /// </summary>
    private float _beatenPercent = 0.75f;
    /// <summary>
    /// Each rigidbody's mass from the first time it was seen. Disabling the ragdoll sets mass to
    /// 1.35 times this cached value, so repeated spawns from the pool do not compound the scaling.
    /// </summary>
    private readonly Dictionary<Rigidbody, float> _baseMasses = new Dictionary<Rigidbody, float>();

    /// <summary>
    /// 存储关卡中所有存活的的敌人
    /// </summary>
    public static Dictionary<GameObject, AgentEnemy> AgentEnemies = new Dictionary<GameObject, AgentEnemy>();

    /// <summary>
    /// 记录敌人总数，可视化界面的配置
    /// </summary>
    public static int PresetEnemyNum = -1;

    /// <summary>
    /// Public static flag that nothing in this class reads or writes.
    /// </summary>
    public static bool IsAggressivePresetEnemy = false;

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="Agent"/> is preset enemy.
    /// </summary>
    public static bool IsPresetEnemy
    {
        get { return _isPresetEnemy; }
        set
        {
            // Broadcasts only on a true-to-false change. Every enemy listening then runs
            // ChangeFromPresetToAttack once; setting false again, or setting true, broadcasts
            // nothing.
            if (_isPresetEnemy != value && !value)
                Messenger.Broadcast("ChangeToAttack");
            _isPresetEnemy = value;
        }
    }

    //关卡预设敌人不移动
    public static bool CanMove = true;


    public static event Action<AgentEnemy> OnEnemyDead;

    /// <summary>
    /// 获取敌人系统
    /// </summary>
    /// <value>The enemy componet.</value>
    public EnemyComponet EnemyComponet { get; private set; }

    /// <summary>
    /// 机械臂
    /// </summary>
    /// <value></value>
    public BossPartsStates PartsStates { get; protected set; }

    /// <summary>
    /// Controll Part States.
    /// </summary>
    /// <value></value>
    public SKStateMachine<AgentEnemy> BossPartsStateMachine { get; private set; }

    /// <summary>
    /// 是否为攻击Walking状态
    /// </summary>
    public bool IsFirstAttack { get; set; }

    public AutoTrackingComponent ATC { get; private set; }

    public float CurrentHpPercent
    {
        // Fraction of MaxHP remaining, e.g. 30 of 120 gives 0.25; the injury thresholds and the
        // tag bar use it.
        get { return CurrentHP / MaxHP; }
    }

    public float CurrentArmorPercent
    {
        get { return CurrentArmor / MaxArmor; }
    }

    public bool IsTakeDownNow
    {
        // True only while the AI machine exists and sits in the take-down state added for enemies
        // with boss parts.
        get { return StateMachine != null && StateMachine.currentState is EnemyTakeDownState; }
    }

    public override bool IsValidHit(Agent attacker)
    {
        // Any non-friendly attacker counts as a valid hit.
        return !IsFriend(attacker);
    }

    #region Mono

    protected override void Awake()
    {
        base.Awake();
        this.EnemyComponet = GetComponent<EnemyComponet>();
        this.PartsStates = GetComponent<BossPartsStates>();
        TagBarManager = GetComponent<TagBarManager>();
        // Tag bars are parented under the gaming UI canvas rather than the enemy, so they exist
        // only for enemies carrying a TagBarManager.
        if (TagBarManager) TagBarManager.CanvasParent = GamingManager.Instance.UIManager.Gaming.transform;
        this.ATC = GetComponent<AutoTrackingComponent>();

        // Forces ShowEnemyTag to build a fresh tag bar on first use.
        HasInitializeTag = false;
    }

    protected override void Start()
    {
        base.Start();
        // Every enemy listens for the broadcast raised when IsPresetEnemy flips to false.
        Messenger.AddListener("ChangeToAttack", ChangeFromPresetToAttack);
        // The helicopter-crash listener is added only when a rope instance exists. On the event,
        // any living enemy above y 0.5 has its HP set to -1 and goes through the normal death
        // path.
        if (WaveEventManager.Instance.RopeInstance)
            Messenger.AddListener<string, string>(WaveManager.WaveEvent.HelicopterCrashed.ToString(), (msg, param) =>
            {
                if (IsAlive && transform.position.y > 0.5f)
                {
                    CurrentHP = -1;
                    OnAgentDead();
                }
            });
        ShowEnemyDialog(EnemyDialogType.OnSpawn);
    }

    protected override void InitAiStateMachine()
    {
        // The spawn point is taken from the current move-target index before the increment, so the
        // first move heads to the next attack point.
        SetEnemySpawnPoint();
        CurrentMoveTargetIndex += 1;
        // The machine starts in the wake-up state; the other states become reachable through the
        // ChangeTo… methods.
        StateMachine = new SKStateMachine<AgentAI>(this, new AIWakeUpState());
        StateMachine.addState(new EnemyThinkingState());
        StateMachine.addState(new EnemyAttackState());
        StateMachine.addState(new AIHideState());
        StateMachine.addState(new EnemyInjuredState());
        StateMachine.addState(new AIMoveState());
        StateMachine.addState(new AISpecialState());
        // Only enemies with boss parts can enter the take-down state, which OnProjectileHit
        // switches to when such a part is hit.
        if (PartsStates != null)
        {
            StateMachine.addState(new EnemyTakeDownState());
        }
    }

    protected virtual void SetEnemySpawnPoint()
    {
        SpawnPoint = GetCurrentMoveTarget();
    }


    #endregion

    #region 状态切换
    public override void ChangeToAiThinkState()
    {
        StateMachine.changeState<EnemyThinkingState>();
    }

    public override void ChangeToAiAttackState()
    {
        if (this.StateMachine == null)
        {
            return;
        }
        // While the level is still in preset mode, an attack request becomes a think state, and no
        // attack dialog plays.
        if (IsPresetEnemy)
        {
            this.StateMachine.changeState<EnemyThinkingState>();
        }
        else
        {
            this.StateMachine.changeState<EnemyAttackState>();
            ShowEnemyDialog(EnemyDialogType.OnAttack);
        }
    }

    public override void ChangeToAiInjuredState()
    {
        if (this.StateMachine != null)
        {
            this.StateMachine.changeState<EnemyInjuredState>();
        }
    }

    public virtual void ChangeFromPresetToAttack()
    {
        ShowEnemyDialog(EnemyDialogType.OnSurprise);
        ChangeToAiAttackState();
    }

    #endregion

    #region 组件

    public override Vector3 GetCurrentMoveTarget()
    {
        // A preset enemy that may not move and has no special point keeps its own position as its
        // target.
        if (IsPresetEnemy && !CanMove && string.IsNullOrEmpty(SpecialPoint))
            return transform.position;

        // Once a preset enemy has moved past index 0, the level's patrol control point wins. The
        // enemy's own attack point is the fallback when the level returns none.
        if (IsPresetEnemy && CurrentMoveTargetIndex > 0)
        {
            GameObject attackPoint = LevelManager.Instance.GetTargetPatrolControlPoint();
            if (attackPoint != null)
                return attackPoint.transform.position;
            else
                return EnemyComponet.GetAttackPoint(CurrentMoveTargetIndex).transform.position;
        }
        else
            return EnemyComponet.GetAttackPoint(CurrentMoveTargetIndex).transform.position;
    }

    private void InitBossPartControlState()
    {
        // Boss parts run in a separate machine that starts thinking and can move to HP-based or
        // time-based control. Update ticks it every frame.
        BossPartsStateMachine = new SKStateMachine<AgentEnemy>(this, new BossPartStateControlThinking());
        BossPartsStateMachine.addState(new BossPartStateControlHPState());
        BossPartsStateMachine.addState(new BossPartStateControlTimeState());
    }

    #endregion

    #region PoolManager

    protected override void OnSpawned()
    {
        // Dictionary.Add throws if this GameObject is already registered, so the entry must have
        // been removed on the previous despawn or death.
        AgentEnemies.Add(GameObject, this);
        HasInitializeTag = false;
        IsFirstAttack = true;
        CurrentAttackTarget = null;
        _hasShowDialog = false;
        _beatenPercent = 0.75f;
        // The per-spawn state is reset before the base spawn logic runs. The enemy count is
        // broadcast afterwards so listeners see this enemy included.
        base.OnSpawned();
        Messenger.Broadcast<int>("EnemyCount", AgentEnemies.Count);
    }

    protected override IEnumerator SpawnCoroutine()
    {
        yield return StartCoroutine(base.SpawnCoroutine());

        // Puts every child rigidbody back to kinematic with the animator on, undoing any ragdoll
        // left over from the last life.
        DoDisableRigidoll();

        if (PartsStates != null)
        {
            // The boss-part machine is built on the first spawn and only reset to thinking on
            // later spawns.
            if (BossPartsStateMachine != null)
            {
                BossPartsStateMachine.changeState<BossPartStateControlThinking>();
            }
            else
            {
                InitBossPartControlState();
            }
        }
    }

    protected override void OnDespawned()
    {
        base.OnDespawned();
        // Counts the kill here only if DoRemoveEnemy has not already removed this enemy, so a
        // death followed by despawn is counted once.
        if (AgentEnemies.ContainsKey(GameObject))
        {
            if (AgentEnemies[GameObject].AiComponet.AISetting.Marked)
            {
                MarkedEnemiesKilledCount++;
            }
            AgentEnemies.Remove(GameObject);

            if (EnemiesKilledCount < 0)
                EnemiesKilledCount = 1;
            else
                EnemiesKilledCount++;
        }

        if (this.PartsStates != null)
        {
            // Resets the boss-part sequence position for the next spawn.
            this.PartsStates.CurrentStateSequenceIndex = -1;
        }
        SpawnPoint = Vector3.zero;
        this.EnemyComponet.IsSpawned = false;
        IsFirstAttack = false;
    }

    public void OnDestroy()
    {
        // A destroyed enemy runs the same cleanup as a despawn, so it leaves the static table and
        // is counted.
        OnDespawned();
    }
    #endregion

    protected override void Update()
    {
        base.Update();
        if (BossPartsStateMachine != null)
        {
            // Boss parts are ticked with TimeManager.DeltaTime(true), independently of the AI
            // machine updated in base.Update.
            BossPartsStateMachine.update(TimeManager.DeltaTime(true));
        }
        if (!_hasShowDialog && CurrentHP < MaxHP * 0.5 && CurrentHP > 0)
            _hasShowDialog = true;
    }


    #region TAKE DAMAGE

    /// <summary>
    /// 传递HitZone的伤害
    /// </summary>
    public override void OnHitZoneMeleeDamage(HitZone zone, DamageData data)
    {
        if (!IsAlive)
            return;
        // Melee from a hit zone always counts as a body hit, even when the zone is the head.
        OnMeleeHit(zone, data, E_BodyPart.Body);
    }

    public override void OnHitZoneRangeDamage(HitZone zone, Agent attacker, float damage, Vector3 impulse, float exploForce, Vector3 exploPosition, float exploRadius, string wpnId, E_DamageType wpnType)
    {
        // Ranged damage is ignored on head zones, i.e. zones whose name contains HEAD.
        if (!IsAlive || GetBodyPart(zone) != E_BodyPart.Body)
        {
            return;
        }

        // Only living enemies get here, and only through a body zone.
        OnReceiveRangeDamage(zone, attacker, damage, impulse, exploForce, exploPosition, exploRadius, wpnId, wpnType);
    }

    public override void OnHitZoneProjectileHit(HitZone zone, Projectile proj, HitInfo info)
    {
        if (!IsAlive)
        {
            return;
        }
        // The body part is read from the zone's name, so headshot statistics in Collect depend on
        // it.
        E_BodyPart bodyPart = GetBodyPart(zone);
        OnProjectileHit(proj, zone, bodyPart);
    }

    public override void OnMeleeHit(HitZone zone, DamageData data, E_BodyPart bodyPart = E_BodyPart.Body, bool bodyPartDestroyed = false)
    {
        if (IsAlive && !IsFriend(data.Attacker))
        {
            // Clears any stored explosion so a later ragdoll does not reuse an old blast force.
            this._isExploDamage = false;
            float dmg = data.Damage;
            this._lastHitZone = zone;
            TakeDamage(data.Attacker, dmg, null, data.Impulse, data.WeaponID, data.WeaponType, bodyPart, bodyPartDestroyed);
            // The isCritical argument is true, so a player's melee damage always shows in the
            // yellow critical style.
            ShowDamageMessage(data.Attacker, dmg, zone.transform, 99, true, zone.ComboZone);
        }
    }

    public override void OnReceiveRangeDamage(HitZone zone, Agent attacker, float damage, Vector3 impuls, float exploForce, Vector3 exploPosition, float exploRadius, string weaponId, E_DamageType damageType)
    {
        if (IsAlive)
        {
            // Explosion parameters are kept until death so DoEnableRigidoll can push the hit
            // zone's rigidbody away from the blast.
            this._isExploDamage = true;
            this._lastHitZone = zone;
            this._exploForce = exploForce;
            this._exploPosition = exploPosition;
            this._exploRadius = exploRadius;
            TakeDamage(attacker, damage, null, impuls, weaponId, damageType);
        }
    }

    public override void OnProjectileHit(Projectile projectile, HitZone hitZone = null, E_BodyPart bodyPart = E_BodyPart.Body, bool bodyPartDestroyed = false)
    {
        if (!IsAlive)
            return;

        this._isExploDamage = false;
        if (IsFriend(projectile.Agent))
        {
            // Friendly projectiles deal no damage. The hit is marked ignored only when the shooter
            // is this enemy itself, so a projectile from another friendly agent keeps hitIgnored
            // false.
            projectile.hitIgnored = this == projectile.Agent; // if friend, then ignore.
        }
        else
        {
            float dmg = projectile.Damage;

            bool isMelee = !projectile.ProjectileBulletName.EndsWith("/Melee");
            if (isMelee && hitZone)
            {
                // Zone scaling applies only when the projectile name does not end in "/Melee".
                dmg *= hitZone.DamageModifier;
            }

            // Critical if a roll in 0–1 is at or below the projectile's rating. For example, 40
            // damage with a zone modifier of 1.5 gives 60, and a critical doubles it to 120.
            bool crit = UnityEngine.Random.Range(0f, 1f) <= projectile.Settings.CriticalRating;
            if (crit)
            {
                dmg *= 2;
            }

            this._lastHitZone = hitZone;
            TakeDamage(projectile.Agent, dmg, projectile.Transform, projectile.Transform.forward * projectile.Impuls,
                    projectile.WeaponID, projectile.DamageType, bodyPart, bodyPartDestroyed);

            if (hitZone)
            {
                ShowDamageMessage(projectile.Agent, dmg, hitZone.transform, 99, crit, hitZone.ComboZone);
            }
            // Marks the projectile as handled after damage and the damage number are applied.
            projectile.hitProcessed = true;

            //敌人采用机械臂 处理id
            if (this.StateMachine != null && this.PartsStates != null && this.PartsStates.isTakeDownDamageAblePart(hitZone))
            {
                // Hitting a take-down part forces the take-down state regardless of the current
                // state.
                this.StateMachine.changeState<EnemyTakeDownState>();
            }
        }
    }

    #endregion

    public override void OnAgentDead()
    {
        // The HUD tag is hidden before base.OnAgentDead runs.
        HUDManager.Instance.hideEnemyTag(_tagIndex);

        base.OnAgentDead();
        if (NavMeshAgent != null)
            NavMeshAgent.Stop();

        // Unregisters and counts the kill, then queues OnEnemyDead and the delayed ragdoll and
        // despawn.
        DoRemoveEnemy();

        // Killing blows with a known damage type leave a tag bar showing empty HP, which then
        // fades.
        if (TagBarManager && _lastDamageType != E_DamageType.None)
        {
            ShowEnemyTag();
            TagBarManager.ChangeHP(0);
        }

        ShowAutoTrack(false);
    }

    protected override void OnAgentTakeDamage()
    {
        base.OnAgentTakeDamage();
        // Air-jet enemies and enemies already injured skip the injured reaction, but their tag bar
        // still updates below.
        if (!IsInjured && !IsAirJet)
        {
            // Preset enemies react to any hit. Otherwise the reaction fires when HP falls to the
            // threshold; for example, HP 0.6 meets 0.75 and the threshold drops to 0.5, so the
            // next reaction needs HP at or below 0.5.
            if (CurrentHpPercent <= this._beatenPercent || IsPresetEnemy)
            {
                IsInjured = true;

                // Below 0.25 the threshold becomes 0, so only a hit that leaves HP at or below
                // zero, or a preset enemy, triggers it again.
                if (CurrentHpPercent < 0.25f) this._beatenPercent = 0;
                else if (CurrentHpPercent >= 0.25f && CurrentHpPercent < 0.5f) this._beatenPercent = 0.25f;
                else if (CurrentHpPercent >= 0.5f && CurrentHpPercent < 0.75f) this._beatenPercent = 0.5f;

                // War-gear enemies use their own injured state. Melee, shield and solo-time
                // enemies only log an error and do not change state.
                if (this is AgentEnemyWarGear)
                {
                    StateMachine.changeState<EnemyWarGearInjuredState>();
                }
                else if (this is AgentEnemyMelee || this is AgentEnemyShield || this is AgentEnemySoloTime)
                {
                    DEBUG.LogError("No Injured State");
                }
                else
                {
                    ChangeToAiInjuredState();
                }
            }
        }

        if (TagBarManager && _lastDamageType != E_DamageType.None)
        {
            ShowEnemyTag();
            // While armor remains, the bar shows armor; only after it reaches zero does the bar
            // show HP.
            if (CurrentArmor == 0)
                TagBarManager.ChangeHP(CurrentHpPercent);
            else
                TagBarManager.ChangeArmor(CurrentArmorPercent);
        }
    }

    #region Methods

    protected virtual void DoEnableRigidoll()
    {
        DoControlRigidoll(true);
        if (this._isExploDamage)
        {
            // The blast pushes only the rigidbody of the last zone hit, not the whole ragdoll.
            Rigidbody rigidbody = this._lastHitZone.GetComponent<Rigidbody>();
            if (rigidbody)
            {
                rigidbody.AddExplosionForce(this._exploForce, this._exploPosition, this._exploRadius);
            }
        }
    }

    protected void DoControlRigidoll(bool enable)
    {
        Rigidbody[] bodies = GetComponentsInChildren<Rigidbody>();
        // Each child rigidbody is switched between kinematic (animated) and physical (ragdoll)
        // together with the animator, and the animator is off whenever the ragdoll is on.
        for (int i = bodies.Length; i > 0; )
        {
            --i;
            if (!enable)
            {
                float baseMass;
                if (!_baseMasses.TryGetValue(bodies[i], out baseMass))
                {
                    baseMass = bodies[i].mass;
                    _baseMasses[bodies[i]] = baseMass;
                }
                // Mass is scaled only when the ragdoll is turned off, from the cached original.
                // Turning the ragdoll on leaves the mass as it was.
                bodies[i].mass = baseMass * 1.35f;
            }
            bodies[i].drag = 0.01f;
            bodies[i].angularDrag = 0.05f;
            bodies[i].isKinematic = !enable;
            bodies[i].interpolation = RigidbodyInterpolation.Extrapolate;
            bodies[i].collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
        }

        CharacterJoint[] joints = GetComponentsInChildren<CharacterJoint>();
        for (int i = joints.Length; i > 0; )
        {
            --i;
            // Joint projection is switched on for every child joint in both directions.
            joints[i].enableProjection = true;
        }
        Animator.enabled = !enable;
    }

    private void DoDisableRigidoll()
    {
        DoControlRigidoll(false);
    }

    protected virtual void DoRemoveEnemy()
    {
        // Removing the entry here makes the later OnDespawned skip its own counting for this
        // enemy.
        if (AgentEnemies.ContainsKey(GameObject))
        {
            if (AgentEnemies[GameObject].AiComponet.AISetting.Marked)
            {
                MarkedEnemiesKilledCount++;
            }
            AgentEnemies.Remove(GameObject);
            // Listeners get the reduced count right away, before the delayed ragdoll and despawn.
            Messenger.Broadcast<int>("EnemyCount", AgentEnemies.Count);

            if (EnemiesKilledCount < 0)
                EnemiesKilledCount = 1;
            else
                EnemiesKilledCount++;
        }

        InvokeOnEnemyDead();
    }

    /// <summary>
    /// 通过延时调用OnEnemyDead方法
    /// </summary>
    protected void InvokeOnEnemyDead()
    {
        // After a delay of 1 via GameManager.StartThread, OnEnemyDead subscribers receive this
        // enemy.
        GameManager.StartThread(1, () =>
        {
            if (OnEnemyDead != null)
            {
                OnEnemyDead(this);
            }

            // Only when this is not the last enemy does a second delayed step ragdoll and despawn
            // the body; for the last enemy this method does neither, and FocusOn does both.
            if (!WaveManager.Instance.IsLastEnemy)
                GameManager.StartThread(1, () =>
                {
                    DoEnableRigidoll();
                    PathologicalGames.PoolManager.Pools["POOL_WILL_DESTROY"].Despawn(this.Transform, DestroyDelayTime);
                });
        });
    }

    protected override E_BodyPart GetBodyPart(HitZone zone)
    {
        // Any zone whose name contains HEAD, in any case, is a head hit; every other zone is body.
        if (zone.name.ToUpper().Contains("HEAD"))
            return E_BodyPart.Head;
        return E_BodyPart.Body;
    }

    public override void ShowDamageMessage(Agent attacker, float damage, Transform trans, int size, bool isCritical = false, bool isCombo = false)
    {
        // Only damage dealt by the player shows a number. Critical takes priority over combo, and
        // "N0" prints it rounded with no decimals, e.g. 59.6 becomes "60".
        if (attacker is AgentPlayer)
        {
            if (isCritical)
            {
                HUDManager.Instance.ShowDamageMessage(damage.ToString("N0"), trans, Color.yellow, 96);
            }
            else if (isCombo)
            {
                HUDManager.Instance.ShowDamageMessage(damage.ToString("N0"), trans, Color.red, 80, true);
            }
            else
            {
                HUDManager.Instance.ShowDamageMessage(damage.ToString("N0"), trans, Color.white, 40);
            }
        }
    }

    public void FocusOn(System.Action onCompleted)
    {
        // Non-projectile kills, or projectile kills made within 7 units of the last hit zone's
        // center, ragdoll and despawn at once and run the callback with IsPlayerLastKill false.
        if (this._lastDamageType != E_DamageType.Projectile)
        {
            //非喷气式飞机击杀敌人时的回调
            DoEnableRigidoll();
            PathologicalGames.PoolManager.Pools["POOL_WILL_DESTROY"].Despawn(this.Transform, DestroyDelayTime);
            WaveManager.Instance.IsPlayerLastKill = false;
            if (onCompleted != null)
            {
                onCompleted();
            }
            return;
        }
        else if ((AgentPlayer.Player.Transform.position - (this._lastHitZone ? this._lastHitZone.Center : Vector3.zero)).magnitude < 7)
        {
            //喷气式飞机击杀时离敌人太近也算作非喷气式击杀
            DoEnableRigidoll();
            PathologicalGames.PoolManager.Pools["POOL_WILL_DESTROY"].Despawn(this.Transform, DestroyDelayTime);
            WaveManager.Instance.IsPlayerLastKill = false;
            if (onCompleted != null)
            {
                onCompleted();
            }
            return;
        }

        ((AgentPlayerAirJetFP)AgentPlayer.Player).OnResult(isLastAttack: true);
        WaveManager.Instance.IsPlayerLastKill = true;

        //开始慢动作效果(小Camera的timeScale，第一视角武器的timescale还是1)
        TimeManager.StartSlowTimeWithTag(this, 0.05f, 16);

        WeaponModel weaponModel = ((AgentPlayerAirJetFP)AgentPlayer.Player).ModWeapon;
        Vector3 focusOriginPos = weaponModel.FirePoint.position;
        // The bullet camera is a copy of the main camera placed at the weapon's fire point. It
        // draws one depth step above the main camera and also renders the Player layer.
        Camera focusCamera = Instantiate(Camera.main, focusOriginPos, Quaternion.identity) as Camera;
        if (focusCamera == null) return;
        focusCamera.depth += 1;
        focusCamera.nearClipPlane = 0.1f;
        focusCamera.cullingMask |= 1 << Layer.Player;

        //播放最后击杀方式
        PlayLastAttack(focusCamera, onCompleted);
    }

    /// <summary>
    /// 播放最后击杀方式
    /// </summary>
    /// <param name="focusCamera"></param>
    /// <param name="onCompleted"></param>
    private void PlayLastAttack(Camera focusCamera, System.Action onCompleted)
    {
        WeaponModel weaponModel = ((AgentPlayerAirJetFP)AgentPlayer.Player).ModWeapon;
        WeaponEffectBase weaponEffect = weaponModel.WeaponEffect;
        Vector3 focusOriginPos = weaponModel.FirePoint.position;
        // The bullet flies from the fire point to the last hit zone's center, or to the world
        // origin when there is no zone.
        Vector3 focusEndPos = this._lastHitZone ? this._lastHitZone.Center : Vector3.zero;
        //获取方向向量
        Vector3 originalVector = focusEndPos - focusOriginPos;
        //获取垂直向量
        Vector3 upVector = Vector3.forward;
        //获取指向观察侧向量
        Vector3 horiVector = Vector3.ProjectOnPlane(originalVector, Vector3.up);
        // OrthoNormalize normalizes the ground-plane shot direction and bends upVector to be
        // perpendicular to it. Projected onto the ground, that gives a sideways direction for
        // framing.
        Vector3.OrthoNormalize(ref horiVector, ref upVector);
        //获取指向观察正面向量
        Vector3 frontVector = Vector3.ProjectOnPlane(upVector, Vector3.up);

        // The camera anchor sits 0.8 units back along that sideways axis and 0.6 units along the
        // shot's ground direction from the fire point.
        Vector3 focusCameraTargetPos = -0.8f * frontVector.normalized + 0.6f * horiVector.normalized + focusOriginPos;
        //设定子弹样式先
        Transform firePrefab = ResourceManager.Load<Transform>("Weapons/_Projectiles/LastKillGunFire");
        // The muzzle flash and the bullet are both pooled children of the fire point.
        Transform gunFireEffect = PathologicalGames.PoolManager.Pools["POOL_WILL_DESTROY"].Spawn(firePrefab, focusOriginPos, Quaternion.LookRotation(weaponModel.FirePoint.forward), weaponModel.FirePoint);

        Transform bulletPrefab = ResourceManager.Load<Transform>("Weapons/_Projectiles/LastKillBullet");
        Transform bulletTransform = PathologicalGames.PoolManager.Pools["POOL_WILL_DESTROY"].Spawn(bulletPrefab, focusOriginPos, Quaternion.LookRotation(weaponModel.FirePoint.forward), weaponModel.FirePoint);

        //设定BallCam系列
        LastKillFollow follow = focusCamera.gameObject.AddComponent<LastKillFollow>();
        // The bullet camera follows the bullet from the computed anchor.
        follow.target = bulletTransform;
        follow.anchorPosition = focusCameraTargetPos;

        if (weaponEffect)
        {
            // 武器
            int i = bulletTransform.childCount;
            // With a weapon effect present, the bullet's own children are hidden and the effect is
            // fired at the hit point instead. Without one, only the end-bullet sound plays.
            while (i > 0)
            {
                bulletTransform.GetChild(--i).gameObject.SetActive(false);
            }

            weaponEffect.ShowFlare(false);
            weaponEffect.Spawned(focusEndPos, true);
        }
        else
        {
            GamingSoundController.Instance.PlayEndBulletSound();
        }
        
        // The bullet spins 720 degrees per second-long loop while flying.
        bulletTransform.DORotate(bulletTransform.eulerAngles + 720 * Vector3.forward, 1, RotateMode.FastBeyond360).SetLoops(1000).SetEase(Ease.Linear).SetAutoKill(true);
        // Speed-based move at 10 units per second with InQuart easing after 0.2 seconds, so the
        // flight time depends on distance.
        bulletTransform.DOMove(focusEndPos, 10f).SetSpeedBased(true).SetEase(Ease.InQuart).SetDelay(0.2f)
            .OnComplete(delegate() {
                if (weaponEffect)
                {
                    // The flare shows on impact, and the weapon effect is despawned one second
                    // later.
                    weaponEffect.ShowFlare(true);
                    PersistentCoroutine.Timer(1f, () =>
                    {
                        weaponEffect.Despawned(true);
                    }).Start();
                }
                TimeManager.StopSlowTimeWithTag(this);
                //使用刚体系统
                DoEnableRigidoll();
                //向命中区域施加力
                if (this._lastHitZone)
                {
                    // An impulse of 180 along the shot direction is applied at the hit point,
                    // after the ragdoll is enabled so the body reacts physically.
                    this._lastHitZone.AddForceAtPosition(180f * originalVector.normalized, focusEndPos, ForceMode.Impulse);
                }
                //对敌人做PoolDespawn处理
                PathologicalGames.PoolManager.Pools["POOL_WILL_DESTROY"].Despawn(this.Transform, DestroyDelayTime);

                //对子弹和枪口特效做Despawn处理
                PathologicalGames.PoolManager.Pools["POOL_WILL_DESTROY"].Despawn(bulletTransform);
                PathologicalGames.PoolManager.Pools["POOL_WILL_DESTROY"].Despawn(gunFireEffect);
                //一段时间后移除Camera
                PersistentCoroutine.Timer(3f, () =>
                {
                    // The camera teardown, the stop of every enemy and the callback all run three
                    // seconds later, and only when a callback was given.
                    if (onCompleted == null) return;
                    //销毁子弹Camera
                    Destroy(focusCamera.gameObject);
                    //停止所有动作
                    foreach (KeyValuePair<GameObject, AgentEnemy> pair in AgentEnemies)
                    {
                        pair.Value.StopAllAction();
                    }
                    onCompleted();
                }).Start();
            }).SetAutoKill(true);
    }

    public override Agent FindAttackTarget()
    {
        // Preset enemies never pick a target.
        if (IsPresetEnemy)
            return null;
        // Candidates are the allies followed by the player, with the dead removed.
        List<Agent> tempList = new List<Agent>(AllyManager.Instance.Allies.ToArray());
        tempList.Add(AgentPlayer.Player);
        tempList.RemoveAll(x => !x.IsAlive);

        int temp = tempList.Count;
        float n = UnityEngine.Random.Range(0.0f, 1.0f);
        if (temp == 1)
        {
            CurrentAttackTarget = tempList[0];
        }
        else if (temp == 2)
        {
            // With two living candidates the first is picked on a roll below 0.2 and the second
            // otherwise (20/80). With three, the split is 20/20/60. With none, or more than three,
            // there is no target.
            CurrentAttackTarget = tempList[n < 0.2f ? 0 : 1];
        }
        else if (temp == 3)
        {
            CurrentAttackTarget = tempList[n < 0.2f ? 0 : (n < 0.4f ? 1 : 2)];
        }
        else
        {
            CurrentAttackTarget = null;
        }

        return CurrentAttackTarget;
    }

    protected override void TakeDamage(Agent inAttacker, float inDamage, Transform inHitTransform, Vector3 inImpulse, string inWeaponId, E_DamageType damageType, E_BodyPart bodyPart = E_BodyPart.Body, bool bodyPartDestroyed = false)
    {
        // Recorded before the base call so anything it triggers sees this hit's damage type.
        this._lastDamageType = damageType;
        base.TakeDamage(inAttacker, inDamage, inHitTransform, inImpulse, inWeaponId, damageType, bodyPart, bodyPartDestroyed);
        if (IsPresetEnemy)
        {
            // The first hit on any preset enemy flips the shared flag, which makes every enemy
            // react through ChangeToAttack.
            IsPresetEnemy = false;
            AttackPresetEnemy();
        }
        Collect(inAttacker, bodyPart);
    }

    private void AttackPresetEnemy()
    {
        // After a delay of 2, every other registered enemy gets its configured move speed,
        // stand-up and run flags, and a move state. Then "AttackPresetEnemy" is broadcast.
        GameManager.StartThread(2, () =>
        {
            foreach (KeyValuePair<GameObject, AgentEnemy> pair in AgentEnemies)
            {
                AgentEnemy enemy = pair.Value;
                if (this == enemy) continue;

                enemy.Animator.enabled = false;
                enemy.NavMeshAgent.speed = enemy.AiComponet.AISetting.MoveSpeed;
                enemy.Animator.SetBool(GlobalKeys.ANIMATOR_HASH_STAND_UP, true);
                enemy.Animator.SetBool(GlobalKeys.ANIMATOR_HASH_RUN, true);
                enemy.ChangeToAiMoveState();
                enemy.Animator.enabled = true;
            }
            Messenger.Broadcast("AttackPresetEnemy");
        });
    }

    private void Collect(Agent inAttacker, E_BodyPart bodyPart = E_BodyPart.Body)
    {
        // Captured now so a later death does not change what this hit counts as.
        bool killed = !IsAlive;
        GameManager.StartThread(3, () =>
        {
            // Runs deferred, but whether this hit killed is read before the delay. A headshot kill also
            // counts toward the plain kill totals. Hits from other enemies are never counted.
            if (inAttacker.AgentType != E_AgentType.Enemy)
            {
                if (bodyPart == E_BodyPart.Head)
                {
                    DataCollector.Collect(DataType.HeadshotEnemy, 1, DataOperate.Add);
                    MissionTipManager.Instance.CheckLevelMission(MissionType.HeadshotEnemy, 1);

                    if (killed)
                    {
                        DataCollector.Collect(DataType.HeadshotKillEnemy, 1, DataOperate.Add);
                        MissionTipManager.Instance.CheckLevelMission(MissionType.HeadshotKillEnemy, 1);
                    }
                }

                if (killed)
                {
                    DataCollector.Collect(DataType.KillEnemy, 1, DataOperate.Add);
                    MissionController.Instance.Collect(MissionController.MissionGroup.Main, MissionController.MissionName.KillEnemy, 1);
                    MissionTipManager.Instance.CheckLevelMission(MissionType.KillEnemy, 1);
                }
            }
        });
    }

    #endregion

    #region UI显示

    /// <summary>
    /// 敌人对话类型，配置了对应值的几率
    /// </summary>
    public enum EnemyDialogType
    {
        OnSpawn,
        OnAttack,
        OnSurprise
    }

    /// <summary>
    /// 按类型显示敌人对话
    /// </summary>
    /// <param name="type"></param>
    public virtual void ShowEnemyDialog(EnemyDialogType type)
    {
        // One roll decides the line: spawn speaks on a roll below 0.5, attack below 0.25, and
        // surprise always speaks.
        float n = UnityEngine.Random.Range(0.0f, 1.0f);
        switch (type)
        {
            case EnemyDialogType.OnSpawn:
                if (n < 0.5f)
                {
                    HUDManager.Instance.ShowDialog(Localization.Get("msg-Coming"), HeadPoint, Color.white, 85);
                }
                break;
            case EnemyDialogType.OnAttack:
                if(n < 0.25f)
                {
                    HUDManager.Instance.ShowDialog(Localization.Get("msg-GoHell"),HeadPoint, Color.white, 85);
                }
                break;
            case EnemyDialogType.OnSurprise:
                HUDManager.Instance.ShowDialog(Localization.Get("msg-Surprise"),HeadPoint, Color.white, 85);
                break;
        }
    }

    /// <summary>
    /// Shows the creep tag.
    /// </summary>
    public virtual void ShowEnemyTag()
    {
        // After the first call, later calls only stop a running fade and make the tag fully
        // visible again.
        if (HasInitializeTag)
        {
            if (_tagText)
            {
                if (_tagTweener != null)
                    _tagTweener.Kill();
                _tagText.LayoutRoot.alpha = 1;
            }
        }
        else
        {
            // A dead enemy never creates its first tag bar. The bar starts at the current HP
            // fraction with the type and level from AISetting.
            if(!IsAlive) return;
            if (TagBarManager != null)
            {
                _tagText = TagBarManager.ShowTagBar(
                       AiComponet.AISetting.Type,
                        string.Empty,
                        "LV:" + AiComponet.AISetting.Level,
                        HeadPoint,
                        Color.white,
                        Color.white,
                        85,
                        CurrentHpPercent
                    );
            }
            HasInitializeTag = true;
        }
        // Each call restarts a one-second fade to invisible, so the tag stays up only while hits
        // keep coming.
        _tagTweener = _tagText.LayoutRoot.DOFade(0, 1f).OnComplete(() =>
        {
            _tagTweener = null;
        }).SetAutoKill(true);
    }

    /// <summary>
    /// 停止所有动作
    /// </summary>
    private void StopAllAction()
    {
        NavMeshAgent.Stop();
        NavMeshAgent.enabled = false;
        Animator.enabled = false;
        // With the AI machine cleared, ChangeToAiAttackState and ChangeToAiInjuredState return
        // without doing anything.
        StateMachine = null;
    }

    /// <summary>
    /// 接近收集品时，显示指示器
    /// </summary>
    public void ShowAutoTrack(bool show)
    {
        // Enemies without an AutoTrackingComponent ignore the request.
        if (ATC == null)
            return;
        ATC.ShowOrHide(show);
    }

    #endregion
}
