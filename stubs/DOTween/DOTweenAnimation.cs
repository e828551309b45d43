// Stand-in for the DOTween asset (own code, not DOTween's): the DOTweenAnimation component, a tween set up from its fields.
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Builds its tween in Awake from the fields (unless a subclass has already set <see cref="tween"/>), then
    /// applies delay, ease, loops, id and autoKill, and leaves it paused unless autoPlay.
    /// </summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType;
        public Component target;
        public float duration = 1;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public string id = "";
        public bool autoPlay = true;
        public bool autoKill = true;
        public float endValueFloat;
        public Vector3 endValueV3;
        public Tween tween;

        protected virtual void Awake()
        {
            if (tween == null) tween = CreateTween();
            if (tween == null) return;
            tween.SetDelay(delay).SetEase(easeType).SetLoops(loops, loopType).SetAutoKill(autoKill);
            if (!string.IsNullOrEmpty(id)) tween.id = id;
            tween.target = gameObject;
            if (!autoPlay) tween.Pause();
        }

        Tween CreateTween()
        {
            var tr = target as Transform ?? transform;
            switch (animationType)
            {
                case DOTweenAnimationType.Move: return tr.DOMove(endValueV3, duration);
                case DOTweenAnimationType.LocalMove: return tr.DOLocalMove(endValueV3, duration);
                case DOTweenAnimationType.Rotate: return tr.DORotate(endValueV3, duration);
                case DOTweenAnimationType.LocalRotate: return tr.DOLocalRotate(endValueV3, duration);
                case DOTweenAnimationType.Scale: return tr.DOScale(endValueV3, duration);
                case DOTweenAnimationType.Fade:
                    var group = target as CanvasGroup ?? (target == null ? GetComponent<CanvasGroup>() : null);
                    if (group != null) return group.DOFade(endValueFloat, duration);
                    var graphic = target as Graphic ?? (target == null ? GetComponent<Graphic>() : null);
                    if (graphic != null) return ShortcutExtensions.FadeGraphic(graphic, endValueFloat, duration);
                    return null;
                default: return null;
            }
        }

        /// <summary>Plays this component's tween again from its start values.</summary>
        public void DORestart()
        {
            if (tween != null) tween.Restart();
        }

        /// <summary>Plays the tweens of this GameObject that carry the given id.</summary>
        public void DOPlayById(string id)
        {
            foreach (var t in TweenManager.Find(gameObject, id)) t.Play();
        }
    }
}
