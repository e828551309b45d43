using com.lanbenex;
using UnityEngine;

/// <summary>
/// A collider part of a damageable owner (head, body, barricade...). Hits on it are passed to its
/// owner, which applies DamageModifier; a ComboZone hit shows as a combo.
/// </summary>
public class HitZone : MonoBehaviour
{
    public float DamageModifier = 1f;
    public bool ComboZone;

    public IHitZoneOwner HitZoneOwner { get; private set; }
    public Agent ZoneAgent { get; private set; }

    private Collider _collider;

    protected virtual void Awake()
    {
        _collider = GetComponent<Collider>();
        // Agents Init their zones in Start; owners that do not (DamageableComponent) are found
        // upward.
        if (HitZoneOwner == null)
        {
            HitZoneOwner = GetComponentInParent<IHitZoneOwner>();
            ZoneAgent = GetComponentInParent<Agent>();
        }
    }

    public void Init(IHitZoneOwner owner, Agent agent)
    {
        HitZoneOwner = owner;
        ZoneAgent = agent;
    }

    /// <summary>
    /// The centre of the zone's collider, or its position without one.
    /// </summary>
    public Vector3 Center
    {
        get { return _collider ? _collider.bounds.center : transform.position; }
    }

    public virtual void OnProjectileHit(Projectile proj, HitInfo hit)
    {
        if (HitZoneOwner != null)
        {
            HitZoneOwner.OnHitZoneProjectileHit(this, proj, hit);
        }
    }

    public void OnMeleeDamage(DamageData data)
    {
        if (HitZoneOwner != null && HitZoneOwner.IsValidHit(data.Attacker))
        {
            HitZoneOwner.OnHitZoneMeleeDamage(this, data);
        }
    }

    public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
    {
        Rigidbody body = GetComponent<Rigidbody>();
        if (body)
        {
            body.AddForceAtPosition(force, position, mode);
        }
    }
}
