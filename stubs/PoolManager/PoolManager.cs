// Stand-in for the PoolManager asset (PathologicalGames), own code written from the callers: pools by name,
// Spawn re-activating a despawned copy of the same prefab (or instantiating one under the pool), Despawn,
// per-prefab limits, and "OnSpawned"/"OnDespawned" broadcast to the instance (non-public methods too).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    /// <summary>The live pools by poolName.</summary>
    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> _pools = new Dictionary<string, SpawnPool>();

        /// <summary>Throws KeyNotFoundException for an unknown (or destroyed) pool.</summary>
        public SpawnPool this[string poolName]
        {
            get
            {
                SpawnPool pool;
                if (!TryGetValue(poolName, out pool)) throw new KeyNotFoundException("No SpawnPool named " + poolName);
                return pool;
            }
        }

        public bool ContainsKey(string poolName) { SpawnPool pool; return TryGetValue(poolName, out pool); }

        public bool TryGetValue(string poolName, out SpawnPool pool)
        {
            if (_pools.TryGetValue(poolName, out pool) && pool != null) return true;
            _pools.Remove(poolName);
            pool = null;
            return false;
        }

        /// <summary>Makes a GameObject "&lt;poolName&gt;Pool" holding a new SpawnPool.</summary>
        public SpawnPool Create(string poolName)
        {
            var pool = new GameObject(poolName + "Pool").AddComponent<SpawnPool>();
            pool.poolName = poolName;
            Add(pool);
            return pool;
        }

        internal void Add(SpawnPool pool) { _pools[pool.poolName] = pool; }

        internal void Remove(SpawnPool pool)
        {
            SpawnPool current;
            if (_pools.TryGetValue(pool.poolName, out current) && ReferenceEquals(current, pool)) _pools.Remove(pool.poolName);
        }
    }

    /// <summary>Instances of one prefab and the pool's limits for it.</summary>
    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount = 1;
        public bool limitInstances;
        public int limitAmount = 100;
        public bool limitFIFO;

        internal readonly List<Transform> spawned = new List<Transform>();
        internal readonly List<Transform> despawned = new List<Transform>();

        public PrefabPool(Transform prefab) { this.prefab = prefab; }

        internal void Prune()
        {
            spawned.RemoveAll(t => t == null);
            despawned.RemoveAll(t => t == null);
        }
    }

    /// <summary>A pool; a scene copy registers under poolName (default: its object name less a "Pool" suffix).</summary>
    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        public bool dontReparent;

        readonly List<PrefabPool> _prefabPools = new List<PrefabPool>();
        int _made;

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName))
                poolName = name.EndsWith("Pool") && name.Length > 4 ? name.Substring(0, name.Length - 4) : name;
            PoolManager.Pools.Add(this);
        }

        void OnDestroy() { PoolManager.Pools.Remove(this); }

        /// <summary>Adds the prefab's pool and preloads preloadAmount inactive copies (at most limitAmount when limited).</summary>
        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            if (prefabPool.prefab == null || Find(prefabPool.prefab) != null) return;
            _prefabPools.Add(prefabPool);
            int count = prefabPool.limitInstances ? Mathf.Min(prefabPool.preloadAmount, prefabPool.limitAmount) : prefabPool.preloadAmount;
            for (int i = 0; i < count; i++)
            {
                var inst = Make(prefabPool);
                inst.gameObject.SetActive(false);
                prefabPool.despawned.Add(inst);
            }
        }

        public Transform Spawn(Transform prefab) { return Spawn(prefab, prefab.position, prefab.rotation, null); }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot) { return Spawn(prefab, pos, rot, null); }

        /// <summary>Re-uses a despawned copy of the prefab or makes one; null when the prefab's limit is reached
        /// (with limitFIFO the oldest spawned copy is despawned and re-used instead).</summary>
        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent)
        {
            var pp = Find(prefab);
            if (pp == null)
            {
                pp = new PrefabPool(prefab) { preloadAmount = 0 };
                CreatePrefabPool(pp);
            }
            pp.Prune();
            Transform inst;
            if (pp.despawned.Count == 0 && pp.limitInstances && pp.spawned.Count >= pp.limitAmount)
            {
                if (!pp.limitFIFO || pp.spawned.Count == 0) return null;
                Despawn(pp.spawned[0]);
            }
            if (pp.despawned.Count > 0)
            {
                inst = pp.despawned[0];
                pp.despawned.RemoveAt(0);
            }
            else inst = Make(pp);
            if (parent != null) inst.SetParent(parent);
            else if (!dontReparent && inst.parent != transform) inst.SetParent(transform);
            inst.position = pos;
            inst.rotation = rot;
            pp.spawned.Add(inst);
            inst.gameObject.SetActive(true);
            inst.gameObject.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
            return inst;
        }

        /// <summary>Spawns the pooled prefab of that name, else the prefab of that path in Resources.</summary>
        public Transform Spawn(string prefabName)
        {
            var pp = _prefabPools.FirstOrDefault(p => p.prefab != null && p.prefab.name == prefabName);
            Transform prefab = pp != null ? pp.prefab : null;
            if (prefab == null)
            {
                var go = Resources.Load<GameObject>(prefabName);
                prefab = go != null ? go.transform : null;
            }
            return prefab == null ? null : Spawn(prefab);
        }

        /// <summary>Spawns the system's object; it is despawned once the system is no longer alive.</summary>
        public ParticleSystem Spawn(ParticleSystem prefab, Vector3 pos, Quaternion rot)
        {
            var inst = Spawn(prefab.transform, pos, rot, null);
            if (inst == null) return null;
            var ps = inst.GetComponent<ParticleSystem>();
            if (ps != null) StartCoroutine(DespawnWhenDone(ps));
            return ps;
        }

        IEnumerator DespawnWhenDone(ParticleSystem ps)
        {
            var t = ps.transform;
            yield return null;
            while (ps != null && ps.gameObject.activeInHierarchy && ps.IsAlive(true)) yield return new WaitForSeconds(0.25f);
            if (t != null && Owns(t)) Despawn(t);
        }

        /// <summary>Deactivates the instance and keeps it for re-use; logs an error for one this pool did not spawn.</summary>
        public void Despawn(Transform instance)
        {
            if (instance == null) return;
            var pp = _prefabPools.FirstOrDefault(p => p.spawned.Contains(instance));
            if (pp == null)
            {
                Debug.LogError("SpawnPool " + poolName + ": " + instance.name + " was not spawned by this pool");
                return;
            }
            pp.spawned.Remove(instance);
            pp.despawned.Add(instance);
            instance.gameObject.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
            if (!dontReparent && instance.parent != transform) instance.SetParent(transform);
            instance.gameObject.SetActive(false);
        }

        public void Despawn(Transform instance, float seconds)
        {
            if (seconds <= 0f) Despawn(instance);
            else StartCoroutine(DespawnLater(instance, seconds));
        }

        IEnumerator DespawnLater(Transform instance, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            if (instance != null && Owns(instance)) Despawn(instance);
        }

        public void DespawnAll()
        {
            foreach (var pp in _prefabPools.ToArray())
            {
                pp.Prune();
                foreach (var t in pp.spawned.ToArray()) Despawn(t);
            }
        }

        internal bool Owns(Transform t) { return _prefabPools.Any(p => p.spawned.Contains(t)); }

        PrefabPool Find(Transform prefab) { return _prefabPools.FirstOrDefault(p => p.prefab == prefab); }

        Transform Make(PrefabPool pp)
        {
            var inst = (Transform)Instantiate(pp.prefab);
            inst.name = pp.prefab.name + (++_made).ToString("000");
            if (!dontReparent) inst.SetParent(transform);
            return inst;
        }
    }
}
