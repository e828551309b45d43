// Stand-in for the DOTween asset (own code, not DOTween's): the shortcut tweens the game starts on transforms and UI parts.
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // ---- Transform ----
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return V3(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return V3(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return F(target, () => target.localPosition.x, x => { var p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return F(target, () => target.localPosition.y, y => { var p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, false, endValue, duration, mode);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, true, endValue, duration, mode);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return V3(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Shakes localPosition along a random path within strength, ending where it started.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false)
        {
            var path = ShakePlugin.MakePath(duration, strength, vibrato, randomness);
            return DOTween.Create(target, () => target.localPosition, v => target.localPosition = snapping ? Round(v) : v, Vector3.zero, duration,
                (s, e, t) => s + ShakePlugin.Sample(path, t), null);
        }

        /// <summary>Shakes localRotation by random euler offsets within strength, ending where it started.</summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90)
        {
            var path = ShakePlugin.MakePath(duration, strength, vibrato, randomness);
            Quaternion origin = Quaternion.identity;
            return DOTween.Create(target, () => { origin = target.localRotation; return Vector3.zero; },
                v => target.localRotation = origin * Quaternion.Euler(v), Vector3.zero, duration,
                (s, e, t) => ShakePlugin.Sample(path, t), null);
        }

        // ---- any component: tweens whose target or id is it ----
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static int DORewind(this Component target, bool includeDelay = true)
        {
            var found = TweenManager.Find(target);
            foreach (var t in found) t.Rewind(includeDelay);
            return found.Length;
        }

        // ---- UI ----
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return F(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return FadeGraphic(target, endValue, duration);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return DOTween.Create(target, () => target.color, c => target.color = c, endValue, duration, ValuePlugins.Lerp, null);
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration)
        {
            return F(target, () => target.value, v => target.value = v, endValue, duration);
        }

        internal static Tweener FadeGraphic(Graphic target, float endValue, float duration)
        {
            return F(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration);
        }

        // ---- helpers ----
        static Tweener Rotate(Transform target, bool local, Vector3 endValue, float duration, RotateMode mode)
        {
            if (mode == RotateMode.LocalAxisAdd)
            {
                // Turns by endValue about the transform's own axes, from the rotation it had when the tween started.
                Quaternion origin = Quaternion.identity;
                DOGetter<Vector3> getter = () => { origin = local ? target.localRotation : target.rotation; return Vector3.zero; };
                DOSetter<Vector3> setter = local ? v => target.localRotation = origin * Quaternion.Euler(v)
                                                 : v => target.rotation = origin * Quaternion.Euler(v);
                return V3(target, getter, setter, endValue, duration);
            }
            // Every mode other than LocalAxisAdd and Fast tweens the euler angles straight to
            // endValue as absolute angles, so WorldAxisAdd in this stub sets the rotation rather
            // than adding endValue about world axes as DOTween does.
            var t = local ? V3(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration)
                          : V3(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
            if (mode == RotateMode.Fast) t.fixEnd = ValuePlugins.ShortestEuler;
            return t;
        }

        static ValueTweener<Vector3> V3(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return DOTween.Create(target, getter, setter, endValue, duration, ValuePlugins.Lerp, (a, b) => (b - a).magnitude);
        }

        static ValueTweener<float> F(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return DOTween.Create(target, getter, setter, endValue, duration, ValuePlugins.Lerp, (a, b) => System.Math.Abs(b - a));
        }

        static Vector3 Round(Vector3 v)
        {
            return new Vector3((float)System.Math.Round(v.x), (float)System.Math.Round(v.y), (float)System.Math.Round(v.z));
        }
    }
}
