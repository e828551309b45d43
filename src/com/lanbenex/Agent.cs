/*
 * Base MonoBehaviour for game agents: it holds health and armor, registers its child HitZones, and
 * turns melee, projectile and area hits into damage. Hit entry points check IsAlive, and the melee
 * and projectile paths also check friendliness. TakeDamage then runs CalcArmorAndHp, where armor
 * absorbs damage first and any overflow comes off HP. Finally it raises AgentTakeDamageEvent, or
 * calls OnAgentDead when HP reaches zero or below. Subclasses override the virtual hooks.
 */
using System;
using UnityEngine;

namespace com.lanbenex
{
    public class Agent : MonoBehaviour, IHitZoneOwner
    {
        #region Modified

        public Transform BodyPoint;
        public Transform HeadPoint;
        public E_AgentType AgentType;
        public E_AgentType lastDamageSource ;
        protected virtual void Awake()
        {
            // Cached in Awake so the properties exist before any Start, including the HitZone
            // setup below.
            Transform = transform;
            GameObject = gameObject;
        }

        // Use this for initialization
        protected virtual void Start()
        {
            // Every child HitZone gets this agent passed to Init, and the array is exposed through
            // ExplosionTargets.
            ExplosionTargets = GetComponentsInChildren<HitZone>();
            foreach (var item in ExplosionTargets)
            {
                item.Init(this, this);
            }
        }

        public Transform Transform
        {
            get;
            private set;
        }

        public GameObject GameObject
        {
            get;
            private set;
        }

        public Vector3 BodyPosition
        {
            // Unity's bool conversion is false for missing or destroyed transforms, so
            // BodyPosition falls back to the root position and HeadPosition to the body.
            get { return BodyPoint ? BodyPoint.position : Transform.position; }
        }

        public Vector3 HeadPosition
        {
            get { return HeadPoint ? HeadPoint.position : BodyPosition; }
        }

        public HitZone[] ExplosionTargets { get; set; }

        public bool IsPlayer
        {
            get { return AgentType == E_AgentType.Player; }
        }

        internal bool IsFriend(Agent other)
        {
            // Same type means friend, and any two non-enemy types are friends too. For example,
            // Player with Player is friendly, while Enemy with Player is not.
            return other.AgentType == AgentType || (other.AgentType != E_AgentType.Enemy && AgentType != E_AgentType.Enemy);
        }

        internal virtual Vector3 ClosestPointOnBounds(Vector3 ExpPosition)
        {
            var closetPos = Transform.position;
            // Returns a point at the explosion's height with this agent's x and z.
            return new Vector3(closetPos.x, ExpPosition.y, Transform.position.z);
        }

        protected virtual void OnAgentTakeDamage()
        {
            if (AgentTakeDamageEvent != null)
            {
                AgentTakeDamageEvent();
            }
        }

        public event Action AgentTakeDamageEvent;
        #endregion


        float _MaxHP;

        public float MaxHP
        {
            get
            {
                return _MaxHP;
            }
            protected set
            {
                // Setting MaxHP also refills CurrentHP to the same value.
                CurrentHP = _MaxHP = value;
            }
        }

        /// <summary>
        /// Serialized so current HP can be seen and set in the inspector; the max fields are not.
        /// </summary>
        [SerializeField]
        float _CurrentHP;

        public virtual float CurrentHP
        {
            get
            {
                return _CurrentHP;
            }
            protected set
            {
                _CurrentHP = value;
            }
        }

        float _MaxArmor;

        public float MaxArmor
        {
            get
            {
                return _MaxArmor;
            }
            protected set
            {
                // Setting MaxArmor also refills CurrentArmor to the same value.
                CurrentArmor = _MaxArmor = value;
            }
        }

        [SerializeField]
        float _CurrentArmor;

        public virtual float CurrentArmor
        {
            get
            {
                return _CurrentArmor;
            }
            protected set
            {
                _CurrentArmor = value;
            }
        }

        public float CurrentHPPercent
        {
            get
            {
                // Negative HP counts as 0, and a non-positive max gives 0. For example, -20 of 100
                // reads 0, and 50 of 200 reads 0.25.
                return MaxHP > 0 ? ((CurrentHP >= 0 ? CurrentHP : 0f) / MaxHP) : 0f;
            }
        }


        public float CurrentArmorPercent
        {
            get
            {
                return MaxArmor > 0 ? ((CurrentArmor >= 0 ? CurrentArmor : 0f) / MaxArmor) : 0f;
            }
        }

        public virtual bool IsAlive
        {
            get
            {
                // Armor does not keep an agent alive; only HP above zero does.
                return CurrentHP > 0;
            }

        }

        public virtual bool IsValidHit(Agent attacker)
        {
            return !IsFriend(attacker);
        }

        public virtual void OnHitZoneMeleeDamage(HitZone zone, DamageData data)
        {
            if (IsAlive)
            {
                OnMeleeHit(zone, data);
            }
        }


        public virtual void OnHitZoneProjectileHit(HitZone zone, Projectile proj, HitInfo info)
        {
            if (IsAlive)
            {
                E_BodyPart bpt = GetBodyPart(zone);
                OnProjectileHit(proj, zone, bpt);
            }
        }

        public virtual void OnHitZoneRangeDamage(HitZone zone, Agent attacker, float damage, Vector3 impulse, float exploForce, Vector3 exploPosition, float exploRadius, string wpnId, E_DamageType wpnType)
        {
            if (IsAlive)
            {
                E_BodyPart bpt = GetBodyPart(zone);
                // Area damage arriving through a hit zone applies only to zones classed as Body;
                // head zones ignore it.
                if (E_BodyPart.Body == bpt)
                {
                    OnReceiveRangeDamage(zone, attacker, damage, impulse, exploForce, exploPosition, exploRadius, wpnId, wpnType);
                }
            }
        }

        public virtual void OnMeleeHit(HitZone zone, DamageData data, E_BodyPart bodyPart = E_BodyPart.Body, bool bodyPartDestroyed = false)
        {
            // Melee hits from a friendly attacker are dropped before any damage is computed.
            if (!IsAlive || IsFriend(data.Attacker))
            {
                return;
            }

            var damage = data.Damage;
            TakeDamage(data.Attacker, damage, null, data.Impulse, data.WeaponID, data.WeaponType, bodyPart, bodyPartDestroyed);
        }

        public virtual void OnProjectileHit(Projectile projectile, HitZone hitZone = null, E_BodyPart bodyPart = E_BodyPart.Body, bool bodyPartDestroyed = false)
        {
            if (!IsAlive)
            {
                return;
            }

            if (IsFriend(projectile.Agent))
            {
                // A friendly projectile is marked ignored only when it hit its own shooter; in
                // either case it deals no damage.
                projectile.hitIgnored = this == projectile.Agent;
                return;
            }

            var bullet_damage = projectile.Damage;
            // Projectiles whose bullet name ends in /Melee skip the zone multiplier. Others are
            // scaled by it, so 30 damage on a zone with modifier 2 deals 60.
            bool isSingleRountHit = !projectile.ProjectileBulletName.EndsWith("/Melee");
            if (isSingleRountHit && hitZone != null)
            {
                bullet_damage *= hitZone.DamageModifier;
            }
            TakeDamage(projectile.Agent, bullet_damage, projectile.Transform, projectile.Transform.forward * projectile.Impuls, projectile.WeaponID, projectile.DamageType, bodyPart, bodyPartDestroyed);

            // Marked only after damage is applied; the early returns above leave it unset.
            projectile.hitProcessed = true;
        }

        public virtual void OnReceiveRangeDamage(HitZone zone, Agent attacker, float damage, Vector3 impuls, float exploForce, Vector3 exploPosition, float exploRadius, string weaponId, E_DamageType damageType)
        {
            if (!IsAlive)
            {
                return;
            }

            // This entry point has no friend check, unlike the melee and projectile paths.
            TakeDamage(attacker, damage, null, impuls, weaponId, damageType);
        }

        protected virtual void TakeDamage(Agent inAttacker, float inDamage, Transform inHitTransform, Vector3 inImpulse,
            string inWeaponId, E_DamageType damageType, E_BodyPart bodyPart = E_BodyPart.Body, bool bodyPartDestroyed = false)
        {
            CalcArmorAndHp(inDamage);
            // A killing hit skips the damage event; the headshot sound plays only when an enemy
            // dies from a Head body part.
            if (IsAlive)
            {
                OnAgentTakeDamage();
            }
            else
            {
                if(AgentType == E_AgentType.Enemy&&bodyPart == E_BodyPart.Head){
                    GamingSoundController.Instance.PlayHeadShotSound(Transform);
                }
                OnAgentDead();
            }
        }

        protected virtual void CalcArmorAndHp(float inDamage)
        {
            // For example, armor 10, HP 50 and damage 25 take armor to -15; HP then drops to 35
            // and armor is clamped to 0.
            CurrentArmor -= inDamage;
            if (CurrentArmor < 0)
            {
                CurrentHP += CurrentArmor;
                CurrentArmor = 0;
            }
        }

        protected virtual E_BodyPart GetBodyPart(HitZone zone)
        {
            // Any zone whose name contains HEAD, in any letter case, counts as a head hit.
            if (zone.name.ToUpper().Contains("HEAD"))
            {
                return E_BodyPart.Head;
            }

            return E_BodyPart.Body;
        }

        /// <summary>
        /// 伤害显示的实现
        /// </summary>
        public virtual void ShowDamageMessage(Agent attacker, float damage, Transform trans, int size, bool isCritical = false, bool isCombo = false)
        {
        }

        /// <summary>
        /// Empty in the base class; TakeDamage calls it whenever a hit leaves HP at or below zero.
        /// </summary>
        public virtual void OnAgentDead()
        {
        }

    }

}
