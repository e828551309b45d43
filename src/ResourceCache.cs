using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of inactive copies of one prefab under a parent: starts with initialSize copies and makes
/// new ones on demand up to maxSize, after which Get returns null until one is returned.
/// </summary>
public class ResourceCache
{
    private readonly GameObject m_Prefab;
    private readonly int m_MaxSize;
    private readonly Transform m_Parent;
    private readonly Stack<GameObject> m_Free = new Stack<GameObject>();
    private int m_Created;

    public ResourceCache(string path, int initialSize, int maxSize, Transform parent = null)
        : this(ResourceManager.Load<GameObject>(path), initialSize, maxSize, parent)
    {
    }

    public ResourceCache(GameObject prefab, int initialSize, int maxSize, Transform parent = null)
    {
        m_Prefab = prefab;
        m_MaxSize = maxSize;
        m_Parent = parent;
        while (m_Created < initialSize)
        {
            m_Free.Push(Create());
        }
    }

    private GameObject Create()
    {
        m_Created++;
        GameObject obj = m_Prefab.Instantiate();
        obj.transform.SetParent(m_Parent);
        obj.SetActive(false);
        return obj;
    }

    public GameObject Get()
    {
        if (m_Free.Count > 0)
        {
            return m_Free.Pop();
        }
        return m_Created < m_MaxSize ? Create() : null;
    }

    public void Return(GameObject obj)
    {
        obj.transform.SetParent(m_Parent);
        m_Free.Push(obj);
    }
}
