/*
 * Base for states in a GamingUIManager state machine, with a helper that fades a canvas group and
 * switches its input.
 */
using UnityEngine;
using Prime31.StateKit;
using DG.Tweening;
using UnityEngine.UI;

public abstract class GamingUIStateBase : SKState<GamingUIManager>
{
    protected GamingUIStateBase()
    {

    }


    public void DoFade(CanvasGroup canvasGroup, int alpha, float tweenDuration = 0.3f)
    {
        // Input is blocked as soon as the fade starts, and only when the target alpha equals
        // CanvasGroupAlpha.Show.
        canvasGroup.blocksRaycasts = alpha == (int)CanvasGroupAlpha.Show;
        // SetUpdate(true) runs the tween on unscaled time, so it still plays while Time.timeScale
        // is zero.
        canvasGroup.DOFade(alpha, tweenDuration).SetUpdate(true).OnComplete(delegate { });
    }
}
