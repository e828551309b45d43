using com.lanbenex;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// Blast on a pooled particle effect. The frame after it is spawned (so the spawner can set causer
/// and damage) it deals damage to every hit zone within radius, damageToFriend to the causer's
/// friends, then it is despawned when its particles end. Without a causer it is only an effect.
/// </summary>
public class Explosion : MonoBehaviour
{
    public Agent causer;
    public string fromWeapon = string.Empty;
    public float damage;
    public float damageToFriend;
    public float impulse;
    public float radius = 4f;

    private bool m_Exploded;

    void OnSpawned()
    {
        m_Exploded = false;
    }

    void Update()
    {
        if (m_Exploded)
        {
            return;
        }
        m_Exploded = true;
        Explode();

        ParticleSystem particles = GetComponent<ParticleSystem>();
        if (PoolManager.Pools.ContainsKey("POOL_WILL_DESTROY"))
        {
            PoolManager.Pools["POOL_WILL_DESTROY"].Despawn(transform, particles ? particles.duration : 0f);
        }
    }

    private void Explode()
    {
        if (causer == null)
        {
            return;
        }
        Vector3 center = transform.position;
        foreach (Collider collider in Physics.OverlapSphere(center, radius))
        {
            HitZone zone = collider.GetComponent<HitZone>();
            if (zone == null || zone.HitZoneOwner == null)
            {
                continue;
            }
            // Owners take blast damage through their body zones only.
            bool friend = zone.ZoneAgent != null && zone.ZoneAgent.IsFriend(causer);
            Vector3 push = (zone.Center - center).normalized * impulse;
            zone.HitZoneOwner.OnHitZoneRangeDamage(zone, causer, friend ? damageToFriend : damage, push, impulse, center, radius, fromWeapon, E_DamageType.Explosion);
        }
    }
}
