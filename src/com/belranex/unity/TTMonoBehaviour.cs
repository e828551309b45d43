using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.belranex.unity
{
    /// <summary>
    /// Base of the channel plugins. Java calls their proxies off Unity's main thread, so the work is
    /// queued here and run in Update, in the order queued.
    /// </summary>
    public class TTMonoBehaviour : MonoBehaviour
    {
        readonly Queue<Action> actions = new Queue<Action>();

        protected void ExecuteOnMainThread(Action action)
        {
            lock (actions)
            {
                actions.Enqueue(action);
            }
        }

        void Update()
        {
            while (true)
            {
                Action action;
                lock (actions)
                {
                    if (actions.Count == 0)
                    {
                        return;
                    }
                    action = actions.Dequeue();
                }
                action();
            }
        }
    }
}
