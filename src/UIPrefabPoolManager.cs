/*
 * Keeps one static registry of pools keyed by prefab name, built from the inspector list when the
 * component wakes. Static Spawn and Despawn route objects to the matching pool. Objects with no
 * matching pool are cloned or destroyed directly instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPrefabPoolManager : MonoBehaviour
{
    public static UIPrefabPoolManager Instance { get; private set; }
    /// <summary>
    /// Static, so it outlives any single manager; OnDestroy clears each pool and then sets this to
    /// null.
    /// </summary>
    private static Dictionary<string, UIPrefabPool> Pools = new Dictionary<string,UIPrefabPool>();

    public List<UIPrefabPool> PrefabPoolCollection;

    public bool LoadEnd = false;
    GameObject _recycle;

    void Awake()
    {
        // Must be set before InitializePrefabPools, because pool allocation reads
        // Instance.Recycle.
        Instance = this;
        _recycle = new GameObject();
        _recycle.transform.SetParent(transform);
        _recycle.AddComponent<UIPanel>();
        // Parked objects sit under this inactive parent, so they stay hidden even if one is set
        // active by itself.
        _recycle.SetActive(false);
        InitializePrefabPools();
    }

    void OnLevelWasLoaded()
    {
    }

    void OnDestroy()
    {
        if (Pools != null)
        {
            foreach (var pool in Pools)
            pool.Value.Clear();
            Pools.Clear();
            Pools = null;
        }
        Instance = null;
        Destroy(gameObject);
    }

    void InitializePrefabPools()
    {
        if (PrefabPoolCollection == null)
        {
            return;
        }

        foreach (UIPrefabPool pool in PrefabPoolCollection)
        {
            // Skipped entries get no Awake and no registry key.
            if (pool == null || pool.Prefab == null)
            {
                DEBUG.LogWarning("Null or empty prefab found");
                continue;
            }

            pool.Awake();

            if (Pools == null)
            {
                Pools = new Dictionary<string, UIPrefabPool>();
            }

            // Dictionary.Add throws on a duplicate key, so two prefabs with the same name stop the
            // loop before LoadEnd is set.
            Pools.Add(pool.Prefab.PrefabName, pool);
            
        }

        LoadEnd = true;
    }

    public static bool PoolExists(string name)
    {
        return Pools.ContainsKey(name);
    }

    public static bool PoolExists(GameObject go)
    {
        var pop = go.GetComponent<UIPoolObject>();
        return pop != null && Pools.ContainsKey(pop.PrefabName);
    }

    public static GameObject Spawn(string name)
    {
        UIPrefabPool tempPool;
        if (Pools.TryGetValue(name, out tempPool))
            return tempPool.Spawn();
        else
            foreach(string key in Pools.Keys)
                DEBUG.LogWarning(key);
        DEBUG.LogWarning("Can't spawn prefab:" + name + ",key count:" +Pools.Keys.Count);
        return null;
    }

    public static GameObject Spawn(GameObject go)
    {
        var pop = go.GetComponent<UIPoolObject>();

        if (pop != null && PoolExists(pop.PrefabName))
        {
            return Pools[pop.PrefabName].Spawn();
        }
        else
        {
            // The fresh clone is tracked by no pool, and a later Despawn destroys it unless it
            // carries a UIPoolObject whose PrefabName is registered.
            return GameObject.Instantiate(go);
        }
    }

    public static void Despawn(GameObject go)
    {
        if (go == null)
        {
            return;
        }

        var pop = go.GetComponent<UIPoolObject>();
        if (pop == null || !PoolExists(pop.PrefabName))
        {
            // Objects without a registered pool are destroyed rather than parked.
            Destroy(go);
        }
        else
        {
            Pools[pop.PrefabName].Despawn(go);
        }
    }

    public Transform Recycle
    {
        get
        {
            return _recycle.transform;
        }
    }
}
