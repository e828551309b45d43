/*
 * NGUI tweener that drives a UISlider's value: UITweener passes a factor to OnUpdate, which
 * interpolates linearly from 'from' to 'to' and writes the result into the slider. The static
 * Begin methods get the tween from UITweener.Begin and set its endpoints. For a duration of zero
 * or less they jump straight to the end value instead of animating.
 */
using UnityEngine;

/// <summary>
/// Tween the UI.Slider.
/// </summary>

public class TweenProgress : UITweener
{
    /// <summary>
    /// The Range attribute limits inspector editing of both ends to 0 to 1, the span of a slider
    /// value.
    /// </summary>
    [Range(0f, 1f)]
    public float from = 1f;
    [Range(0f, 1f)]
    public float to = 1f;

    private UISlider mSlider;

    public UISlider cachedSlider
    {
        get
        {
            // Looks on this object first and then in its children, and the lookup is repeated on
            // each access while no slider is found.
            if (mSlider == null)
            {
                mSlider = GetComponent<UISlider>();
                if (mSlider == null) mSlider = GetComponentInChildren<UISlider>();
            }
            return mSlider;
        }
    }

    /// <summary>
    /// Tween's current value.
    /// </summary>

    public float value { get { return cachedSlider.value; } set { cachedSlider.value = value; } }

    /// <summary>
    /// Tween the value.
    /// </summary>

    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

    /// <summary>
    /// Start the tweening operation.
    /// </summary>

    static public TweenProgress Begin(GameObject go, float duration, float to)
    {
        TweenProgress comp = UITweener.Begin<TweenProgress>(go, duration);
        // Starts from the slider's current value, so the tween continues from wherever the slider
        // is now.
        comp.from = comp.value;
        comp.to = to;

        // A zero or negative duration samples the final value at once and disables the tween so it
        // doesn't keep running.
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    static public TweenProgress Begin(GameObject go, float duration, float from, float to)
    {
        TweenProgress comp = UITweener.Begin<TweenProgress>(go, duration);
        comp.from = from;
        comp.to = to;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}
