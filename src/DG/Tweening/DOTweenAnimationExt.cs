/*
 * Extends DOTweenAnimation so a Fade animation can target a UIWidget or CanvasGroup, building the
 * tween before the base Awake runs; other animation types and targets are left to the base class.
 */
namespace DG.Tweening
{
    using DG.Tweening.Core.Easing;
    using DG.Tweening.Plugins;
    using UnityEngine;
    using DG.Tweening.Core;

    [AddComponentMenu("DOTween/DOTween Animation Ext")]
    public class DOTweenAnimationExt : DOTweenAnimation
    {
        protected override void Awake()
        {
            if (target != null)
            {
                var type = target.GetType();
                switch (animationType)
                {
                    case DOTweenAnimationType.Fade:
                        if (type.IsSameOrSubclassOf(typeof (UIWidget)))
                        {
                            // Tweens UIWidget.alpha from its current value to endValueFloat over
                            // duration through a generic getter and setter tween.
                            tween = DOTween.To(()=>((UIWidget)target).alpha, (v) => ((UIWidget) target).alpha = v, endValueFloat,
                                duration);
                        }
                        else if (type.IsSameOrSubclassOf(typeof (CanvasGroup)))
                        {
                            tween = ((CanvasGroup) target).DOFade(endValueFloat, duration);
                        }
                        break;
                }
            }
            base.Awake();
        }
    }
}
