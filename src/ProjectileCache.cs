using UnityEngine;

internal class ProjectileCache : ResourceCache
{
    private readonly string m_ProjectileType;

    /// <summary>
    /// InitialSize is passed to the base for both of its size arguments.
    /// </summary>
    public ProjectileCache(string Type, string Prefab, int InitialSize, Transform parentTransform = null) : base(Prefab, InitialSize, InitialSize, parentTransform)
    {
        m_ProjectileType = Type;
    }

    public ProjectileCache(string Type, GameObject Prefab, int InitialSize, Transform parentTransform = null) : base(Prefab, InitialSize, InitialSize, parentTransform)
    {
        m_ProjectileType = Type;
    }

    // Must be used only to spawn a projectile 'real' class
    public Projectile Get()
    {
        // Returns null when the underlying pool hands out nothing; callers must check.
        Projectile p = null;
        GameObject Obj = base.Get();
        if (Obj != null)
        {
            // Relocate it away from visibility
            Obj.transform.position = new Vector3(0, 0, 10000);
            Obj.SetActive(true);
            p = Obj.GetComponent<Projectile>();
            // This tags the projectile with its cache key so ReturnProjectile can find this cache
            // again.
            p.ProjectileBulletName = m_ProjectileType;
        }
        return p;
    }

    // Must be used only to return a projectile 'real' class
    public void Return(Projectile Proj)
    {
        GameObject Obj = Proj.gameObject;
        Obj.SetActive(false);

        base.Return(Obj);
    }
}
