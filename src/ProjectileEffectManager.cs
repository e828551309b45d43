/*
 * Singleton that spawns hit particles and surface decals from one shared PathologicalGames pool,
 * "POOL_WILL_DESTROY". Start creates that pool if needed and adds a decal prefab pool. Every spawn
 * and despawn indexes the pool by name, so Start or GetExplosion must have created it first. A
 * level load despawns everything it holds.
 */
using UnityEngine;
using PathologicalGames;

public class ProjectileEffectManager : MonoBehaviour {

	public static ProjectileEffectManager Instance { get; private set;}
	
	public Transform decal;
	public ParticleSystem effect;
	/// <summary>
	/// The ~ covers all three bits, so decals go on every layer except Door, Fence and Enemy.
	/// </summary>
	public LayerMask decalLayers = ~(1 << (int)Layer.Door | (1 << (int)Layer.Fence) | (1 << (int)Layer.Enemy));

	void Awake() {
		Instance = this;
	}

	void Start(){
		if (!PoolManager.Pools.ContainsKey("POOL_WILL_DESTROY")) {
			var newPool = PoolManager.Pools.Create("POOL_WILL_DESTROY");
			newPool.transform.SetParent(transform);

			PoolManager.Pools["POOL_WILL_DESTROY"].dontReparent = false;
		}

		PrefabPool sharedPool = new PrefabPool(decal);
		sharedPool.limitInstances = true;
		// With FIFO and a limit of 20, the 21st decal spawn reuses the oldest decal instead of
		// growing the pool.
		sharedPool.limitFIFO = true;
		sharedPool.limitAmount = 20;
		sharedPool.preloadAmount = 20;
		PoolManager.Pools["POOL_WILL_DESTROY"].CreatePrefabPool(sharedPool);
	}



	public void SpawnProjectileEffect(Projectile projectile, HitInfo hit){
		
		if (effect != null) {
			SpawnEffect(effect, hit.point, projectile.Transform.rotation);
		}

		SpawnDecalProjectile(hit);

	}

	void SpawnDecalProjectile (HitInfo hit) {
		if(decal == null){ return;}
		// A collider on layer 8 tests bit 256; a zero result means the mask excludes that layer
		// and no decal is placed.
		if (((decalLayers.value & (1 << hit.collider.gameObject.layer)) == 0)) { return;}
		Transform spawnedTrans = PoolManager.Pools["POOL_WILL_DESTROY"].Spawn(decal);
		spawnedTrans.position = hit.point;
		// LookRotation aims the decal's forward axis along the surface normal.
		spawnedTrans.rotation = Quaternion.LookRotation(hit.normal);
	}

	public ParticleSystem SpawnEffect(ParticleSystem toSpawn, Vector3 pos, Quaternion rot){
		return PoolManager.Pools["POOL_WILL_DESTROY"].Spawn(toSpawn, pos, rot);
	}

	public void DespawnEffect(ParticleSystem toDespawn, float seconds){
		PoolManager.Pools["POOL_WILL_DESTROY"].Despawn(toDespawn.transform, seconds);
	}

	public void OnLevelWasLoaded(int level){
		// Unity calls this after a scene load; it returns all live effects and decals to the pool.
		PoolManager.Pools["POOL_WILL_DESTROY"].DespawnAll();
	}

	internal Explosion GetExplosion(Explosion explosion, Vector3 vector3, Quaternion quaternion)
    {
        if (!PoolManager.Pools.ContainsKey("POOL_WILL_DESTROY"))
        {
            PoolManager.Pools.Create("POOL_WILL_DESTROY");
        }
        // Spawns the explosion's ParticleSystem, then returns the Explosion component of the
        // spawned instance; the sound plays at this manager's transform, not at the spawn point.
        var partcleSystem =PoolManager.Pools["POOL_WILL_DESTROY"].Spawn(explosion.GetComponent<ParticleSystem>(), vector3, quaternion);
		GamingSoundController.Instance.PlayExploreSound(transform);
		return partcleSystem.GetComponent<Explosion>();
	}
}
