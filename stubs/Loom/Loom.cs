// Stand-in for the Loom threading asset (Frankfort.Threading), own code written from the one caller: a worker
// thread that may wait and hand work back to the main thread. Waits count game time (Time.time) and the worker
// runs in step with the frame loop, so runs repeat exactly: the worker runs until it waits or ends while the
// main thread waits for it (at start, and on the frame its wait is over); main-thread work runs in a hidden
// MonoBehaviour's Update.
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace Frankfort.Threading
{
    public static class Loom
    {
        sealed class Worker
        {
            public readonly SemaphoreSlim Resume = new SemaphoreSlim(0), Paused = new SemaphoreSlim(0);
            public float WakeAt;
            public Action Inline;
            public bool Done;
        }

        [ThreadStatic] static Worker _current;
        static readonly List<Worker> Workers = new List<Worker>();
        static readonly Queue<Action> MainQueue = new Queue<Action>();
        static LoomPump _pump;

        /// <summary>Runs the action on a new background thread; it runs until its first wait before this returns.</summary>
        public static Thread StartSingleThread(Action targetMethod, System.Threading.ThreadPriority priority = System.Threading.ThreadPriority.Normal, bool autoStartThread = true)
        {
            EnsurePump();
            var worker = new Worker();
            var thread = new Thread(() =>
            {
                _current = worker;
                worker.Resume.Wait();
                try { targetMethod(); }
                catch (Exception e) { Debug.LogException(e); }
                finally { worker.Done = true; worker.Paused.Release(); }
            }) { IsBackground = true, Name = "Loom" };
            lock (Workers) Workers.Add(worker);
            thread.Start();
            if (autoStartThread) Step(worker);
            return thread;
        }

        /// <summary>On a Loom thread: waits until the game clock has advanced by seconds. Elsewhere: returns at once.</summary>
        public static void WaitForSeconds(float seconds)
        {
            var worker = _current;
            if (worker == null) return;
            worker.WakeAt = Time.time + seconds;
            worker.Paused.Release();
            worker.Resume.Wait();
        }

        /// <summary>Queues the call for the main thread's next frame (from the main thread itself it runs at once
        /// when waitForExecution is set). safeMode logs exceptions instead of letting them through.</summary>
        public static void DispatchToMainThread(Action dispatchCall, bool waitForExecution = false, bool safeMode = true)
        {
            Action call = safeMode ? () => { try { dispatchCall(); } catch (Exception e) { Debug.LogException(e); } } : dispatchCall;
            var worker = _current;
            if (worker != null && waitForExecution)
            {
                worker.Inline = call;
                worker.Paused.Release();
                worker.Resume.Wait();
            }
            else if (worker == null && waitForExecution) call();
            else lock (MainQueue) MainQueue.Enqueue(call);
        }

        /// <summary>Lets the worker run until it waits or ends; runs what it asks to run inline meanwhile.</summary>
        static void Step(Worker worker)
        {
            while (true)
            {
                worker.WakeAt = float.MaxValue;
                worker.Resume.Release();
                worker.Paused.Wait();
                if (worker.Inline == null) break;
                var call = worker.Inline;
                worker.Inline = null;
                call();
            }
            if (worker.Done) lock (Workers) Workers.Remove(worker);
        }

        internal static void Pump()
        {
            Worker[] due;
            lock (Workers) due = Workers.FindAll(w => !w.Done && Time.time >= w.WakeAt).ToArray();
            foreach (var w in due) Step(w);
            while (true)
            {
                Action call;
                lock (MainQueue) { if (MainQueue.Count == 0) break; call = MainQueue.Dequeue(); }
                call();
            }
        }

        static void EnsurePump()
        {
            if (_pump != null) return;
            var go = new GameObject("Loom");
            UnityEngine.Object.DontDestroyOnLoad(go);
            _pump = go.AddComponent<LoomPump>();
        }
    }

    /// <summary>Runs the Loom's main-thread work each frame.</summary>
    public class LoomPump : MonoBehaviour
    {
        void Update() { Loom.Pump(); }
    }
}
