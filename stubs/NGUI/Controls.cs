// Stand-in for the NGUI asset's input controls (own code, not NGUI's): UIWidgetContainer, UIButtonColor,
// UIButton, UIToggle, UIProgressBar, UISlider, UIEventListener, UICamera, UIDragDropItem.
// Input arrives as NGUI messages (OnClick, OnPress, OnDragStart, OnDrag, OnDragEnd) sent to the object.
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour { }

/// <summary>Remembers the normal colour of its widget.</summary>
public class UIButtonColor : UIWidgetContainer
{
    [System.NonSerialized] Color mDefaultColor = Color.white;
    [System.NonSerialized] bool mInit;

    /// <summary>Initially the widget's colour; setting it also recolours the widget.</summary>
    public Color defaultColor
    {
        get { Init(); return mDefaultColor; }
        set
        {
            Init();
            mDefaultColor = value;
            UIWidget w = GetComponent<UIWidget>();
            if (w != null) w.color = value;
        }
    }

    void Init()
    {
        if (mInit) return;
        mInit = true;
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) mDefaultColor = w.color;
    }
}

/// <summary>Runs onClick when it receives OnClick while enabled.</summary>
public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    protected virtual void OnClick()
    {
        if (enabled) EventDelegate.Execute(onClick);
    }
}

/// <summary>
/// Checkbox: OnClick flips value (a radio button of a group only turns on). Before Start a set value
/// is only remembered; Start applies it and notifies. Each change runs onChange with UIToggle.current
/// set to the toggle.
/// </summary>
public class UIToggle : UIWidgetContainer
{
    public static UIToggle current;
    static readonly List<UIToggle> list = new List<UIToggle>();

    public List<EventDelegate> onChange = new List<EventDelegate>();
    /// <summary>Toggles of one group other than 0 are radio buttons: one on, the others off.</summary>
    public int group;

    [System.NonSerialized] bool mIsActive;
    bool mStartsActive;
    [System.NonSerialized] bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : mStartsActive; }
        set { if (!mStarted) mStartsActive = value; else Set(value); }
    }

    protected void Start()
    {
        if (mStarted) return;
        mStarted = true;
        mIsActive = !mStartsActive;
        Set(mStartsActive);
    }

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }

    protected void OnClick()
    {
        // A radio button that is on stays on: another of its group turns it off.
        if (enabled && !(group != 0 && value)) value = !value;
    }

    void Set(bool state)
    {
        if (mIsActive == state) return;
        if (state && group != 0)
            foreach (var other in list.ToArray())
                if (other != this && other.group == group) other.Set(false);
        mIsActive = state;
        if (current != null) return;
        current = this;
        try { EventDelegate.Execute(onChange); }
        finally { current = null; }
    }
}

/// <summary>
/// A 0..1 value, snapped to numberOfSteps when above 1. A change made while the control is active runs
/// onChange with UIProgressBar.current set.
/// </summary>
public class UIProgressBar : UIWidgetContainer
{
    public static UIProgressBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();
    public Transform thumb;
    public UIWidget foregroundWidget;
    public UIWidget backgroundWidget;
    public int numberOfSteps;

    float mValue = 1f;

    public float value
    {
        get
        {
            if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
            return mValue;
        }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue) return;
            float before = this.value;
            mValue = v;
            if (before == this.value) return;
            ForceUpdate();
            if (current == null && enabled && gameObject.activeInHierarchy)
            {
                current = this;
                try { EventDelegate.Execute(onChange); }
                finally { current = null; }
            }
        }
    }

    /// <summary>Nothing is drawn, so there is no visual state to refresh.</summary>
    public virtual void ForceUpdate() { }
}

public class UISlider : UIProgressBar { }

/// <summary>Per-object event hooks; Get adds the component when missing.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    protected void OnClick() { if (onClick != null) onClick(gameObject); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener l = go.GetComponent<UIEventListener>();
        if (l == null) l = go.AddComponent<UIEventListener>();
        return l;
    }
}

/// <summary>Touch state a host or test sets before sending input messages; Notify sends a message.</summary>
public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 totalDelta;
        public GameObject last;
        public GameObject current;
        public GameObject pressed;
        public GameObject dragged;
    }

    public static MouseOrTouch currentTouch;

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}

/// <summary>
/// Drag and drop: OnPress(true) takes the touch, OnDragStart starts dragging (a clone when cloneOnDrag),
/// OnDrag moves it, OnDragEnd or OnPress(false) drops it on UICamera.currentTouch.current.
/// </summary>
public class UIDragDropItem : MonoBehaviour
{
    public enum Restriction { None, Horizontal, Vertical, PressAndHold }

    public Restriction restriction = Restriction.None;
    public bool cloneOnDrag;
    public bool interactable = true;

    [System.NonSerialized] protected Transform mTrans;
    [System.NonSerialized] protected bool mPressed;
    [System.NonSerialized] protected bool mDragging;
    [System.NonSerialized] protected UICamera.MouseOrTouch mTouch;

    protected virtual void Start() { mTrans = transform; }

    protected virtual void OnPress(bool isPressed)
    {
        if (!interactable) return;
        if (isPressed)
        {
            mTouch = UICamera.currentTouch;
            mPressed = true;
        }
        else
        {
            mPressed = false;
            if (mDragging) StopDragging(UICamera.currentTouch != null ? UICamera.currentTouch.current : null);
        }
    }

    protected virtual void OnDragStart()
    {
        if (!interactable || !mPressed || mDragging) return;
        if (restriction == Restriction.Horizontal || restriction == Restriction.Vertical)
        {
            Vector2 d = mTouch != null ? mTouch.totalDelta : Vector2.zero;
            bool horizontal = Mathf.Abs(d.x) > Mathf.Abs(d.y);
            if (horizontal != (restriction == Restriction.Horizontal)) return;
        }
        StartDragging();
    }

    protected virtual void OnDrag(Vector2 delta)
    {
        if (interactable && mDragging) OnDragDropMove(delta);
    }

    protected virtual void OnDragEnd()
    {
        if (mDragging) StopDragging(UICamera.currentTouch != null ? UICamera.currentTouch.current : null);
    }

    protected virtual void StartDragging()
    {
        if (!interactable || mDragging) return;
        if (cloneOnDrag)
        {
            mPressed = false;
            GameObject clone = NGUITools.AddChild(transform.parent != null ? transform.parent.gameObject : null, gameObject);
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localRotation = transform.localRotation;
            clone.transform.localScale = transform.localScale;
            UIDragDropItem item = clone.GetComponent<UIDragDropItem>();
            if (item != null)
            {
                item.mTouch = mTouch;
                item.mPressed = true;
                item.mDragging = true;
                item.Start();
                item.OnDragDropStart();
            }
            mTouch = null;
        }
        else
        {
            mDragging = true;
            OnDragDropStart();
        }
    }

    protected void StopDragging(GameObject surface)
    {
        if (!mDragging) return;
        mDragging = false;
        OnDragDropRelease(surface);
    }

    protected virtual void OnDragDropStart()
    {
        if (mTrans == null) mTrans = transform;
    }

    protected virtual void OnDragDropMove(Vector2 delta)
    {
        if (mTrans == null) mTrans = transform;
        mTrans.localPosition += new Vector3(delta.x, delta.y, 0f);
    }

    /// <summary>A clone is destroyed on release; the original just stays where it was dropped.</summary>
    protected virtual void OnDragDropRelease(GameObject surface)
    {
        if (cloneOnDrag) NGUITools.Destroy(gameObject);
    }
}
