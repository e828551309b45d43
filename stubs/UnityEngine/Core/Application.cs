// Stand-in for Unity's Time, Application, Debug, PlayerPrefs and Resources (own code, not the
// engine's). Data lives in the folder named by GAME_DATA_DIR; Resources are read from the folder
// named by GAME_RESOURCES, else the nearest "Resources" folder above the working directory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        internal static float levelLoadTime;
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }

        internal static void Advance(float step)
        {
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            time += deltaTime;
            unscaledTime += step;
            // realtimeSinceStartup here grows only by the steps passed to Advance, while Unity's
            // reads the real clock since startup, so here it follows simulated time rather than
            // wall time.
            realtimeSinceStartup += step;
            frameCount++;
        }
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        /// <summary>
        /// Fixed at true in this stub; Unity gives false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static int targetFrameRate = -1;
        public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;
        /// <summary>
        /// A plain field that stays at local-network reachability unless code assigns it; Unity
        /// reports the device's actual connection state.
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>Set once Quit has been called; the host stops its loop on it.</summary>
        public static bool quitRequested;

        public static string DataDir
        {
            get
            {
                var d = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(d)) d = Path.Combine(Path.GetTempPath(), "game-data");
                Directory.CreateDirectory(d);
                return d;
            }
        }

        public static string persistentDataPath { get { var p = Path.Combine(DataDir, "persistent"); Directory.CreateDirectory(p); return p; } }
        public static string dataPath { get { return Path.Combine(DataDir, "Data"); } }

        public static string loadedLevelName { get { return Engine.loadedScene; } }

        static string Name(int index)
        {
            var s = Engine.SceneName(index);
            if (s == null) throw new ArgumentException("Scene index " + index + " is not in the build");
            return s;
        }

        public static void LoadLevel(int index) { LoadLevel(Name(index)); }
        public static void LoadLevel(string name) { Engine.QueueLoad(name, false).framesLeft = 0; }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.QueueLoad(name, false); }
        public static AsyncOperation LoadLevelAdditiveAsync(int index) { return LoadLevelAdditiveAsync(Name(index)); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Engine.QueueLoad(name, true); }

        public static void Quit()
        {
            if (quitRequested) return;
            quitRequested = true;
            Engine.SendToAll("OnApplicationQuit", null);
        }
    }

    public static class Debug
    {
        /// <summary>Where log lines go; the host and tests may point it elsewhere.</summary>
        public static TextWriter Out = Console.Error;

        static void Write(string kind, object message) { Out.WriteLine(kind + message); }

        public static void Log(object message) { Write("", message); }
        /// <summary>
        /// The context object is ignored here; in Unity it links the console entry to that object.
        /// </summary>
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogWarning(object message) { Write("warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("warning: ", message); }
        public static void LogError(object message) { Write("error: ", message); }
        public static void LogError(object message, Object context) { Write("error: ", message); }
        public static void LogException(Exception exception) { Write("exception: ", exception); }
        /// <summary>
        /// Empty here, so nothing is drawn; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JToken> _values;
        static string _file;

        static Dictionary<string, JToken> Values
        {
            get
            {
                var file = Path.Combine(Application.DataDir, "PlayerPrefs.json");
                if (_values == null || _file != file)
                {
                    _file = file;
                    _values = File.Exists(file)
                        ? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(file))
                        : new Dictionary<string, JToken>();
                }
                return _values;
            }
        }

        /// <summary>
        /// Every set rewrites PlayerPrefs.json at once in this stub, whereas Unity keeps changes in
        /// memory and writes them to disk on Save or on quit.
        /// </summary>
        static void Set(string key, JToken v) { Values[key] = v; Save(); }
        static T Get<T>(string key, T def) { JToken v; return Values.TryGetValue(key, out v) ? v.ToObject<T>() : def; }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void Save() { File.WriteAllText(_file ?? Path.Combine(Application.DataDir, "PlayerPrefs.json"), JsonConvert.SerializeObject(Values)); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> Cache = new Dictionary<string, Object>();

        public static string Root
        {
            get
            {
                var r = Environment.GetEnvironmentVariable("GAME_RESOURCES");
                if (!string.IsNullOrEmpty(r)) return r;
                foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                    for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                        if (Directory.Exists(Path.Combine(d.FullName, "Resources")) && Directory.Exists(Path.Combine(d.FullName, "stubs")))
                            return Path.Combine(d.FullName, "Resources");
                return Path.Combine(Directory.GetCurrentDirectory(), "Resources");
            }
        }

        static string FindFile(string path, params string[] exts)
        {
            foreach (var e in exts)
            {
                var f = Path.Combine(Root, path + e);
                if (File.Exists(f)) return f;
            }
            return null;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            var key = type.FullName + ":" + path;
            Object cached;
            if (Cache.TryGetValue(key, out cached) && cached != null) return cached;
            var o = LoadUncached(path, type);
            if (o != null) Cache[key] = o;
            return o;
        }

        static Object LoadUncached(string path, Type type)
        {
            if (type == typeof(TextAsset))
            {
                var f = FindFile(path, ".txt", ".json", ".bytes", ".csv", ".xml");
                if (f == null) return null;
                return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path), bytes = File.ReadAllBytes(f) };
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(ScriptableObject))
            {
                var f = FindFile(path, ".json", ".asset.json");
                if (f == null) return null;
                // An asset of a derived settings class names its script, as Unity's asset files do.
                var script = (string)JObject.Parse(File.ReadAllText(f))["m_Script"];
                if (script != null && type.IsAssignableFrom(Engine.FindType(script))) type = Engine.FindType(script);
                var so = (ScriptableObject)Activator.CreateInstance(type, true);
                Engine.Serialized.InitFields(so, false);
                JsonConvert.PopulateObject(File.ReadAllText(f), so, Settings);
                so.name = Path.GetFileName(path);
                Engine.Messages.Send(so, "OnEnable", null, false);
                return so;
            }
            if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
            {
                var f = FindFile(path, ".prefab.json");
                // A path with no prefab file still gives a new empty GameObject here (with the
                // component added when a component type was asked for), where Unity's
                // Resources.Load returns null for a path with no asset.
                var go = f != null ? Prefabs.Build(JObject.Parse(File.ReadAllText(f)), Path.GetFileName(path)) : Prefabs.Blank(Path.GetFileName(path));
                if (type == typeof(GameObject) || type == typeof(Object)) return go;
                return go.GetComponent(type) ?? go.AddComponent(type);
            }
            if (type == typeof(RuntimeAnimatorController))
            {
                var f = FindFile(path, ".controller.json");
                if (f == null) return null;
                var controller = RuntimeAnimatorController.Read(JObject.Parse(File.ReadAllText(f)));
                controller.name = Path.GetFileName(path);
                return controller;
            }
            // Any other concrete type is created fresh with no file behind it, so such a load
            // never gives null in this stub, unlike Unity, which returns null when no asset is at
            // the path.
            if (type.IsAbstract) return null;
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = Path.GetFileName(path);
            return asset;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            // The asset is loaded synchronously and the request is already done when returned,
            // while Unity's request completes in the background over later frames.
            return new ResourceRequest { asset = Load(path, typeof(T)), isDone = true, progress = 1f };
        }

        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }

        public static Object[] LoadAll(string path, Type type)
        {
            var dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir).Select(f => Path.GetFileName(f))
                .Select(n => n.EndsWith(".prefab.json") ? n.Substring(0, n.Length - 12) : Path.GetFileNameWithoutExtension(n))
                .Distinct().OrderBy(n => n, StringComparer.Ordinal)
                .Select(n => Load(path.TrimEnd('/') + "/" + n, type)).Where(o => o != null).ToArray();
        }

        /// <summary>
        /// Nothing is unloaded here and the operation is done at once; Unity frees the assets that
        /// are no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }

        /// <summary>Settings assets: fields only, public or [SerializeField], as Unity serializes them.</summary>
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            Converters = { new AssetReference() },
        };

        /// <summary>A reference to an asset (a prefab's script, a clip...) is written as its Resources path.</summary>
        class AssetReference : JsonConverter
        {
            public override bool CanConvert(Type objectType) { return typeof(Object).IsAssignableFrom(objectType); }
            public override bool CanWrite { get { return false; } }
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) { throw new NotSupportedException(); }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var token = JToken.Load(reader);
                return token.Type == JTokenType.String ? Load((string)token, objectType) : null;
            }
        }

        class FieldResolver : DefaultContractResolver
        {
            protected override List<System.Reflection.MemberInfo> GetSerializableMembers(Type objectType)
            {
                var list = new List<System.Reflection.MemberInfo>();
                for (var t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                        | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                        if (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))) list.Add(f);
                return list;
            }

            protected override JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization ms)
            {
                var p = base.CreateProperty(member, ms);
                p.Readable = p.Writable = true;
                return p;
            }
        }
    }

    /// <summary>
    /// Prefab descriptions: {"name", "position" (local), "active", "layer", "tag", "components": ["Type", ...] or
    /// [{"type": "Type", "fields": {...}}], "children": [...]} built as assets outside any scene;
    /// a field that references an asset holds its Resources path; a field written null stays empty.
    /// </summary>
    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    internal static class Prefabs
    {
        internal static GameObject Blank(string name)
        {
            GameObject go = null;
            Engine.Construct(() => { go = new GameObject(name); go.asset = true; }, true);
            return go;
        }

        internal static GameObject Build(JObject desc, string name)
        {
            GameObject go = null;
            var links = new List<KeyValuePair<object, JProperty>>();
            Engine.Construct(() =>
            {
                go = Node(desc, name, null, links);
                // A field written "./Child/Path" references that object of the prefab (or its component of the field's type).
                foreach (var l in links)
                {
                    var f = l.Key.GetType().GetField(l.Value.Name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                        ?? l.Key.GetType().BaseType.GetField(l.Value.Name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                    if (f != null && f.FieldType.IsArray)
                    {
                        // An array of "./Child/Path" entries: each entry linked the same way.
                        var items = (JArray)l.Value.Value;
                        var arr = Array.CreateInstance(f.FieldType.GetElementType(), items.Count);
                        for (int i = 0; i < items.Count; i++)
                        {
                            var e = go.transform.Find(((string)items[i]).Substring(2));
                            if (e == null) throw new ArgumentException("Prefab " + name + ": cannot link " + l.Value.Name);
                            arr.SetValue(f.FieldType.GetElementType() == typeof(GameObject) ? (object)e.gameObject : e.GetComponent(f.FieldType.GetElementType()), i);
                        }
                        f.SetValue(l.Key, arr);
                        continue;
                    }
                    var t = go.transform.Find(((string)l.Value.Value).Substring(2));
                    if (f == null || t == null) throw new ArgumentException("Prefab " + name + ": cannot link " + l.Value.Name);
                    f.SetValue(l.Key, f.FieldType == typeof(GameObject) ? (object)t.gameObject : t.GetComponent(f.FieldType));
                }
            }, true);
            return go;
        }

        static GameObject Node(JObject d, string name, Transform parent, List<KeyValuePair<object, JProperty>> links)
        {
            var go = new GameObject((string)d["name"] ?? name) { asset = true };
            if (parent != null) go.transform.SetParent(parent, false);
            if (d["active"] != null) go.active = (bool)d["active"];
            if (d["layer"] != null) go.layer = (int)d["layer"];
            if (d["tag"] != null) go.tag = (string)d["tag"];
            if (d["position"] != null) go.transform.localPosition = d["position"].ToObject<Vector3>();
            foreach (var c in d["components"] ?? new JArray())
            {
                var typeName = c.Type == JTokenType.String ? (string)c : (string)c["type"];
                var type = Engine.FindType(typeName);
                if (type == null) throw new ArgumentException("Prefab " + name + ": no type " + typeName);
                var comp = go.GetComponent(type) ?? go.AddComponent(type);
                if (c.Type == JTokenType.Object && c["fields"] != null)
                {
                    var fields = (JObject)c["fields"].DeepClone();
                    foreach (var p in fields.Properties().Where(p => p.Value.Type == JTokenType.String && ((string)p.Value).StartsWith("./")
                        || p.Value.Type == JTokenType.Array && p.Value.HasValues && p.Value.All(v => v.Type == JTokenType.String && ((string)v).StartsWith("./"))).ToList())
                    {
                        links.Add(new KeyValuePair<object, JProperty>(comp, p));
                        p.Remove();
                    }
                    // "./Child/Path" entries inside an array of serialized classes (a boss's steps and their parts).
                    var nested = new List<Tuple<string, int, JProperty>>();
                    foreach (var p in fields.Properties().Where(p => p.Value.Type == JTokenType.Array).ToList())
                        for (int i = 0; i < ((JArray)p.Value).Count; i++)
                            foreach (var q in (p.Value[i] as JObject ?? new JObject()).Properties().Where(q => q.Value.Type == JTokenType.Array && q.Value.HasValues
                                && q.Value.All(v => v.Type == JTokenType.String && ((string)v).StartsWith("./"))).ToList())
                            {
                                nested.Add(Tuple.Create(p.Name, i, q));
                                q.Remove();
                            }
                    JsonConvert.PopulateObject(fields.ToString(), comp, Resources.Settings);
                    foreach (var n in nested)
                    {
                        links.Add(new KeyValuePair<object, JProperty>(((Array)type.GetField(n.Item1).GetValue(comp)).GetValue(n.Item2), n.Item3));
                    }
                    // A field written null stays empty (a scene object, which a prefab cannot reference): no placeholder.
                    foreach (var p in fields.Properties().Where(p => p.Value.Type == JTokenType.Null)) Engine.Serialized.LeaveEmpty(comp, p.Name);
                }
            }
            foreach (JObject child in d["children"] ?? new JArray()) Node(child, null, go.transform, links);
            return go;
        }
    }
}
