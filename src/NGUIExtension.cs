/*
 * DOTween helpers that fade or scale NGUI objects, activating the object first and then forcing
 * the exact end value on completion before the optional callback runs.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// NGUI扩展方法
/// </summary>
public static class NGUIExtension
{
    public static Tween _TweenAlpha(this Component comp, bool b, float duration = 0.25f, TweenCallback onFinished = null)
    {
        // Returns null instead of a tween when the component's GameObject compares equal to null.
        return comp.gameObject == null ? null : comp.gameObject._TweenAlpha(b, duration, onFinished);
    }

    public static Tween _TweenAlpha(this GameObject go, bool b, float duration = 0.25f, TweenCallback onFinished = null)
    {
        // Maps false to alpha 0 and true to alpha 1.
        return go._TweenAlpha(b == false ? 0 : 1, duration, onFinished);
    }

    public static Tween _TweenAlpha(this GameObject go, float a, float duration = 0.25f, TweenCallback onFinished = null)
    {
        // Activation comes first so a fade-in from a hidden object can be seen; fading to 0 leaves
        // the object active.
        go.SetActive(true);

        var rect = go.GetComponent<UIRect>();
        // An object without a UIRect gets no tween and null is returned, so onFinished is then
        // never called.
        if (rect)
        {
            return DOTween.To(() => { return rect.alpha; }, x => { rect.alpha = x; }, a, duration)
                .OnComplete(() =>
                {
                    // Writes the target alpha exactly when the tween completes.
                    rect.alpha = a;
                    if (onFinished != null) onFinished();
                })
                .Play();
        }

        return null;
    }

    public static Tween _TweenScale(this GameObject go, bool b, TweenCallback onFinished = null)
    {
        go.SetActive(true);

        // Scales between zero and one over a fixed 0.25 seconds.
        var scale = b == false ? Vector3.zero : Vector3.one;
        return DOTween.To(() => { return go.transform.localScale; }, x => { go.transform.localScale = x; }, scale, 0.25f)
                .OnComplete(() =>
                {
                    go.transform.localScale = scale;
                    if (onFinished != null) onFinished();
                })
                .Play();
    }
}
