using System;
using System.Collections.Generic;

/// <summary>
/// Named broadcast events with up to two typed arguments. A broadcast that nobody listens to does
/// nothing; Cleanup, run on every level load, drops from every event not marked permanent the
/// listeners of destroyed objects and those of no object that the scenes before added.
/// </summary>
internal static class Messenger
{
    private static readonly Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();
    private static readonly List<string> permanentMessages = new List<string>();
    // The listeners added in the current frame: in a load's frame, those of the new scene.
    private static readonly List<Delegate> addedThisFrame = new List<Delegate>();
    private static int addedFrame = -1;

    public static void MarkAsPermanent(string eventType)
    {
        if (!permanentMessages.Contains(eventType)) permanentMessages.Add(eventType);
    }

    public static void Cleanup()
    {
        // The new scene's objects have already subscribed in Awake: their listeners stay, with
        // those of live objects and static methods; a lambda of a scene before has no object to
        // tell that it is gone, so it goes unless the load added it.
        var fresh = UnityEngine.Time.frameCount == addedFrame ? new List<Delegate>(addedThisFrame) : new List<Delegate>();
        foreach (var key in new List<string>(eventTable.Keys))
        {
            if (permanentMessages.Contains(key) || eventTable[key] == null) continue;
            Delegate kept = null;
            foreach (var d in eventTable[key].GetInvocationList())
            {
                var owner = d.Target as UnityEngine.Object;
                if (ReferenceEquals(owner, null) ? d.Target == null || fresh.Remove(d) : owner != null) kept = Delegate.Combine(kept, d);
            }
            if (kept == null) eventTable.Remove(key);
            else eventTable[key] = kept;
        }
    }

    private static void OnListenerAdding(string eventType, Delegate listener)
    {
        Delegate d;
        if (eventTable.TryGetValue(eventType, out d) && d != null && d.GetType() != listener.GetType())
        {
            throw new InvalidOperationException(string.Format("Listener for {0} has type {1}, but the event has type {2}",
                eventType, listener.GetType().Name, d.GetType().Name));
        }
        if (!eventTable.ContainsKey(eventType)) eventTable.Add(eventType, null);
        if (addedFrame != UnityEngine.Time.frameCount) addedThisFrame.Clear();
        addedFrame = UnityEngine.Time.frameCount;
        addedThisFrame.Add(listener);
    }

    private static void OnListenerRemoved(string eventType)
    {
        if (eventTable.ContainsKey(eventType) && eventTable[eventType] == null) eventTable.Remove(eventType);
    }

    public static void AddListener(string eventType, Callback handler)
    {
        OnListenerAdding(eventType, handler);
        eventTable[eventType] = (Callback)eventTable[eventType] + handler;
    }

    public static void AddListener<T>(string eventType, Callback<T> handler)
    {
        OnListenerAdding(eventType, handler);
        eventTable[eventType] = (Callback<T>)eventTable[eventType] + handler;
    }

    public static void AddListener<T, U>(string eventType, Callback<T, U> handler)
    {
        OnListenerAdding(eventType, handler);
        eventTable[eventType] = (Callback<T, U>)eventTable[eventType] + handler;
    }

    public static void RemoveListener(string eventType, Callback handler)
    {
        if (!eventTable.ContainsKey(eventType)) return;
        eventTable[eventType] = (eventTable[eventType] as Callback) - handler;
        OnListenerRemoved(eventType);
    }

    public static void RemoveListener<T>(string eventType, Callback<T> handler)
    {
        if (!eventTable.ContainsKey(eventType)) return;
        eventTable[eventType] = (eventTable[eventType] as Callback<T>) - handler;
        OnListenerRemoved(eventType);
    }

    public static void RemoveListener<T, U>(string eventType, Callback<T, U> handler)
    {
        if (!eventTable.ContainsKey(eventType)) return;
        eventTable[eventType] = (eventTable[eventType] as Callback<T, U>) - handler;
        OnListenerRemoved(eventType);
    }

    private static T Get<T>(string eventType) where T : class
    {
        Delegate d;
        if (!eventTable.TryGetValue(eventType, out d) || d == null) return null;
        var callback = d as T;
        if (callback == null)
        {
            throw new InvalidOperationException(string.Format("Broadcasting {0} with the wrong signature; listeners have type {1}",
                eventType, d.GetType().Name));
        }
        return callback;
    }

    public static void Broadcast(string eventType)
    {
        var callback = Get<Callback>(eventType);
        if (callback != null) callback();
    }

    public static void Broadcast<T>(string eventType, T arg1)
    {
        var callback = Get<Callback<T>>(eventType);
        if (callback != null) callback(arg1);
    }

    public static void Broadcast<T, U>(string eventType, T arg1, U arg2)
    {
        var callback = Get<Callback<T, U>>(eventType);
        if (callback != null) callback(arg1, arg2);
    }
}
