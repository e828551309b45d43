// Stand-in for the NGUI asset's UITweener and TweenPosition (own code, not NGUI's): a tween advances its
// factor in Update (scaled or unscaled time), samples OnUpdate, and runs onFinished at the end.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    /// <summary>The tweener whose onFinished is running.</summary>
    public static UITweener current;

    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    [System.NonSerialized] float mFactor;
    [System.NonSerialized] int mDirection = 1;
    [System.NonSerialized] bool mStarted;
    [System.NonSerialized] float mDelayLeft;

    /// <summary>Re-read every frame, so a duration set after Begin applies.</summary>
    float amountPerDelta { get { return mDirection * (duration > 0f ? 1f / duration : 1000f); } }

    protected void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!mStarted) { mStarted = true; mDelayLeft = delay; }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= delta;
            if (mDelayLeft > 0f) return;
            delta = -mDelayLeft;
        }

        mFactor += amountPerDelta * delta;
        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mDirection = -mDirection; }
            else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mDirection = -mDirection; }
        }

        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            Finish();
        }
        else Sample(mFactor, false);
    }

    /// <summary>
    /// Runs the entries onFinished holds now, with current set. What callbacks do to onFinished stands:
    /// an entry they add runs at the next finish, one they remove or clear does not run again.
    /// </summary>
    void Finish()
    {
        if (current == this) return;
        UITweener before = current;
        current = this;
        try
        {
            foreach (EventDelegate ed in new List<EventDelegate>(onFinished))
            {
                if (ed == null || !onFinished.Contains(ed)) continue;
                ed.Execute();
                if (ed.oneShot) onFinished.Remove(ed);
            }
        }
        finally { current = before; }
    }

    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(Mathf.Clamp01(factor), isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public virtual void SetStartToCurrentValue() { }
    public virtual void SetEndToCurrentValue() { }

    /// <summary>Gets or adds T on go and starts it forward from 0 over duration (onFinished is kept).</summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.mFactor = 0f;
        comp.mDirection = 1;
        comp.duration = duration;
        comp.style = Style.Once;
        comp.enabled = true;
        return comp;
    }
}

/// <summary>Moves the local position from -> to.</summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}
