/*
 * Lets a projectile hit on this zone take down the boss part found by searching upward from this
 * object, at most once per time the flag is set, before the normal HitZone handling runs.
 */
using UnityEngine;

public class BossHitZone : HitZone 
{
    protected BossPartsStates _BossPartsStates;
    protected bool m_TakeDownOnDamage;

    //
    // Properties
    //

    public BossPartsStates BossPartsStates
    {
        get
        {
            if (_BossPartsStates == null)
            {
                // Resolved on first access and cached; if nothing is found, the upward search
                // repeats on the next access.
                _BossPartsStates = gameObject.GetFirstComponentUpward<BossPartsStates>();
            }
            return _BossPartsStates;
        }
    }

    public bool TakeDownOnDamage
    {
        get
        {
            return m_TakeDownOnDamage;
        }
        set
        {
            m_TakeDownOnDamage = value;
        }
    }

    //
    // Methods
    //

    public override void OnProjectileHit(Projectile proj, HitInfo hit) 
    {
        // take the boss part down on the first damage when requested
        if (TakeDownOnDamage) {
            BossPartsStates.TakeDown();
            // Clearing the flag keeps later hits from calling TakeDown again until it is set once
            // more.
            TakeDownOnDamage = false;
        }

        base.OnProjectileHit(proj, hit);
    }
}
