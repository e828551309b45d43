/*
 * Tracks whether one pooled UI instance is in use and switches it between active and parked,
 * raising Spawned or Despawned after each real change. A call made in the state it would produce
 * returns early, so handlers fire only once per change.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPoolObject : MonoBehaviour
{
    public string PrefabName;

    public System.EventHandler Spawned;
    public System.EventHandler Despawned;

    private bool m_isSpawned = false;
    public bool IsSpawned
    {
        get { return m_isSpawned; }
        private set { m_isSpawned = value; }
    }

    void Awake()
    {
        
    }
    
    public void OnSpawn()
    {
        if (IsSpawned)
        {
            return;
        }
        IsSpawned = true;
        gameObject.SetActive(true);
        if (Spawned != null)
        {
            Spawned(this, null);
        }
    }
    
    public void OnDespawn()
    {
        if (!IsSpawned)
        {
            return;
        }
        IsSpawned = false;
        // Coroutines stop before the object is reparented and deactivated, so none keeps running
        // on a parked instance.
        StopAllCoroutines();
        gameObject.transform.SetParent(UIPrefabPoolManager.Instance.Recycle);
        gameObject.SetActive(false);
        if (Despawned != null)
        {
            Despawned(this, null);
        }
    }

    public void Despawn()
    {
        // Goes through the manager, which picks the pool by PrefabName or destroys the object if
        // no pool matches.
        UIPrefabPoolManager.Despawn(gameObject);
    }
}
