// Stand-in for Unity's UnityEngine.Events (own code, not the engine's): UnityAction delegates and
// UnityEvent<T0>, a list of runtime listeners called in the order they were added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEvent<T0>
    {
        // Runtime listeners belong to this object only; a cloned object starts without them.
        [NonSerialized] List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        List<UnityAction<T0>> Listeners { get { return _listeners ?? (_listeners = new List<UnityAction<T0>>()); } }

        public void AddListener(UnityAction<T0> call) { Listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Listeners.Remove(call); }

        // A listener added or removed during the call takes effect from the next call.
        public void Invoke(T0 arg0)
        {
            foreach (var call in Listeners.ToArray()) call(arg0);
        }
    }
}
