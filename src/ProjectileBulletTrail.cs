using UnityEngine;

/// <summary>
/// A projectile drawn as a bullet with a trail. The Real projectile of a player shot runs along
/// the camera line and is not drawn; its Shadow shows the shot.
/// </summary>
[AddComponentMenu("Weapons/ProjectileBulletTrail")]
public class ProjectileBulletTrail : Projectile
{
    private Renderer[] m_Renderers;

    public override void Awake()
    {
        base.Awake();
        m_Renderers = GetComponentsInChildren<Renderer>();
    }

    public override void ProjectileInit(Vector3 startPos, Vector3 endPos, Vector3 dir, ProjectileInitSettings inSettings, Projectile.Type type, Projectile real = null)
    {
        base.ProjectileInit(startPos, endPos, dir, inSettings, type, real);
        for (int i = 0; i < m_Renderers.Length; i++)
        {
            m_Renderers[i].enabled = type != Projectile.Type.Real;
        }
    }
}
