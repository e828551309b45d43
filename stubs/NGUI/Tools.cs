// Stand-in for the NGUI asset's helpers (own code, not NGUI's): NGUITools, NGUIMath, RealTime.
using UnityEngine;

public static class NGUITools
{
    /// <summary>Instantiates prefab under parent with an identity local transform and the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.SetParent(parent.transform, false);
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>Destroys obj; a GameObject is first detached so its parent no longer lists it.</summary>
    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        GameObject go = obj as GameObject;
        if (go != null) go.transform.SetParent(null);
        Object.Destroy(obj);
    }

    /// <summary>T on go or its nearest ancestor that has one.</summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }
}

public static class NGUIMath
{
    /// <summary>
    /// Slows velocity as if a per-millisecond drag of (1 - strength/1000) applied over deltaTime, and
    /// returns the distance covered meanwhile (scaled to per-frame units).
    /// </summary>
    public static Vector2 SpringDampen(ref Vector2 velocity, float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        float perMs = 1f - strength * 0.001f;
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        if (perMs >= 1f) return velocity * (ms * 0.06f);
        if (perMs <= 0f) { velocity = Vector2.zero; return Vector2.zero; }
        float left = Mathf.Pow(perMs, ms);
        Vector2 moved = velocity * ((left - 1f) / Mathf.Log(perMs));
        velocity = velocity * left;
        return moved * 0.06f;
    }
}

/// <summary>Time that ignores Time.timeScale.</summary>
public class RealTime : MonoBehaviour
{
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
