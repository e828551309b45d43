// Stand-in for the DOTween asset (own code, not DOTween's): the DOTween entry points the game calls.
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>Creates the runner early; recycling, safe mode and logging choices change nothing here.</summary>
        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
        {
            TweenManager.EnsureRunner();
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Create(null, getter, setter, endValue, duration, ValuePlugins.Lerp, (a, b) => System.Math.Abs(b - a));
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Create(null, getter, setter, endValue, duration, ValuePlugins.Lerp, (a, b) => System.Math.Abs(b - a));
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Create(null, getter, setter, endValue, duration, ValuePlugins.Lerp, (a, b) => (b - a).magnitude);
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Create(null, getter, setter, endValue, duration, ValuePlugins.Lerp, (a, b) => (b - a).magnitude);
        }

        /// <summary>Kills every tween whose id or target is the given object; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            var found = TweenManager.Find(targetOrId);
            foreach (var t in found) t.Kill(complete);
            return found.Length;
        }

        internal static ValueTweener<T> Create<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            System.Func<T, T, float, T> lerp, System.Func<T, T, float> distance)
        {
            var t = new ValueTweener<T>(getter, setter, endValue, duration, lerp, distance);
            t.target = target;
            return TweenManager.Add(t);
        }
    }
}
