/*
 * Tweens the alpha of an NGUI UIRect under the UIDOTweener play cycle; InitTweener snaps to from
 * and builds a paused tween to to, while the Correct methods set the exact end values.
 */
using UnityEngine;
using DG.Tweening;

public class UIDOTweenAlpha : UIDOTweener
    {
		[Range(0f,1f)]
    public float from;
    [Range(0f, 1f)]
    public float to = 1f;

    private UIRect rect;

    void Awake()
    {
        rect = GetComponent<UIRect>();
    }

    protected override void CorrectToFrom()
    {
        rect.alpha = from;
    }

    protected override void CorrectToTo()
    {
        rect.alpha = to;
    }

    protected override void InitTweener()
    {
        rect.alpha = from;

        tweener = DOTween.To(() => rect.alpha, (x) => rect.alpha = x, to, duration).Pause();
    }
}
