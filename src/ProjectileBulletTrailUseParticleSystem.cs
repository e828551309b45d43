/*
 * Extends the bullet trail so that a particle system under it plays while a non-real projectile is
 * live and stops before the base teardown runs.
 */
using UnityEngine;

[AddComponentMenu("Weapons/ProjectileBulletTrailUseParticleSystem")]

public class ProjectileBulletTrailUseParticleSystem : ProjectileBulletTrail
{
    private ParticleSystem ps;

    //must be overridden
    public override void Awake()
    {
        base.Awake();
        // GetComponentInChildren also searches this object itself; if nothing is found, ps stays
        // null and both guards below skip playback.
        ps = GetComponentInChildren<ParticleSystem>();
    }

    //Spawn event for the projectile
	public override void ProjectileInit( Vector3 startPos, Vector3 endPos, Vector3 dir,
                                         ProjectileInitSettings inSettings,
                                         Projectile.Type type,
                                         Projectile real = null )
    {
        base.ProjectileInit(startPos, endPos, dir, inSettings, type, real);
        // The check follows the base call, so it reads mType as set for this shot; Real
        // projectiles show no particles, and Play(true) also starts child systems.
        if(mType != Projectile.Type.Real && ps) ps.Play(true);
	}

    //Deinit / Disable event for the projectile
	public override void ProjectileDeinit()
    {
        // Stopping comes before the base deinit.
        if(mType != Projectile.Type.Real && ps) ps.Stop(true);
        base.ProjectileDeinit();
	}
}
