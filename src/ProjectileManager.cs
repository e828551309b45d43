using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("Weapons/ProjectileManager")]
public class ProjectileManager : MonoBehaviour
{
    // Static Singleton
    public static ProjectileManager Instance;

    // ProjectileManager holds two list, one is for storing active projectiles, another
    // is caching of object pools.
    // 
    private List<Projectile> m_Active;
    /// <summary>
    /// Maps each real player projectile to its shadow; only player shots have an entry.
    /// </summary>
    private Dictionary<Projectile, Projectile> m_Shadow;
    private Dictionary<string, ProjectileCache> m_Caches;

    //Delegates

    public event Action<Projectile> OnProjectileFinished;


/*
    This will be registered to a static gameobject. A static one since I wan to make this kind of singleton

*/

private void Awake()
{
    // Static singleton property
    if (Instance == null)
    {
       // Only the first instance gets lists; later instances leave theirs null.
       Instance = this;

       m_Active = new List<Projectile>(0x10); 
       m_Caches = new Dictionary<string, ProjectileCache>(); 
       m_Shadow = new Dictionary<Projectile, Projectile>();
   }
}


	// This is assigned to one of the system event updates, is only called by Unity, right now it is at fixedupdate and lateupdate
    private void CollectUnusedProjectiles()
    {
        int count = m_Active.Count;

        // Walking backwards lets RemoveAt drop an entry without shifting the entries still to be
        // visited.
        while (count-- > 0)
          {
               Projectile proj = m_Active[count];
               if (proj.IsFinished()) 
               {
                      // ALSO free shadow projectile
                      Projectile shadowProj;
                      // The shadow is returned and unlinked first, so UpdateProjectiles never
                      // updates it after its real projectile is gone.
                      if (m_Shadow.TryGetValue(proj, out shadowProj))
                      {
                          ReturnProjectile(shadowProj);
                          m_Shadow.Remove(proj);
                      }

                      // Notify all callbacks
                      if (OnProjectileFinished != null) OnProjectileFinished(proj);

                      // Return it to cache
                      ReturnProjectile(proj);

                      // Remove it quickly for not allocating memory by removing from the end
                      m_Active.RemoveAt(count);
                 }
            }
    }

	//Assigned to one unity event update
    private void FixedUpdate()
    {
        CollectUnusedProjectiles();
    }

	//Assigned to one unity event update
    private void LateUpdate()
    {
        CollectUnusedProjectiles();
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null; 
            m_Caches = null;
            m_Active.Clear();
            m_Active = null;
        }
    }

    private void RegisterType(string projectileBulletName, string Prefab, int InitCount)
    {
        // The first registration wins; a later prefab for the same name is ignored.
        if (m_Caches.ContainsKey(projectileBulletName))
        {
            // Already defined type!
            return;
        }

        // Create cache instance and register it into m_Caches
        m_Caches[projectileBulletName] = new ProjectileCache(projectileBulletName, Prefab, InitCount, transform);
    }

    public void Reset()
    {
        // Every active projectile is deinitialized and returned to its cache before the list is
        // emptied.
        for (int i=0;i<m_Active.Count;i++)
        {
            Projectile p = m_Active[i];
            p.ProjectileDeinit();
            ReturnProjectile(p);
            Projectile shadowProj;
            if (m_Shadow.TryGetValue(p, out shadowProj))
            {
                ReturnProjectile(shadowProj);
            }
        }
        m_Active.Clear();
        m_Shadow.Clear();
    }

    public void ReturnProjectile(Projectile Proj)
    {
        if (Proj != null)
        {
            // The dictionary indexer throws for a name that was never registered, so only
            // projectiles taken from a cache may come here.
            ProjectileCache cache = m_Caches[Proj.ProjectileBulletName];
            if (cache != null)
            {
                // Deinitialize projectile first
                 Proj.ProjectileDeinit();

                // Return to cache
                 cache.Return(Proj);
            }
        }
    }
    public void CacheProjectile(string Type, int cacheSize){
        // The type name serves as both the cache key and the prefab path.
        RegisterType(Type, Type, cacheSize); 
    }

    // Spawn projectile is used to generate new projectiles from code
    // 
    public Projectile SpawnProjectile(Vector3 EndPos, Vector3 RealStartPos, Vector3 RealDir, Vector3 ShadowStartPos, Vector3 ShadowDir, ProjectileInitSettings Settings)
    {
        // Find if given projectile type even registered in cache system
        ProjectileCache cache;

        // Find projectile cache
        string type = Settings.ProjectileBulletName;
        if (!m_Caches.TryGetValue(type, out cache))
        {
            // An unknown type is registered with two instances, one for a real shot and one for
            // its shadow, and the retry then finds the cache.
            RegisterType(type, type, 2);
            return SpawnProjectile(EndPos, RealStartPos, RealDir, ShadowStartPos, ShadowDir, Settings);
        }

        // Obtain new projectile object from cache
        Projectile p = cache.Get();

        // Initialize projectile
        if (p != null)
        {
            // A player shot gets a real projectile from the real start and a linked shadow from
            // the shadow start, both aimed at EndPos. NPC shots use only the shadow start and
            // direction.
            if (Settings.Agent is AgentPlayer)
            {
                // PlayerActor
                p.ProjectileInit(RealStartPos, EndPos, RealDir, Settings, Projectile.Type.Real, null);

                // Add into active list
                m_Active.Add(p);

                // Shadow shot into center
                Projectile ShadowProj = cache.Get();
                // When the cache is empty, the player shot goes ahead without a shadow.
                if (ShadowProj != null)
                {
                    // No force applied into center, as it will fly straight to center of screen
                    ShadowProj.ProjectileInit(ShadowStartPos, EndPos, ShadowDir, Settings, Projectile.Type.Shadow, p);

                    // Remember the link
                    m_Shadow.Add(p, ShadowProj);
                }
            }
            else
            {
                // NPC are normal shooting actors
                p.ProjectileInit(ShadowStartPos, EndPos, ShadowDir, Settings, Projectile.Type.Normal);

                // Add into active list
                m_Active.Add(p);
            }

            return p;
        }

        // Nothing is added to the active list when the cache gives no projectile.
        return null;
    }


    private void Update()
    {
        UpdateProjectiles();
    }

    private void UpdateProjectiles()
    {
        float deltaTime = TimeManager.DeltaTime();
        // Updates are skipped while time is effectively stopped.
        if (deltaTime > 0.0001f)
        {
            // Projectiles of non-player agents advance with the enemy delta time, and a shadow
            // always uses the same step as its real projectile.
            float enemyDeltaTime = TimeManager.DeltaTime(true);
            for (int i = 0; i < m_Active.Count; i++)
            {
                Projectile p = m_Active[i];

                // Finished projectiles are left here for CollectUnusedProjectiles to recycle.
                if (!p.IsFinished())
                {
                    // Do update on it
                    p.ProjectileUpdate(p.Agent != null && !p.Agent.IsPlayer ? enemyDeltaTime : deltaTime);

                    // Update shadow projectile too
                    Projectile SP;
                    if (m_Shadow.TryGetValue(p, out SP))
                    {
                        SP.ProjectileUpdate(p.Agent != null && !p.Agent.IsPlayer ? enemyDeltaTime : deltaTime);
                    }
                }
            }
        }
    }
}
