/*
 * Receives hits from hit zones through the explicitly implemented IHitZoneOwner interface. It
 * forwards melee, projectile and range damage to virtual handlers that end in TakeDamage. Here
 * IsAlive always returns true and every zone maps to the body, so every hit gets through.
 * TakeDamage only picks a colour and size for a damage number and passes them to
 * ShowDamageMessage, which subclasses can override.
 */
using System;
using UnityEngine;
using com.lanbenex;

public class DamageableComponent : MonoBehaviour, IHitZoneOwner
{
    #region IHitZoneOwner interface implementation
    bool IHitZoneOwner.IsValidHit(com.lanbenex.Agent attacker)
    {
        return true;
    }

    void IHitZoneOwner.OnHitZoneMeleeDamage(HitZone zone, DamageData data)
    {
        if( this.IsAlive == true ) {
            this.OnMeleeHit( zone, data );
        }
    }

    void IHitZoneOwner.OnHitZoneProjectileHit(HitZone zone, Projectile proj, HitInfo hit)
    {
        if( this.IsAlive == true ) {
            E_BodyPart bodyPart = GetBodyPart( zone );
            this.OnProjectileHit( proj, zone, hit, bodyPart );
        }
    }

    void IHitZoneOwner.OnHitZoneRangeDamage(HitZone zone, com.lanbenex.Agent attacker, float damage, Vector3 impulse, float exploForce, Vector3 exploPosition, float exploRadius, string wpnId = "", E_DamageType wpnType = E_DamageType.Fire)
    {
        // Range damage applies only to the body part; because GetBodyPart returns Body, that holds
        // for every zone.
        if( this.IsAlive == true && (GetBodyPart( zone ) == E_BodyPart.Body) ) {
            this.OnReceiveRangeDamage( attacker, damage, impulse, exploForce, exploPosition, exploRadius, wpnId, wpnType );
        }
    }
    #endregion IHitZoneOwner interface implementation

    protected bool IsAlive
    {
        get
        {
            return true;
        }
    }

    protected void Awake()
    {
    }

    public virtual void OnMeleeHit(HitZone zone, DamageData Data, E_BodyPart bodyPart = E_BodyPart.Body, bool bodyPartDestroyed = false)
    {
        if (IsAlive)
        {
            float damage = Data.Damage;

            TakeDamage(Data.Attacker, damage, transform, Data.Impulse, Data.WeaponID, Data.WeaponType, bodyPart, bodyPartDestroyed);
        }
    }

    public virtual void OnProjectileHit(Projectile projectile, HitZone hitZone = null, HitInfo hit = null, E_BodyPart bodyPart = E_BodyPart.Body, bool bodyPartDestroyed = false)
    {
        if (IsAlive)
        {
            float num = projectile.Damage;
            // Projectiles whose bullet name ends in "/Melee" skip the zone's damage modifier.
            bool flag = !projectile.ProjectileBulletName.EndsWith("/Melee");
            if (flag)
            {
                num *= hitZone.DamageModifier;
            }
            // A hit is critical when a roll in [0, 1] is at most CriticalRating. Damage 10 with
            // modifier 1.5 becomes 15, then 30 on a critical.
            bool flag2 = UnityEngine.Random.Range(0f, 1f) <= projectile.Settings.CriticalRating;
            if (flag2)
            {
                num *= 2f;
            }
            this.TakeDamage(projectile.Agent, num, projectile.transform, projectile.Transform.forward * projectile.Impuls, projectile.WeaponID, projectile.DamageType, bodyPart, bodyPartDestroyed, flag2, hit);
            // Flags the projectile so its hit is marked as processed.
            projectile.hitProcessed = true;
        }
    }

    public virtual void OnReceiveRangeDamage(com.lanbenex.Agent attacker, float damage, Vector3 impulse, float exploForce, Vector3 exploPosition, float exploRadius, string weaponId, E_DamageType damageType)
    {
        if (IsAlive)
        {
            TakeDamage(attacker, damage, transform, impulse, weaponId, damageType);
        }
    }

    protected virtual void TakeDamage(com.lanbenex.Agent inAttacker, float inDamage, Transform inHitTransform, Vector3 inImpulse, string inWeaponID, E_DamageType damageType, E_BodyPart bodyPart = E_BodyPart.Body, bool bodyPartDestroyed = false, bool critical = false, HitInfo hit = null)
    {
        // Normal hits show as translucent yellow at size 20 and criticals as opaque red at size
        // 50. The number appears at the hit point when one is given, otherwise at the hit
        // transform.
        Color c = !critical ? UnityEngine.Color.yellow : UnityEngine.Color.red;
        c.a = !critical ? 0.6f : 1f;
        ShowDamageMessage(inDamage, hit != null ? hit.point : inHitTransform.position, c, !critical ? 20 : 50);
        return;
    }

    private E_BodyPart GetBodyPart(HitZone zone)
    {
        return E_BodyPart.Body;
    }

    /// <summary>
    /// Does nothing in this class; it is virtual so a subclass can render the message.
    /// </summary>
    public virtual void ShowDamageMessage(object damage, Vector3 position, Color color, int size = 20)
    {

    }

    private void OnDisable()
    {

    }
}
