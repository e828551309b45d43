/*
 * Drives the player character: health and armor values whose changes are pushed to the UI, timed
 * health regeneration set by a living ally's skill, a one-time slow-motion effect at low health,
 * and the death, revive and victory sequences. Awake caches components, publishes the instance
 * through the static Player property and subscribes to ally state changes. Update then applies
 * regeneration from that shared state. Damage passes through the TakeDamage filter before the base
 * agent handles it, and OnAgentTakeDamage reacts with UI feedback afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using com.lanbenex;
using UnityEngine;

public class AgentPlayer : Agent
{
    private float _currentArmorTime;
    private float _currentHpTime;
    private float _restoreHp;
    private float _restoreHpFrequency;
    private bool _canTriggerDecelerate;


    public bool IsInvincible { get; set; }
    public Animator Animator { get; private set; }
    /// <summary>
    /// Assigned in Awake, so it holds the most recently awakened player.
    /// </summary>
    public static AgentPlayer Player { get; private set; }
    public UnityEngine.NavMeshAgent NavmeshAgent { get; private set; }
    public PlayerWeaponsController PlayerWc { get; private set; }

    public override float CurrentHP
    {
        get { return base.CurrentHP; }
        protected set
        {
            base.CurrentHP = value;
            // Every assignment, including the clamping ones in Update and the ones in Revive,
            // sends the new percentage to the UI.
            UIMsgCtrl<float>.Broadcast(UIMsg.GamingPlayerHP, CurrentHPPercent);
        }
    }

    public override float CurrentArmor
    {
        get { return base.CurrentArmor; }
        protected set
        {
            base.CurrentArmor = value;
            UIMsgCtrl<float>.Broadcast(UIMsg.GamingPlayerArmor, CurrentArmorPercent);
        }
    }

    protected override void Awake()
    {
        base.Awake();

        Animator = GetComponent<Animator>();
        NavmeshAgent = GetComponent<UnityEngine.NavMeshAgent>();
        PlayerWc = GetComponent<PlayerWeaponsController>();

        Player = this;
        IsInvincible = false;
        _currentHpTime = 0f;
        _currentArmorTime = 0f;
        _canTriggerDecelerate = true;

        // Each ally with a RestoreHP skill overwrites the two regeneration fields in list order,
        // so the last such ally in the list decides the rate. An ally that is not alive sets the
        // rate to zero.
        Messenger.AddListener("AllyLivingStateChange",
            () =>
            {
                if (AllyManager.Instance)
                {
                    AllyManager.Instance.Allies.ForEach(ally =>
                    {
                        if (ally.AllyComponent.AllyModel.Setting.Skill.RestoreHP > 0)
                        {
                            if (ally.IsAlive)
                            {
                                _restoreHp = ally.AllyComponent.AllyModel.CurrentParam(AllyModel.Attributes.Skill);
                                _restoreHpFrequency = ally.AllyComponent.AllyModel.Setting.Skill.RestoreFrequency;
                            }
                            else
                            {
                                _restoreHp = 0;
                                _restoreHpFrequency = 0;
                            }
                        }
                    });
                }
            });
    }


    protected virtual void Update()
    {
        if (IsAlive)
        {
            // _canTriggerDecelerate is set back to true only in Awake, so the slow-motion and its
            // sound fire once per instance, the first time health is at or below 20%.
            if (_canTriggerDecelerate && CurrentHPPercent <= 0.2f)
            {
                _canTriggerDecelerate = false;
                TimeManager.SlowTime(0.3f, ItemsDataBase.Instance.GetEquipedArmor().CurrentSKill, false);
                GamingSoundController.Instance.PlayDecelerateSound();

                // Stops the sound after the same duration that was passed to SlowTime.
                PersistentCoroutine.Timer(ItemsDataBase.Instance.GetEquipedArmor().CurrentSKill, () =>
                {
                    GamingSoundController.Instance.StopDecelerateSound();
                }).SetType(PCTType.Once).Start();
            }
            // _currentHpTime starts at 0, so the first heal happens right away. For example,
            // restoring 5 every 2 seconds at GameTime 10 adds 5 HP and schedules the next heal for
            // 12.
            if (_restoreHp > 0 && _currentHpTime < TimeManager.GameTime)
            {
                CurrentHP += _restoreHp;
                if (CurrentHP > MaxHP)
                {
                    CurrentHP = MaxHP;
                }
                _currentHpTime = TimeManager.GameTime + _restoreHpFrequency;
            }
        }
        else if (GamingSoundController.Instance)
        {
            GamingSoundController.Instance.StopDecelerateSound();
        }
    }

    /// <summary>
    /// Armor is disabled. Maximum HP is the game's base HP plus the armor's bonus, so 100 plus 50
    /// gives 150.
    /// </summary>
    public void Init(ArmorModel setting)
    {
        MaxArmor = 0;
        MaxHP = GameManager.PlayerHP + setting.CurrentPlayerHP;
    }

    public override void OnAgentDead()
    {
        base.OnAgentDead();
        if (NavmeshAgent.isActiveAndEnabled) NavmeshAgent.Stop();
        Animator.SetTrigger(GlobalKeys.ANIMATOR_HASH_DYING);

        // Only one loss message goes out: PVP if the GamingManager has a PVPManager, otherwise the
        // Jidi mode if it exists, otherwise a normal game over.
        if (GamingManager.Instance.GetComponent<PVPManager>() != null)
        {
            Messenger.Broadcast("PVP_Lose");
        }
        else if (JidiManager.Instance != null)
        {
            Messenger.Broadcast("Jidi_Lose");
        }
        else
        {
            GameManager.IsGameOver = true;
            Messenger.Broadcast("PlayerDying");
        }
        GamingSoundController.Instance.PlayPlayerDeadSound(Transform);
        AutoTrackingEnemy.Instance.OnDead();
        PlayerController.Instance.OnFireButtonClickEnd();
    }

    protected override void OnAgentTakeDamage()
    {
        base.OnAgentTakeDamage();
        // This is the health ratio after the hit. Below 0.3 it selects the dying overlay, and
        // outside PVP and Jidi modes it also shows item tip 2.
        var v = CurrentHP/MaxHP;
        if (v < 0.3 && PVPManager.Instance == null&&JidiManager.Instance == null)
        {
            ItemTipManager.Intance.showItem(2);
        }
        if (DeadBloodManager.Instance)
        {
            if (v < 0.3) DeadBloodManager.Instance.Dying();
            else DeadBloodManager.Instance.Hurt();
        }
    }
    protected override void TakeDamage(Agent inAttacker, float inDamage, Transform inHitTransform,
        Vector3 inImpulse, string inWeaponId, E_DamageType damageType, E_BodyPart bodyPart = E_BodyPart.Body,
        bool bodyPartDestroyed = false)
    {
        if (IsInvincible) return;

        // A hit from a zombie whose AI setting has Explosion is dropped entirely, so it causes no
        // HP loss, no camera shake and no damage feedback.
        var zombie = inAttacker as AgentEnemyZombie;
        if (zombie && zombie.AiComponet.AISetting.Explosion) return;

        base.TakeDamage(inAttacker, inDamage, inHitTransform, inImpulse, inWeaponId, damageType, bodyPart, bodyPartDestroyed);
        
        // Records the time five seconds after the latest hit that got through.
        _currentArmorTime = TimeManager.GameTime + 5f;
        

        // Shake strength is half the raw damage, so a 40-point hit shakes with 20.
        CameraMotion.Instance.Shake(inDamage/2);
    }

    public void OnHealthItemUsed(float healthHp)
    {
        // Clamps at MaxHP, so with 90 of 100 HP, a 30-point item gives 100.
        CurrentHP = CurrentHP + healthHp > MaxHP ? MaxHP : CurrentHP + healthHp;
    }

    /// <summary>
    /// Restores full health and armor. The two setters broadcast both values to the UI.
    /// </summary>
    public void Revive()
    {
        CurrentHP = MaxHP;
        CurrentArmor = MaxArmor;

        Animator.SetTrigger(GlobalKeys.ANIMATOR_HASH_REVIVE);
        if (NavmeshAgent.isActiveAndEnabled) NavmeshAgent.Resume();
        AutoTrackingEnemy.Instance.OnRevive();
    }

    public void OnVictory(int victoryType, System.Action action = null)
    {
        var allies = AllyManager.Instance.Allies;
        Animator.SetFloat(GlobalKeys.ANIMATOR_HASH_HEAD_ROTATE, 0);

        switch (victoryType)
        {
            // When control points exist, the player walks to the first one and the coroutine runs
            // the action one second after arrival. The early return skips the 3.6-second timer at
            // the end.
            case 1:
                if (LevelManager.Instance.VictoryControlPoints != null &&
                LevelManager.Instance.VictoryControlPoints.Count > 0)
                {
                    var obj = LevelManager.Instance.VictoryControlPoints[0];
                    var locomotion = GetComponent<PlayerPositionController>();
                    locomotion.SearchPath(obj.transform);
                    StartCoroutine(OnGameCompleted(action));
                    return;
                }
                else
                {
                    Animator.SetTrigger(GlobalKeys.ANIMATOR_HASH_Victory2);
                }
                break;
            case 2:
                {
                    Animator.SetTrigger(GlobalKeys.ANIMATOR_HASH_Victory2);
                    // Every ally in the list gets the Victory trigger, walked from the last one to
                    // the first.
                    for (var i = allies.Count; i > 0; i--)
                        allies[i - 1].Animator.SetTrigger(GlobalKeys.ANIMATOR_HASH_Victory);
                }
                break;
            case 3:
                {
                    Animator.SetTrigger(GlobalKeys.ANIMATOR_HASH_Victory3);
                    for (var i = allies.Count; i > 0; i--)
                        allies[i - 1].Animator.SetTrigger(GlobalKeys.ANIMATOR_HASH_Victory);
                }
                break;
        }
        // For victory types other than 1, 2 and 3, no animation plays, but the action still runs
        // after 3.6 seconds.
        if (action != null) PersistentCoroutine.Timer(3.6f, action).Start();
    }

    private IEnumerator OnGameCompleted(System.Action action)
    {
        bool moveComplete;
        do
        {
            yield return new WaitForSeconds(0.2f);
            // Polls every 0.2 seconds. The move counts as finished when the NavMeshAgent is
            // disabled or has no path left.
            moveComplete = !NavmeshAgent.isActiveAndEnabled || !NavmeshAgent.hasPath;
        }
        while (!moveComplete);
        if (action != null) PersistentCoroutine.Timer(1f, action).Start();
    }
}
