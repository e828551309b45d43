/*
 * Keeps a stack of inactive copies of one prefab, parented under the manager's recycle transform.
 * Awake fills the stack with PreAlloc copies. Pop adds AllocBlock more whenever the stack is
 * empty. Spawn and Despawn wrap Pop and Push with the instance's own state callbacks. SpawnCount
 * counts copies handed out and never goes below zero.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class UIPrefabPool
{
    public int PreAlloc = 8;
    public int AllocBlock = 1;

    public UIPoolObject Prefab;

    Stack<GameObject> Pool;
    int SpawnCount;

    public void Awake()
    {
        // Clones copy this field from the prefab, so Despawn can match an instance to this pool by
        // name.
        Prefab.PrefabName = Prefab.gameObject.name;
        Pool = new Stack<GameObject>(PreAlloc);
        Allocate(PreAlloc);
    }

    void Allocate(int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject go = (GameObject)GameObject.Instantiate(Prefab.gameObject);
            // The loop index is appended to each clone's name, so a block of two clones of Item
            // gives Item(Clone)0 and Item(Clone)1.
            go.name += i.ToString();
            go.transform.SetParent(UIPrefabPoolManager.Instance.Recycle);
            Pool.Push(go);
            go.gameObject.SetActive(false);
        }
    }

    public GameObject Pop()
    {
        if (Pool.Count > 0)
        {
            SpawnCount++;
            return Pool.Pop();
        }
        Allocate(AllocBlock);
        // AllocBlock must be at least 1 for this recursive call to find an item.
        return Pop();
    }

    public void Push(GameObject go)
    {
        SpawnCount = Mathf.Max(SpawnCount - 1, 0);
        Pool.Push(go);
    }

    /** Main usage API for First-class Support
    |*|
    |*|Spawn
    |*|Despawn
    |*|
    */
    public GameObject Spawn()
    {
        var go = Pop();
        if (go != null)
        {
            go.GetComponent<UIPoolObject>().OnSpawn();
        }
        return go;
    }

    public void Despawn(GameObject go)
    {
        var pop = go.GetComponent<UIPoolObject>();
        // The already-in-stack check means that despawning twice cannot push the same object
        // twice.
        if (pop == null || pop.PrefabName != Prefab.PrefabName || Pool.Contains(go))
        {
            return;//Native InstanceObject will not implement UIPoolObject
        }

        pop.OnDespawn();
        Push(go);
    }

    public void Clear()
    {
        while (Pool.Count > 0)
        {
            var go = Pool.Pop();
            GameObject.Destroy(go);
        }
        SpawnCount = 0;
        Pool.Clear();
    }
}
