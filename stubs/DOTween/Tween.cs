// Stand-in for the DOTween asset (own code, not DOTween's): a tween's state and how it advances each frame.
using System;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public object id;
        public object target;
        /// <summary>Speed of this tween on top of the global time.</summary>
        public float timeScale = 1f;

        internal float duration, delay;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal int loops = 1;                 // -1 loops forever
        internal LoopType loopType = LoopType.Restart;
        internal bool autoKill = true, independentUpdate, speedBased;
        internal TweenCallback onStart, onUpdate, onStepComplete, onComplete, onKill;

        internal bool active = true, playing = true, complete, started, startFired, delayDone;
        internal float elapsed, delayElapsed;   // elapsed is the time inside the current loop
        internal int loopIndex;

        internal Tween() { }

        /// <summary>Reads the start values (and turns a speed into a duration).</summary>
        internal abstract void Startup();
        /// <summary>Sets the target to the value at eased progress e.</summary>
        internal abstract void ApplyEased(float e);

        internal void EnsureStarted()
        {
            if (started) return;
            started = true;
            Startup();
        }

        internal void Advance(float dt)
        {
            if (!active || !playing || complete) return;
            dt *= timeScale;
            if (!delayDone)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
                delayDone = true;
            }
            if (TargetGone()) { Kill(false); return; }
            EnsureStarted();
            if (!startFired)
            {
                startFired = true;
                Fire(onStart);
                if (!active || !playing) return;
            }
            elapsed += dt;
            int steps = 0;
            bool done = false;
            if (duration <= 0)
            {
                if (loops < 0) { steps = 1; loopIndex++; elapsed = 0; }
                else done = true;
            }
            else
            {
                while (elapsed >= duration)
                {
                    if (loops >= 0 && loopIndex >= loops - 1) { done = true; break; }
                    elapsed -= duration;
                    loopIndex++;
                    steps++;
                }
            }
            if (done) { loopIndex = Math.Max(loops - 1, 0); elapsed = duration; }
            if (!Apply()) return;
            Fire(onUpdate);
            for (int i = 0; i < steps && active; i++) Fire(onStepComplete);
            if (done && active) Finish();
        }

        void Finish()
        {
            complete = true;
            playing = false;
            Fire(onStepComplete);
            if (active) Fire(onComplete);
            // A callback may have rewound or restarted the tween; only a still complete one is auto killed.
            if (active && complete && autoKill) Kill(false);
        }

        /// <summary>Applies the value for the current loop and time; false if the target failed and the tween was killed.</summary>
        internal bool Apply()
        {
            float t = duration <= 0 ? 1 : Math.Clamp(elapsed / duration, 0f, 1f);
            if (loopType == LoopType.Yoyo && loopIndex % 2 == 1) t = 1 - t;
            float e = curve != null ? curve.Evaluate(t) : EaseManager.Evaluate(ease, t);
            try { ApplyEased(e); }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                Kill(false);
                return false;
            }
            return true;
        }

        bool TargetGone()
        {
            var o = target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }

        internal void Kill(bool complete)
        {
            if (!active) return;
            if (complete && !this.complete)
            {
                EnsureStarted();
                if (loops >= 0) loopIndex = Math.Max(loops - 1, 0);
                elapsed = duration;
                this.complete = true;
                if (Apply()) Fire(onComplete);
            }
            if (!active) return;
            active = false;
            playing = false;
            TweenManager.Remove(this);
            Fire(onKill);
        }

        internal void Rewind(bool includeDelay)
        {
            if (!active) return;
            playing = false;
            complete = false;
            if (includeDelay) { delayElapsed = 0; delayDone = false; }
            if (!started) return;
            elapsed = 0;
            loopIndex = 0;
            Apply();
        }

        internal void Goto(float to, bool andPlay)
        {
            if (!active) return;
            EnsureStarted();
            delayDone = true;
            complete = false;
            to = Math.Max(0, to);
            if (duration <= 0 || (loops >= 0 && to >= duration * loops))
            {
                loopIndex = Math.Max(loops - 1, 0);
                elapsed = duration;
                complete = loops >= 0;
            }
            else
            {
                loopIndex = (int)(to / duration);
                elapsed = to - loopIndex * duration;
            }
            playing = andPlay && !complete;
            Apply();
        }

        internal void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception ex) { Debug.LogException(ex); }
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener() { }

        /// <summary>Swaps start and end: the target jumps to the given value and tweens back to where it was.</summary>
        internal abstract void MakeFrom();
    }

    /// <summary>A tween of one value of type T read and written through a getter and a setter.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, float> distance;
        internal Func<T, T, T> fixEnd;          // (start, end) -> end actually used
        T start, end;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, float> distance)
        {
            this.getter = getter;
            this.setter = setter;
            this.end = endValue;
            this.duration = duration;
            this.lerp = lerp;
            this.distance = distance;
        }

        internal override void Startup()
        {
            start = getter();
            if (fixEnd != null) end = fixEnd(start, end);
            if (speedBased && distance != null) duration = duration > 0 ? distance(start, end) / duration : 0;
        }

        internal override void ApplyEased(float e) { setter(lerp(start, end, e)); }

        internal override void MakeFrom()
        {
            if (!active) return;
            EnsureStarted();
            T from = end;
            end = start;
            start = from;
            Apply();
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>Keeps the live tweens and advances them from a hidden runner object's Update.</summary>
    internal static class TweenManager
    {
        static readonly System.Collections.Generic.List<Tween> tweens = new System.Collections.Generic.List<Tween>();
        static DOTweenComponent runner;

        internal static T Add<T>(T t) where T : Tween
        {
            EnsureRunner();
            tweens.Add(t);
            return t;
        }

        internal static void Remove(Tween t) { tweens.Remove(t); }

        internal static void EnsureRunner()
        {
            if (runner != null) return;     // Unity equality: a destroyed runner reads as null
            var go = new GameObject("[DOTween]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<DOTweenComponent>();
        }

        internal static void Update(DOTweenComponent from)
        {
            if (!ReferenceEquals(from, runner)) return;
            float scaled = Time.deltaTime, unscaled = Time.unscaledDeltaTime;
            foreach (var t in tweens.ToArray())
                if (t.active) t.Advance(t.independentUpdate ? unscaled : scaled);
        }

        /// <summary>The runner's tweens end with it, silently (as when the engine is reset between runs).</summary>
        internal static void RunnerDestroyed(DOTweenComponent from)
        {
            if (!ReferenceEquals(from, runner)) return;
            foreach (var t in tweens) { t.active = false; t.playing = false; }
            tweens.Clear();
        }

        /// <summary>The live tweens whose id or target is the given object (and whose id is id2 when given).</summary>
        internal static Tween[] Find(object targetOrId, object id2 = null)
        {
            EnsureRunner();
            if (targetOrId == null) return new Tween[0];
            return tweens.FindAll(t => t.active && (Equals(t.id, targetOrId) || Equals(t.target, targetOrId))
                && (id2 == null || Equals(t.id, id2))).ToArray();
        }
    }

    internal sealed class DOTweenComponent : MonoBehaviour
    {
        void Update() { TweenManager.Update(this); }
        void OnDestroy() { TweenManager.RunnerDestroyed(this); }
    }
}
