// Stand-in for Unity's Component, Behaviour and MonoBehaviour (own code, not the engine's):
// coroutines, Invoke and messages run on the stand-in frame loop (Engine.cs).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        GameObject _go;
        internal bool awoken, started, enabledCalled;

        internal virtual void Attach(GameObject go) { _go = go; }

        public GameObject gameObject { get { return _go; } }
        public Transform transform { get { return _go == null ? null : _go.transform; } }
        public override string name { get { return _go == null ? "" : _go.name; } set { if (_go != null) _go.name = value; } }
        public string tag { get { return _go.tag; } set { _go.tag = value; } }
        public bool CompareTag(string t) { return _go.CompareTag(t); }

        public T GetComponent<T>() { return _go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return _go.GetComponent(type); }
        public Component GetComponent(string type) { return _go.GetComponent(type); }
        public T GetComponentInChildren<T>() { return _go.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return _go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return _go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return _go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return _go.GetComponentInParent<T>(); }

        public void SendMessage(string methodName) { _go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { _go.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { _go.SendMessage(methodName, options); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { _go.BroadcastMessage(methodName, options); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { _go.SendMessageUpwards(methodName, options); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return _enabled && gameObject != null && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.Coroutines.Start(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var routine = Engine.Messages.Call(this, methodName, value) as IEnumerator;
            return routine == null ? null : Engine.Coroutines.Start(this, routine, methodName);
        }
        public void StopAllCoroutines() { Engine.Coroutines.StopAll(this); }

        public void Invoke(string methodName, float time) { Engine.Invokes.Add(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.Invokes.Add(this, methodName, time, repeatRate); }
        public void CancelInvoke(string methodName) { Engine.Invokes.Cancel(this, methodName); }
    }

    /// <summary>
    /// Unity's ScriptableObject has a static CreateInstance; this stub declares nothing of its own
    /// and adds nothing to Object.
    /// </summary>
    public class ScriptableObject : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; bytes = System.Text.Encoding.UTF8.GetBytes(text); }
        public string text { get; internal set; }
        public byte[] bytes { get; internal set; }
    }
}
