/*
 * Tweens local scale between from and to under the UIDOTweener cycle; to defaults to unit scale
 * and from to zero, so by default the object grows from nothing.
 */
using UnityEngine;
using DG.Tweening;

public class UIDOTweenScale : UIDOTweener
    {
    public Vector3 from;
    public Vector3 to = new Vector3(1,1,1);

    protected override void CorrectToFrom()
    {
        transform.localScale = from;
    }

    protected override void CorrectToTo()
    {
        transform.localScale = to;
    }

    protected override void InitTweener()
    {
        transform.localScale = from;

        tweener = DOTween.To(() => transform.localScale, (x) => transform.localScale = x, to, duration).Pause();
    }
}
