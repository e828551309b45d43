/*
 * Contract for an owner of HitZone objects. IsValidHit judges an attacker, and three callbacks
 * take melee, ranged or projectile hits together with the zone that was struck.
 */
using UnityEngine;

public interface IHitZoneOwner
{
    bool IsValidHit(com.lanbenex.Agent attacker);
    void OnHitZoneMeleeDamage(HitZone zone, DamageData data);
    void OnHitZoneRangeDamage(HitZone zone, com.lanbenex.Agent attacker, float damage, Vector3 impulse, float exploForce, Vector3 exploPosition, float exploRadius, string wpnId, E_DamageType wpnType);

    void OnHitZoneProjectileHit(HitZone hitZone, Projectile proj, HitInfo hit);
}
