// Stand-in for the "UGUI HUD Text" asset (bl_HUDText, bl_Text), own code written from the game's subclasses
// (HUDText, TagText, DialogText, TagBarManager, tag_Text): a list of floating texts spawned from TextPrefab
// (through the "POOL_WILL_DESTROY" pool when it exists) that follow their target on screen, drift in their
// direction, fade by FadeSpeed and are despawned when faded or when the target is gone.
// bl_Guidance is the asset's own enum beside this one (bl_Guidance.cs).
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public class bl_HUDText : MonoBehaviour
{
    public Transform TextPrefab;
    public Transform CanvasParent;
    public Camera m_Cam;
    /// <summary>Alpha lost per second, in hundredths.</summary>
    public float FadeSpeed = 50f;
    public float HideDistance = 100f;
    public float MaxViewAngle = 90f;
    public bool DestroyTextOnDeath = true;

    public List<bl_Text> texts = new List<bl_Text>();

    protected Camera MCamera { get { return m_Cam != null ? m_Cam : Camera.main; } }

    public bl_Text NewText(string text, Transform trans, Color color, int size, float speed, float yAcceleration, float yAccelerationScaleFactor, bl_Guidance movement)
    {
        if (TextPrefab == null) return null;
        SpawnPool pool;
        Transform t = PoolManager.Pools.TryGetValue("POOL_WILL_DESTROY", out pool) ? pool.Spawn(TextPrefab) : (Transform)Instantiate(TextPrefab);
        var hud = t == null ? null : t.GetComponent<bl_Text>();
        if (hud == null) return null;
        if (CanvasParent != null) t.SetParent(CanvasParent, false);
        hud.m_Color = color;
        hud.m_Transform = trans;
        hud.m_text = text;
        hud.m_Size = size;
        hud.m_Speed = speed;
        hud.movement = movement;
        hud.Yquickness = yAcceleration;
        hud.YquicknessScaleFactor = yAccelerationScaleFactor;
        hud.Xcountervail = 0f;
        hud.Ycountervail = 0f;
        texts.Add(hud);
        return hud;
    }

    /// <summary>Floating texts: drift, fade and follow the top of their target's collider.</summary>
    protected virtual void Update()
    {
        Camera cam = MCamera;
        for (int i = texts.Count - 1; i >= 0; i--)
        {
            var hud = texts[i];
            if (hud == null) { texts.RemoveAt(i); continue; }
            hud.m_Color.a -= Time.deltaTime * FadeSpeed / 100f;
            if (hud.LayoutRoot != null) hud.LayoutRoot.alpha = hud.m_Color.a;
            if (hud.m_Transform == null && DestroyTextOnDeath || hud.m_Color.a <= 0f)
            {
                hud.Despawn();
                texts.RemoveAt(i);
                continue;
            }
            hud.Yquickness += Time.deltaTime * hud.YquicknessScaleFactor;
            Vector2 step = Direction(hud.movement) * hud.m_Speed * hud.Yquickness * Time.deltaTime;
            hud.Xcountervail += step.x;
            hud.Ycountervail += step.y;
            if (cam == null || hud.m_Transform == null) continue;
            Vector3 target = Top(hud.m_Transform);
            if ((target - cam.transform.position).magnitude > HideDistance || Vector3.Angle(cam.transform.forward, target - cam.transform.position) > MaxViewAngle) continue;
            Vector2 viewport = cam.WorldToViewportPoint(target);
            if (hud.m_Text != null)
            {
                hud.m_Text.text = hud.m_text;
                hud.m_Text.color = hud.m_Color;
                hud.m_Text.fontSize = hud.m_Size;
            }
            if (hud.Rect != null)
            {
                hud.Rect.anchorMin = viewport;
                hud.Rect.anchorMax = viewport;
                hud.Rect.anchoredPosition = new Vector2(hud.Xcountervail, hud.Ycountervail);
            }
        }
    }

    /// <summary>Despawns every text.</summary>
    protected virtual void OnDisable()
    {
        foreach (var hud in texts.ToArray()) if (hud != null) hud.Despawn();
        texts.Clear();
    }

    /// <summary>The on-screen height in pixels of the target's collider (0 without a collider or camera).</summary>
    protected int ScreenPosition(Transform t)
    {
        var col = t.GetComponent<Collider>();
        Camera cam = MCamera;
        if (col == null || cam == null) return 0;
        Vector3 half = Vector3.up * col.bounds.size.y * 0.5f;
        return (int)(cam.WorldToScreenPoint(col.bounds.center + half).y - cam.WorldToScreenPoint(col.bounds.center - half).y);
    }

    static Vector3 Top(Transform t)
    {
        var col = t.GetComponent<Collider>();
        return col == null ? t.position : col.bounds.center + Vector3.up * col.bounds.size.y * 0.5f;
    }

    static Vector2 Direction(bl_Guidance g)
    {
        switch (g)
        {
            case bl_Guidance.Down: return Vector2.down;
            case bl_Guidance.Left: return Vector2.left;
            case bl_Guidance.Right: return Vector2.right;
            case bl_Guidance.LeftUp: return new Vector2(-1f, 1f).normalized;
            case bl_Guidance.RightUp: return new Vector2(1f, 1f).normalized;
            case bl_Guidance.LeftDown: return new Vector2(-1f, -1f).normalized;
            case bl_Guidance.RightDown: return new Vector2(1f, -1f).normalized;
            default: return Vector2.up;
        }
    }
}

/// <summary>One HUD text: its label, target, colour and motion state.</summary>
public class bl_Text : MonoBehaviour
{
    public Text m_Text;
    public CanvasGroup LayoutRoot;
    [SerializeField] RectTransform m_Rect;

    public Transform m_Transform;
    public Color m_Color = Color.white;
    public string m_text = "";
    public int m_Size;
    public float m_Speed;
    public bl_Guidance movement;
    public float Yquickness;
    public float YquicknessScaleFactor;
    public float Xcountervail;
    public float Ycountervail;

    public RectTransform Rect
    {
        get
        {
            if (m_Rect == null) m_Rect = transform as RectTransform ?? GetComponent<RectTransform>();
            return m_Rect;
        }
    }

    /// <summary>The label's size on the canvas.</summary>
    public Vector2 Size { get { return Rect != null ? Rect.sizeDelta : Vector2.zero; } }

    /// <summary>Back to the pool that spawned it, else destroyed.</summary>
    public void Despawn()
    {
        if (this == null) return;
        SpawnPool pool;
        if (PoolManager.Pools.TryGetValue("POOL_WILL_DESTROY", out pool) && pool.Owns(transform)) pool.Despawn(transform);
        else Destroy(gameObject);
    }
}
