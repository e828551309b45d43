// Stand-in for the NGUI asset's widgets (own code, not NGUI's): UIRect, UIWidget, UILabel, UISprite, UITexture.
// Widgets only keep their values (text, color, alpha, sprite name, size); nothing is drawn. A left
// anchor and a label that sizes to its text are the only layout.
using UnityEngine;

/// <summary>Base of everything NGUI lays out: cached object/transform, alpha, parent rect.</summary>
public abstract class UIRect : MonoBehaviour
{
    [System.NonSerialized] GameObject mGo;
    [System.NonSerialized] Transform mTrans;
    [System.NonSerialized] protected bool mStarted;

    public GameObject cachedGameObject { get { if (mGo == null) mGo = gameObject; return mGo; } }
    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

    public abstract float alpha { get; set; }

    /// <summary>The nearest UIRect above this one (looked up each time, hierarchies change).</summary>
    public UIRect parent
    {
        get
        {
            Transform t = cachedTransform.parent;
            while (t != null)
            {
                UIRect r = t.GetComponent<UIRect>();
                if (r != null) return r;
                t = t.parent;
            }
            return null;
        }
    }

    /// <summary>A side's anchor as the inspector sets it: a point of the target (0 its left .. 1 its right) plus pixels.</summary>
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;
    }

    /// <summary>Only the left side is modelled, for a widget beside the target under the same parent.</summary>
    public AnchorPoint leftAnchor = new AnchorPoint();

    /// <summary>Moves the widget's left edge to its left anchor's point.</summary>
    public virtual void ResetAndUpdateAnchors()
    {
        UIWidget self = this as UIWidget;
        UIWidget target = leftAnchor.target != null ? leftAnchor.target.GetComponent<UIWidget>() : null;
        if (self == null || target == null) return;
        Vector3 p = cachedTransform.localPosition;
        p.x = target.cachedTransform.localPosition.x + (leftAnchor.relative - 0.5f) * target.width + leftAnchor.absolute + self.width * 0.5f;
        cachedTransform.localPosition = p;
    }

    protected void Start() { mStarted = true; OnStart(); }
    protected void Update() { OnUpdate(); }
    protected virtual void OnStart() { }
    protected virtual void OnUpdate() { }
}

/// <summary>A sized, coloured rectangle (centre pivot).</summary>
public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    Color mColor = Color.white;
    int mWidth = 100;
    int mHeight = 100;

    /// <summary>When set, a BoxCollider on the object follows width/height.</summary>
    public bool autoResizeBoxCollider;

    public Color color { get { return mColor; } set { mColor = value; } }

    public override float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; mColor = c; } }

    public int width { get { return mWidth; } set { int v = Mathf.Max(value, 2); if (v != mWidth) { mWidth = v; ResizeCollider(); } } }
    public int height { get { return mHeight; } set { int v = Mathf.Max(value, 2); if (v != mHeight) { mHeight = v; ResizeCollider(); } } }

    /// <summary>No atlas or texture sizes exist here; snaps the local position to whole units.</summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 p = cachedTransform.localPosition;
        cachedTransform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
    }

    void ResizeCollider()
    {
        if (!autoResizeBoxCollider) return;
        BoxCollider box = GetComponent<BoxCollider>();
        if (box != null) box.size = new Vector3(mWidth, mHeight, box.size.z);
    }

    internal static Vector2 PivotOffset(Pivot p)
    {
        float x = (p == Pivot.TopLeft || p == Pivot.Left || p == Pivot.BottomLeft) ? 0f
            : (p == Pivot.TopRight || p == Pivot.Right || p == Pivot.BottomRight) ? 1f : 0.5f;
        float y = (p == Pivot.TopLeft || p == Pivot.Top || p == Pivot.TopRight) ? 1f
            : (p == Pivot.BottomLeft || p == Pivot.Bottom || p == Pivot.BottomRight) ? 0f : 0.5f;
        return new Vector2(x, y);
    }
}

/// <summary>Text widget: keeps text, font size and gradient settings.</summary>
public class UILabel : UIWidget
{
    string mText = "";
    public int fontSize = 16;
    public bool applyGradient;
    public Color gradientTop = Color.white;
    public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f, 1f);

    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    /// <summary>ResizeFreely: the width follows the text, half the font size per character (no font exists here).</summary>
    public Overflow overflowMethod = Overflow.ShrinkContent;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; if (overflowMethod == Overflow.ResizeFreely) width = mText.Length * fontSize / 2; }
    }
}

/// <summary>Atlas sprite widget: keeps the sprite name and fill amount.</summary>
public class UISprite : UIWidget
{
    string mSpriteName;
    float mFill = 1f;

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
    public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }
}

/// <summary>Texture widget (only enabled is used).</summary>
public class UITexture : UIWidget { }
