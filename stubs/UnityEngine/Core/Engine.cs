// Stand-in for the Unity player loop (own code, not the engine's): the object list, the
// lifecycle messages, the fixed-step frame loop, coroutines, Invoke, Destroy, Instantiate and the
// scene table that the host fills. Unity has no such public class; the host and tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const string DontDestroyScene = "DontDestroyOnLoad";

        /// <summary>Every live GameObject, active or not, in creation order.</summary>
        internal static readonly List<GameObject> Objects = new List<GameObject>();

        /// <summary>Scene name -> builder that creates the scene's root objects.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        /// <summary>Build index -> scene name.</summary>
        public static readonly List<string> BuildScenes = new List<string>();

        /// <summary>Exceptions thrown by game code inside messages, coroutines and invokes, logged and kept.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static float FrameTime = 1f / 30f;

        internal static string BuildingScene;
        internal static string loadedScene = "";
        internal static int loadedIndex = -1;
        static int _deferAwake;
        static readonly List<Component> _pendingAwake = new List<Component>();
        static readonly List<KeyValuePair<Object, float>> _pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly List<AsyncOperation> _loads = new List<AsyncOperation>();
        static readonly List<Behaviour> _behaviours = new List<Behaviour>();

        public static IEnumerable<GameObject> AllObjects { get { return Objects.Where(g => !g.destroyed); } }
        public static IEnumerable<GameObject> Roots { get { return AllObjects.Where(g => g.transform.parent == null && !g.asset); } }

        /// <summary>A type by name from the game's or the stand-ins' assemblies.</summary>
        public static Type FindType(string name)
        {
            var assemblies = System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(Engine).Assembly).Assemblies.ToArray();
            foreach (var a in assemblies)
            {
                var t = a.GetType(name, false);
                if (t != null) return t;
            }
            foreach (var a in assemblies)
            {
                if (a.IsDynamic || a.GetName().Name.StartsWith("System") || a.GetName().Name.StartsWith("Microsoft")) continue;
                var t = a.GetTypes().FirstOrDefault(x => x.Name == name && typeof(Object).IsAssignableFrom(x));
                if (t != null) return t;
            }
            return null;
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Errors.Add(e);
            Debug.LogException(e);
        }

        // ---------------------------------------------------------------- lifecycle

        internal static void Added(Component c)
        {
            if (c.gameObject.asset) { if (_deferAwake > 0) _pendingAwake.Add(c); return; }
            var mb = c as Behaviour;
            if (mb != null) _behaviours.Add(mb);
            if (_deferAwake > 0) { _pendingAwake.Add(c); return; }
            Wake(c);
        }

        static void Wake(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Messages.Send(c, "Awake", null, false);
            }
            var b = c as Behaviour;
            if ((b == null || b.enabled) && !c.enabledCalled && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                c.enabledCalled = true;
                Messages.Send(c, "OnEnable", null, false);
            }
        }

        static void Sleep(Component c)
        {
            if (!c.enabledCalled) return;
            c.enabledCalled = false;
            Messages.Send(c, "OnDisable", null, false);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (_deferAwake > 0 && !b.awoken) return;
            if (b.enabled) Wake(b); else Sleep(b);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            var all = go.GetComponentsInChildren<Component>(true);
            if (nowActive)
            {
                if (_deferAwake > 0) return;
                foreach (var c in all) Wake(c);
            }
            else
            {
                foreach (var c in all)
                {
                    Sleep(c);
                    var mb = c as MonoBehaviour;
                    if (mb != null) Coroutines.StopAll(mb);
                }
            }
        }

        /// <summary>Runs build with Awake held back, then fills serialized fields and wakes what it made.</summary>
        public static void Construct(Action build, bool sceneContent)
        {
            _deferAwake++;
            int from = _pendingAwake.Count;
            try { build(); }
            finally
            {
                var made = _pendingAwake.Skip(from).ToList();
                _pendingAwake.RemoveRange(from, _pendingAwake.Count - from);
                _deferAwake--;
                if (sceneContent) foreach (var c in made) Serialized.InitFields(c, true);
                if (_deferAwake > 0) _pendingAwake.AddRange(made);
                else foreach (var c in made) Wake(c);
            }
        }

        // ---------------------------------------------------------------- destroy

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            _pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            var go = obj as GameObject;
            if (go != null)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                bool wasActive = go.activeInHierarchy;
                foreach (var c in go.components.ToArray())
                {
                    if (c.destroyed) continue;
                    if (wasActive) Sleep(c);
                    if (c.awoken) Messages.Send(c, "OnDestroy", null, false);
                    Forget(c);
                }
                go.transform.Unlink();
                go.destroyed = true;
                Objects.Remove(go);
                return;
            }
            var comp = obj as Component;
            if (comp != null)
            {
                // Destroying a Transform here destroys its whole GameObject; Unity refuses and
                // logs an error telling the caller to destroy the GameObject instead.
                if (comp is Transform) { DestroyNow(comp.gameObject); return; }
                if (comp.gameObject.activeInHierarchy) Sleep(comp);
                if (comp.awoken) Messages.Send(comp, "OnDestroy", null, false);
                Forget(comp);
                comp.gameObject.components.Remove(comp);
                return;
            }
            obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            _behaviours.Remove(c as Behaviour);
            var mb = c as MonoBehaviour;
            if (mb == null) return;
            Coroutines.StopAll(mb);
            Invokes.Cancel(mb, null);
        }

        // ---------------------------------------------------------------- instantiate

        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot, Transform parent, bool worldStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                Serialized.Copy(original, copy, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = null;
            Construct(() =>
            {
                clone = CloneTree(srcGo, map);
                clone.name = srcGo.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component && !(pair.Key is Transform)) Serialized.Copy(pair.Key, pair.Value, map);
                if (parent != null) clone.transform.SetParent(parent, worldStays);
                else clone.transform.SetParent(null, false);
                if (pos.HasValue) clone.transform.position = pos.Value;
                if (rot.HasValue) clone.transform.rotation = rot.Value;
            }, false);
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { layer = src.layer, tag = src.tag };
            go.active = src.active;
            map[src] = go;
            foreach (var c in src.components)
            {
                if (c.destroyed) continue;
                if (c is Transform)
                {
                    if (c.GetType() != typeof(Transform)) go.AddComponent(c.GetType());
                    var t = go.transform;
                    if (c.GetType() != typeof(Transform)) Serialized.CopyDeclared(c, t, typeof(Transform));
                    t.localPosition = src.transform.localPosition;
                    t.localRotation = src.transform.localRotation;
                    t.localScale = src.transform.localScale;
                    map[c] = t;
                    continue;
                }
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(go);
                go.components.Add(copy);
                if (copy is Behaviour) ((Behaviour)copy).enabled = ((Behaviour)c).enabled;
                map[c] = copy;
                Added(copy);
            }
            foreach (var child in src.transform.children.ToArray())
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        // ---------------------------------------------------------------- scenes

        internal static string SceneName(int index)
        {
            return index >= 0 && index < BuildScenes.Count ? BuildScenes[index] : null;
        }

        internal static AsyncOperation QueueLoad(string scene, bool additive)
        {
            var op = new AsyncOperation { scene = scene, additive = additive };
            _loads.Add(op);
            return op;
        }

        /// <summary>Loads a scene now: a plain load first destroys every root outside DontDestroyOnLoad.</summary>
        public static void LoadNow(string scene, bool additive)
        {
            Action build;
            if (!Scenes.TryGetValue(scene, out build)) throw new ArgumentException("Scene '" + scene + "' is not in the scene table");
            if (!additive)
            {
                foreach (var go in Roots.ToArray())
                    if (go.sceneName != DontDestroyScene) DestroyNow(go);
                loadedScene = scene;
                loadedIndex = BuildScenes.IndexOf(scene);
            }
            var before = BuildingScene;
            BuildingScene = scene;
            try { Construct(build, true); }
            finally { BuildingScene = before; }
            if (!additive)
            {
                Time.levelLoadTime = Time.time;
                foreach (var mb in _behaviours.ToArray())
                    if (!mb.destroyed && mb.gameObject.activeInHierarchy)
                        Messages.Send(mb, "OnLevelWasLoaded", loadedIndex, false);
            }
        }

        static void ProcessLoads()
        {
            foreach (var op in _loads.ToArray())
            {
                // While frames remain, progress stays at a fixed 0.5 and then jumps to 0.9 and 1;
                // in Unity it follows the actual loading work.
                if (op.framesLeft > 0) { op.framesLeft--; op.progress = 0.5f; continue; }
                op.progress = 0.9f;
                if (!op.allowSceneActivation) return;
                _loads.Remove(op);
                LoadNow(op.scene, op.additive);
                op.progress = 1f;
                op.isDone = true;
            }
        }

        // ---------------------------------------------------------------- frame loop

        public static void Step()
        {
            Time.Advance(FrameTime);
            foreach (var mb in _behaviours.ToArray())
            {
                if (mb.destroyed || mb.started || !mb.awoken || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                mb.started = true;
                var r = Messages.Call(mb, "Start", null) as IEnumerator;
                if (r != null && mb is MonoBehaviour) Coroutines.Start((MonoBehaviour)mb, r, null);
            }
            var live = _behaviours.Where(mb => mb.started && !mb.destroyed).ToArray();
            // Each Step advances time by the fixed FrameTime and sends FixedUpdate exactly once.
            // In Unity, deltaTime follows the real frame, and FixedUpdate runs zero or more times
            // per frame on its own fixed step.
            Call(live, "FixedUpdate");
            Coroutines.Resume(typeof(WaitForFixedUpdate));
            Call(live, "Update");
            Coroutines.Resume(null);
            Invokes.Run();
            Call(live, "LateUpdate");
            Coroutines.Resume(typeof(WaitForEndOfFrame));
            foreach (var d in _pendingDestroy.ToArray())
            {
                if (d.Value > Time.time + 1e-4f) continue;
                _pendingDestroy.Remove(d);
                DestroyNow(d.Key);
            }
            ProcessLoads();
        }

        static void Call(Behaviour[] list, string message)
        {
            foreach (var mb in list)
                if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Messages.Send(mb, message, null, false);
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Step(); }

        public static void Seconds(float s) { float end = Time.time + s; while (Time.time < end - 1e-4f) Step(); }

        /// <summary>Steps frames until cond holds; false after maxFrames.</summary>
        public static bool Until(Func<bool> cond, int maxFrames = 10000)
        {
            for (int i = 0; i < maxFrames; i++) { if (cond()) return true; Step(); }
            return cond();
        }

        /// <summary>Sends an application message (pause, quit) to every live behaviour on an active object, as Unity does.</summary>
        public static void SendToAll(string message, object arg)
        {
            foreach (var mb in _behaviours.ToArray())
                if (!mb.destroyed && mb.gameObject.activeInHierarchy) Messages.Send(mb, message, arg, false);
        }

        // ---------------------------------------------------------------- messages

        internal static class Messages
        {
            static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> Cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

            static MethodInfo Find(Type type, string name)
            {
                var key = new KeyValuePair<Type, string>(type, name);
                MethodInfo m;
                if (Cache.TryGetValue(key, out m)) return m;
                for (var t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
                        .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                Cache[key] = m;
                return m;
            }

            internal static object Call(Object target, string name, object arg)
            {
                var m = Find(target.GetType(), name);
                if (m == null) return null;
                try
                {
                    var ps = m.GetParameters();
                    object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
                    return m.Invoke(target, args);
                }
                catch (Exception e) { Report(e); return null; }
            }

            /// <summary>True when the target has the method. Coroutine-returning methods are started.</summary>
            internal static bool Send(Object target, string name, object arg, bool startCoroutines)
            {
                var m = Find(target.GetType(), name);
                if (m == null) return false;
                var r = Call(target, name, arg) as IEnumerator;
                var mb = target as MonoBehaviour;
                if (r != null && mb != null && (startCoroutines || name == "Start")) Coroutines.Start(mb, r, null);
                return true;
            }
        }

        // ---------------------------------------------------------------- coroutines

        internal static class Coroutines
        {
            internal static readonly List<Coroutine> All = new List<Coroutine>();

            internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
            {
                if (routine == null) return null;
                if (!owner.gameObject.activeInHierarchy)
                {
                    Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                    return null;
                }
                var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
                co.stack.Push(routine);
                All.Add(co);
                Advance(co);
                return co;
            }

            /// <summary>Runs the coroutine to its next wait.</summary>
            static void Advance(Coroutine co)
            {
                co.waitingOn = null;
                while (!co.done)
                {
                    if (co.owner.destroyed) { Finish(co); return; }
                    var top = co.stack.Peek();
                    bool more;
                    try { more = top.MoveNext(); }
                    catch (Exception e) { Report(e); Finish(co); return; }
                    if (co.done) return;
                    if (!more)
                    {
                        co.stack.Pop();
                        if (co.stack.Count == 0) { Finish(co); ResumeWaiters(co); return; }
                        continue;
                    }
                    var y = top.Current;
                    if (y is CustomYieldInstruction)
                    {
                        if (!((CustomYieldInstruction)y).keepWaiting) continue;
                        co.waitingOn = y; return;
                    }
                    if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
                    if (y is WaitForSeconds) co.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
                    if (y is Coroutine && ((Coroutine)y).done) continue;
                    if (y is AsyncOperation && ((AsyncOperation)y).isDone) continue;
                    co.waitingOn = y ?? (object)typeof(void);
                    return;
                }
            }

            static void Finish(Coroutine co) { co.done = true; All.Remove(co); }

            // As in Unity, a coroutine that yields another one goes on in the frame that one ends.
            static void ResumeWaiters(Coroutine co)
            {
                foreach (var w in All.ToArray()) if (!w.done && w.waitingOn == co) Advance(w);
            }

            static bool Ready(Coroutine co, Type phase)
            {
                var w = co.waitingOn;
                if (phase == typeof(WaitForEndOfFrame)) return w is WaitForEndOfFrame;
                if (phase == typeof(WaitForFixedUpdate)) return w is WaitForFixedUpdate;
                if (w is WaitForEndOfFrame || w is WaitForFixedUpdate) return false;
                if (w is WaitForSeconds) return Time.time + 1e-4f >= co.waitUntil;
                if (w is Coroutine) return ((Coroutine)w).done;
                if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
                if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
                return true;
            }

            internal static void Resume(Type phase)
            {
                foreach (var co in All.ToArray())
                {
                    if (co.done || co.waitingOn == null) continue;
                    if (co.owner.destroyed) { Finish(co); continue; }
                    if (Ready(co, phase)) Advance(co);
                }
            }

            internal static void Stop(MonoBehaviour owner, object which)
            {
                foreach (var co in All.ToArray())
                    if (co.owner == owner && (co == which || co.routine == which || (which is string && co.methodName == (string)which)))
                        Finish(co);
            }

            internal static void StopAll(MonoBehaviour owner)
            {
                foreach (var co in All.ToArray()) if (ReferenceEquals(co.owner, owner)) Finish(co);
            }
        }

        // ---------------------------------------------------------------- invoke

        internal static class Invokes
        {
            internal class Entry { public MonoBehaviour target; public string method; public float at, repeat; }
            internal static readonly List<Entry> All = new List<Entry>();

            internal static void Add(MonoBehaviour mb, string method, float delay, float repeat)
            {
                All.Add(new Entry { target = mb, method = method, at = Time.time + delay, repeat = repeat });
            }

            internal static void Cancel(MonoBehaviour mb, string method)
            {
                All.RemoveAll(e => ReferenceEquals(e.target, mb) && (method == null || e.method == method));
            }

            internal static void Run()
            {
                foreach (var e in All.ToArray())
                {
                    if (!All.Contains(e) || e.at > Time.time + 1e-4f) continue;
                    if (e.repeat > 0f) e.at += e.repeat; else All.Remove(e);
                    if (e.target.destroyed) { All.Remove(e); continue; }
                    Messages.Call(e.target, e.method, null);
                }
            }
        }

        // ---------------------------------------------------------------- serialized fields

        public static class Serialized
        {
            static readonly Assembly StubAssembly = typeof(Engine).Assembly;
            static readonly HashSet<KeyValuePair<object, string>> Unset = new HashSet<KeyValuePair<object, string>>();

            /// <summary>Marks a field that the scene leaves empty, so it gets no placeholder.</summary>
            public static void LeaveEmpty(object obj, string field) { Unset.Add(new KeyValuePair<object, string>(obj, field)); }

            static IEnumerable<FieldInfo> Fields(Type type)
            {
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                            yield return f;
            }

            static bool IsSerializableClass(Type t)
            {
                return t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && t != typeof(string)
                    && !t.IsArray && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly
                    && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
            }

            /// <summary>
            /// What Unity's serializer gives a new object: strings "", arrays and lists empty, [Serializable]
            /// classes new; with sceneContent, references to engine and asset objects become blank placeholders.
            /// Only fields declared by the game's own types are filled.
            /// </summary>
            public static void InitFields(object obj, bool sceneContent, int depth = 0)
            {
                // Nesting stops after four levels below the first object; Unity's serializer only
                // gives up at a depth of ten.
                if (obj == null || depth > 4) return;
                if (obj.GetType().Assembly == StubAssembly) return;
                foreach (var f in Fields(obj.GetType()))
                {
                    if (f.DeclaringType.Assembly == StubAssembly || Unset.Remove(new KeyValuePair<object, string>(obj, f.Name))) continue;
                    var t = f.FieldType;
                    var v = f.GetValue(obj);
                    if (v == null)
                    {
                        if (t == typeof(string)) f.SetValue(obj, "");
                        else if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(obj, Array.CreateInstance(t.GetElementType(), 0));
                        else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(obj, Activator.CreateInstance(t));
                        else if (IsSerializableClass(t)) { v = Activator.CreateInstance(t, true); f.SetValue(obj, v); InitFields(v, sceneContent, depth + 1); }
                        else if (sceneContent && typeof(Object).IsAssignableFrom(t) && t.Assembly == StubAssembly && !t.IsAbstract)
                            f.SetValue(obj, Placeholder(t, f.Name, obj as Component));
                    }
                    else if (IsSerializableClass(t)) InitFields(v, sceneContent, depth + 1);
                }
            }

            /// <summary>A blank object standing for scene content or an asset that is not written.</summary>
            public static Object Placeholder(Type t, string name, Component owner)
            {
                // Unity leaves an unassigned Object reference null. This stub instead builds a new
                // GameObject, named after the field and parented under the owner's transform when
                // there is an owner, and returns that object or its component of type t.
                if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
                {
                    var go = new GameObject(name);
                    if (owner != null) go.transform.SetParent(owner.transform, false);
                    if (t == typeof(GameObject)) return go;
                    return go.GetComponent(t) ?? go.AddComponent(t);
                }
                var o = (Object)Activator.CreateInstance(t, true);
                o.name = name;
                return o;
            }

            static bool Copyable(FieldInfo f)
            {
                return !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)
                    || f.DeclaringType.Assembly == StubAssembly);
            }

            /// <summary>Copies the fields that the subclasses of stopAt declare.</summary>
            internal static void CopyDeclared(object from, object to, Type stopAt)
            {
                for (var t = from.GetType(); t != null && t != stopAt; t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsInitOnly && !f.IsNotSerialized) f.SetValue(to, f.GetValue(from));
            }

            /// <summary>Copies serialized fields, pointing references inside the cloned tree at their clones.</summary>
            internal static void Copy(object from, object to, Dictionary<Object, Object> map)
            {
                for (var t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    if (t == typeof(Behaviour) || t == typeof(MonoBehaviour)) continue;
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!Copyable(f)) continue;
                        f.SetValue(to, Remap(f.GetValue(from), map));
                    }
                }
            }

            static object Remap(object v, Dictionary<Object, Object> map)
            {
                if (v == null || map == null) return v;
                var o = v as Object;
                if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
                var arr = v as Array;
                if (arr != null && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
                {
                    var copy = (Array)arr.Clone();
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                    return copy;
                }
                // An array of serialized classes (a boss's steps): each element copied, its references remapped.
                var type = arr != null ? arr.GetType().GetElementType() : null;
                if (type != null && type.IsClass && type != typeof(string) && type.IsSerializable)
                {
                    var copy = Array.CreateInstance(type, arr.Length);
                    for (int i = 0; i < copy.Length; i++)
                    {
                        var e = arr.GetValue(i);
                        if (e == null) continue;
                        var c = Activator.CreateInstance(e.GetType(), true);
                        Copy(e, c, map);
                        copy.SetValue(c, i);
                    }
                    return copy;
                }
                var list = v as IList;
                if (list != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                {
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in list) copy.Add(Remap(e, map));
                    return copy;
                }
                // A lone [Serializable] class object comes back unchanged here, as do such objects
                // held in a List, so the original and the clone share them; Unity's Instantiate
                // gives the clone its own copy of all serialized data.
                return v;
            }
        }
    }
}
