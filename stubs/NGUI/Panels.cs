// Stand-in for the NGUI asset's panels and layout (own code, not NGUI's): UIDrawCall, UIPanel, UIRoot,
// UIScrollView, UICenterOnChild, SpringPanel, UIGrid. Geometry is kept in the panel's local space.
using System.Collections.Generic;
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None = 0, SoftClip = 3 }
}

/// <summary>A panel: own alpha and a clip region (baseClipRegion moved by clipOffset).</summary>
public class UIPanel : UIRect
{
    float mAlpha = 1f;
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    /// <summary>Centre x, y and size z (width), w (height) of the clip area, before clipOffset.</summary>
    public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);
    /// <summary>Moved by scroll views so the clip area follows the content.</summary>
    public Vector2 clipOffset;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

    /// <summary>Clip centre and size in panel space; an unclipped panel covers the screen.</summary>
    public Vector4 finalClipRegion
    {
        get
        {
            if (clipping == UIDrawCall.Clipping.None)
                return new Vector4(clipOffset.x, clipOffset.y, Screen.width, Screen.height);
            return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, baseClipRegion.z, baseClipRegion.w);
        }
    }

    /// <summary>
    /// The move that brings content spanning min..max back into the clip area: content bigger than the
    /// area must cover it, smaller content must lie inside it. Zero when nothing needs moving.
    /// </summary>
    public virtual Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        Vector4 cr = finalClipRegion;
        float hx = cr.z * 0.5f, hy = cr.w * 0.5f;
        return new Vector3(Constrain(min.x, max.x, cr.x - hx, cr.x + hx), Constrain(min.y, max.y, cr.y - hy, cr.y + hy), 0f);
    }

    static float Constrain(float cMin, float cMax, float aMin, float aMax)
    {
        bool covers = cMax - cMin > aMax - aMin;
        if (covers ? cMin > aMin : cMin < aMin) return aMin - cMin;
        if (covers ? cMax < aMax : cMax > aMax) return aMax - cMax;
        return 0f;
    }

    /// <summary>Moves the panel by delta while keeping the clip area in place on screen.</summary>
    internal void MoveRelative(Vector3 delta)
    {
        cachedTransform.localPosition += delta;
        clipOffset = new Vector2(clipOffset.x - delta.x, clipOffset.y - delta.y);
    }
}

/// <summary>Root of an NGUI hierarchy; lists the enabled roots for Broadcast.</summary>
public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    /// <summary>Virtual screen height; 0 (the default here) keeps one unit per pixel.</summary>
    public int manualHeight;

    public float pixelSizeAdjustment
    {
        get { return (manualHeight > 0 && Screen.height > 0) ? (float)manualHeight / Screen.height : 1f; }
    }

    protected void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    protected void OnDisable() { list.Remove(this); }

    public static float GetPixelSizeAdjustment(GameObject go)
    {
        UIRoot root = NGUITools.FindInParents<UIRoot>(go);
        return root != null ? root.pixelSizeAdjustment : 1f;
    }

    /// <summary>Sends funcName to every object under every enabled root.</summary>
    public static void Broadcast(string funcName)
    {
        foreach (UIRoot root in list.ToArray())
            if (root != null && root.gameObject.activeInHierarchy)
                root.BroadcastMessage(funcName, SendMessageOptions.DontRequireReceiver);
    }
}

/// <summary>Scrolls a clipped panel by moving it (and its clip offset) over the child widgets.</summary>
[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
    public enum DragEffect { None, Momentum, MomentumAndSpring }

    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public bool restrictWithinPanel = true;
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;

    [System.NonSerialized] UIPanel mPanel;
    [System.NonSerialized] UICenterOnChild mCenter;

    /// <summary>Set by an enabled UICenterOnChild below; otherwise the first one among the children.</summary>
    public UICenterOnChild centerOnChild
    {
        get { if (mCenter == null) mCenter = GetComponentInChildren<UICenterOnChild>(); return mCenter; }
        set { mCenter = value; }
    }

    UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }

    public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }
    public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }

    /// <summary>Bounds of the active child widgets in this object's local space.</summary>
    public Bounds bounds
    {
        get
        {
            Transform me = transform;
            bool any = false;
            Bounds b = new Bounds(Vector3.zero, Vector3.zero);
            foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
            {
                if (!w.enabled) continue;
                float hw = w.width * 0.5f, hh = w.height * 0.5f;
                for (int i = 0; i < 4; ++i)
                {
                    Vector3 corner = new Vector3((i & 1) == 0 ? -hw : hw, (i & 2) == 0 ? -hh : hh, 0f);
                    Vector3 p = me.InverseTransformPoint(w.cachedTransform.TransformPoint(corner));
                    if (!any) { b = new Bounds(p, Vector3.zero); any = true; }
                    else b.Encapsulate(p);
                }
            }
            return b;
        }
    }

    /// <summary>Puts the content's contentPivot corner at the matching corner of the clip area.</summary>
    public void ResetPosition()
    {
        Vector2 pv = UIWidget.PivotOffset(contentPivot);
        SetDragAmount(pv.x, 1f - pv.y, false);
    }

    /// <summary>Moves so the clip area sits at x (0 left .. 1 right) and y (0 top .. 1 bottom) over the content.</summary>
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        UIPanel p = panel;
        if (p == null) return;
        Bounds b = bounds;
        if (b.min.x == b.max.x || b.min.y == b.max.y) return;
        Vector4 clip = p.finalClipRegion;
        float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
        float cx = Mathf.Lerp(b.min.x + hx, b.max.x - hx, x);
        float cy = Mathf.Lerp(b.max.y - hy, b.min.y + hy, y);
        Vector3 delta = new Vector3(canMoveHorizontally ? clip.x - cx : 0f, canMoveVertically ? clip.y - cy : 0f, 0f);
        if (delta.x != 0f || delta.y != 0f) p.MoveRelative(delta);
    }

    /// <summary>Mouse-wheel style scroll: moves the content by delta * 25 units along the free axis.</summary>
    public void Scroll(float delta)
    {
        UIPanel p = panel;
        if (p == null || delta == 0f) return;
        float d = delta * 25f;
        if (canMoveHorizontally) p.MoveRelative(new Vector3(d, 0f, 0f));
        else if (canMoveVertically) p.MoveRelative(new Vector3(0f, -d, 0f));
    }
}

/// <summary>Springs the parent scroll view so a chosen child sits at the centre of the clip area.</summary>
public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public OnCenterCallback onCenter;
    public float springStrength = 8f;
    [System.NonSerialized] GameObject mCentered;

    protected void OnEnable()
    {
        UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (sv != null) sv.centerOnChild = this;
        Recenter();
    }

    /// <summary>Centres on the active child closest to the clip centre.</summary>
    void Recenter()
    {
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (panel == null) return;
        Vector4 cr = panel.finalClipRegion;
        Vector3 centre = new Vector3(cr.x, cr.y, 0f);
        Transform best = null;
        float bestDist = float.MaxValue;
        Transform me = transform;
        for (int i = 0; i < me.childCount; ++i)
        {
            Transform t = me.GetChild(i);
            if (!t.gameObject.activeInHierarchy) continue;
            Vector3 local = panel.cachedTransform.InverseTransformPoint(t.position);
            local.z = 0f;
            float d = (local - centre).sqrMagnitude;
            if (d < bestDist) { bestDist = d; best = t; }
        }
        if (best != null) CenterOn(best);
    }

    public void CenterOn(Transform target)
    {
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (panel != null && target != null)
        {
            UIScrollView sv = panel.GetComponent<UIScrollView>();
            Vector4 cr = panel.finalClipRegion;
            Vector3 offset = panel.cachedTransform.InverseTransformPoint(target.position) - new Vector3(cr.x, cr.y, 0f);
            if (sv != null && !sv.canMoveHorizontally) offset.x = 0f;
            if (sv != null && !sv.canMoveVertically) offset.y = 0f;
            offset.z = 0f;
            SpringPanel.Begin(panel.cachedGameObject, panel.cachedTransform.localPosition - offset, springStrength);
        }
        mCentered = target != null ? target.gameObject : null;
        if (onCenter != null) onCenter(mCentered);
    }
}

/// <summary>Eases a panel's local position to target (unscaled time), moving its clip offset along.</summary>
public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }

    protected void Update()
    {
        Transform t = transform;
        Vector3 before = t.localPosition;
        Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * RealTime.deltaTime));
        if ((after - target).sqrMagnitude < 0.01f) { after = target; enabled = false; }
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null) panel.MoveRelative(after - before);
        else t.localPosition = after;
    }
}

/// <summary>Lays the children out in cells, in child order, skipping inactive ones.</summary>
public class UIGrid : UIWidgetContainer
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    /// <summary>Cells per row (Horizontal) or column (Vertical); 0 = a single line.</summary>
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;
    public bool repositionNow;

    protected void Start() { Reposition(); }

    protected void Update()
    {
        if (repositionNow) { repositionNow = false; Reposition(); }
    }

    public void Reposition()
    {
        Transform me = transform;
        int x = 0, y = 0;
        for (int i = 0; i < me.childCount; ++i)
        {
            Transform t = me.GetChild(i);
            if (hideInactive && !t.gameObject.activeSelf) continue;
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
    }
}
