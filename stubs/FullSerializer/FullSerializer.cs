// Stand-in for the FullSerializer library, own code: a reflection serializer over Newtonsoft.Json tokens.
// A value whose runtime type differs from its declared type is written {"$type": name, "$content": value},
// so boxed values in object fields and lists come back with their exact type (an int stays an int).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FullSerializer
{
    public sealed class fsData
    {
        internal readonly JToken Token;
        internal fsData(JToken token) { Token = token ?? JValue.CreateNull(); }
        public override string ToString() { return fsJsonPrinter.CompressedJson(this); }
    }

    /// <summary>Success, or failure with the reason (this serializer reports no warnings).</summary>
    public struct fsResult
    {
        readonly string _error;
        fsResult(string error) { _error = error; }
        public static readonly fsResult Success = new fsResult(null);
        public static fsResult Fail(string message) { return new fsResult(message ?? "failed"); }
        public bool Failed { get { return _error != null; } }

        /// <summary>Throws with the reason when it failed.</summary>
        public fsResult AssertSuccessWithoutWarnings()
        {
            if (Failed) throw new Exception(_error);
            return this;
        }
    }

    public static class fsJsonPrinter
    {
        public static string CompressedJson(fsData data) { return data.Token.ToString(Formatting.None); }
    }

    public static class fsJsonParser
    {
        /// <summary>Throws on malformed JSON.</summary>
        public static fsData Parse(string input)
        {
            using (var reader = new JsonTextReader(new System.IO.StringReader(input)) { DateParseHandling = DateParseHandling.None })
                return new fsData(JToken.ReadFrom(reader));
        }
    }

    public class fsSerializer
    {
        const string TypeKey = "$type", ContentKey = "$content";

        public fsResult TrySerialize(Type storageType, object instance, out fsData data)
        {
            try { data = new fsData(Write(storageType, instance)); return fsResult.Success; }
            catch (Exception e) { data = null; return fsResult.Fail(e.Message); }
        }

        /// <summary>Deserializes into a new object (any passed-in instance is replaced).</summary>
        public fsResult TryDeserialize(fsData data, Type storageType, ref object result)
        {
            try { result = Read(storageType, data.Token); return fsResult.Success; }
            catch (Exception e) { return fsResult.Fail(e.Message); }
        }

        static JToken Write(Type declared, object value)
        {
            if (value == null) return JValue.CreateNull();
            Type type = value.GetType();
            Type plain = Nullable.GetUnderlyingType(declared) ?? declared;
            if (type != plain)
                return new JObject { { TypeKey, TypeName(type) }, { ContentKey, Write(type, value) } };
            if (type.IsEnum) return new JValue(value.ToString());
            if (type == typeof(DateTime)) return new JValue(((DateTime)value).ToString("o", CultureInfo.InvariantCulture));
            if (type == typeof(DateTimeOffset)) return new JValue(((DateTimeOffset)value).ToString("o", CultureInfo.InvariantCulture));
            if (type == typeof(TimeSpan) || type == typeof(Guid)) return new JValue(value.ToString());
            if (type.IsPrimitive || type == typeof(string) || type == typeof(decimal)) return new JValue(value);
            if (value is IDictionary dict)
            {
                Type valueType = DictTypes(type)[1];
                var obj = new JObject();
                foreach (DictionaryEntry e in dict) obj[Convert.ToString(e.Key, CultureInfo.InvariantCulture)] = Write(valueType, e.Value);
                return obj;
            }
            if (value is IEnumerable list)
            {
                Type elementType = ElementType(type);
                return new JArray(list.Cast<object>().Select(v => Write(elementType, v)));
            }
            var result = new JObject();
            foreach (var m in Members(type)) result[m.Name] = Write(m.Type, m.Get(value));
            return result;
        }

        static object Read(Type declared, JToken token)
        {
            if (token == null || token.Type == JTokenType.Null) return null;
            if (token is JObject tagged && tagged[TypeKey] != null && tagged.Count == 2 && tagged[ContentKey] != null)
                return Read(ResolveType((string)tagged[TypeKey]), tagged[ContentKey]);
            Type type = Nullable.GetUnderlyingType(declared) ?? declared;
            if (type == typeof(object)) return ReadUntyped(token);
            if (type.IsEnum) return Enum.Parse(type, (string)token);
            if (type == typeof(string)) return (string)token;
            if (type == typeof(DateTime)) return DateTime.Parse((string)token, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            if (type == typeof(DateTimeOffset)) return DateTimeOffset.Parse((string)token, CultureInfo.InvariantCulture);
            if (type == typeof(TimeSpan)) return TimeSpan.Parse((string)token, CultureInfo.InvariantCulture);
            if (type == typeof(Guid)) return Guid.Parse((string)token);
            if (type.IsPrimitive || type == typeof(decimal)) return token.ToObject(type);
            if (typeof(IDictionary).IsAssignableFrom(type))
            {
                var types = DictTypes(type);
                var dict = (IDictionary)Create(type);
                foreach (var p in (JObject)token)
                {
                    object key = types[0].IsEnum ? Enum.Parse(types[0], p.Key) : Convert.ChangeType(p.Key, types[0], CultureInfo.InvariantCulture);
                    dict[key] = Read(types[1], p.Value);
                }
                return dict;
            }
            if (type.IsArray)
            {
                var items = ((JArray)token).Select(t => Read(type.GetElementType(), t)).ToArray();
                var array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(items[i], i);
                return array;
            }
            if (typeof(IList).IsAssignableFrom(type))
            {
                var list = (IList)Create(type);
                foreach (var t in (JArray)token) list.Add(Read(ElementType(type), t));
                return list;
            }
            object instance = Create(type);
            var obj = (JObject)token;
            foreach (var m in Members(type))
                if (obj.TryGetValue(m.Name, out JToken v)) m.Set(instance, Read(m.Type, v));
            return instance;
        }

        static object ReadUntyped(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Boolean: return (bool)token;
                case JTokenType.Integer: long l = (long)token; return l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l;
                case JTokenType.Float: return (double)token;
                case JTokenType.String: return (string)token;
                case JTokenType.Array: return ((JArray)token).Select(ReadUntyped).ToList();
                case JTokenType.Object: return ((JObject)token).Properties().ToDictionary(p => p.Name, p => ReadUntyped(p.Value));
                default: return null;
            }
        }

        sealed class Member
        {
            public string Name; public Type Type;
            public Func<object, object> Get; public Action<object, object> Set;
        }

        static readonly Dictionary<Type, List<Member>> MemberCache = new Dictionary<Type, List<Member>>();

        /// <summary>Public fields, non-public fields marked [SerializeField], and public auto-properties.</summary>
        static List<Member> Members(Type type)
        {
            lock (MemberCache)
            {
                if (MemberCache.TryGetValue(type, out var cached)) return cached;
                var list = new List<Member>();
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(flags | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || ((int)f.Attributes & 0x80) != 0 /* [NonSerialized] */ || f.Name.Contains("k__BackingField")) continue;
                        // Only [SerializeField], found by attribute name, lets a non-public field
                        // in; FullSerializer's own [fsProperty] and [fsIgnore] are not looked at,
                        // so in this stub they change nothing, unlike the library, where they add
                        // or drop a member.
                        if (!f.IsPublic && !f.GetCustomAttributes(true).Any(a => a.GetType().Name == "SerializeField")) continue;
                        if (list.Any(m => m.Name == f.Name)) continue;
                        var field = f;
                        list.Add(new Member { Name = f.Name, Type = f.FieldType, Get = field.GetValue, Set = field.SetValue });
                    }
                    foreach (var p in t.GetProperties(flags | BindingFlags.DeclaredOnly))
                    {
                        if (p.GetIndexParameters().Length > 0 || p.GetMethod == null || !p.GetMethod.IsPublic || p.SetMethod == null) continue;
                        if (t.GetField("<" + p.Name + ">k__BackingField", flags) == null) continue;
                        if (list.Any(m => m.Name == p.Name)) continue;
                        var prop = p;
                        list.Add(new Member { Name = p.Name, Type = p.PropertyType, Get = prop.GetValue, Set = prop.SetValue });
                    }
                }
                MemberCache[type] = list;
                return list;
            }
        }

        static object Create(Type type)
        {
            if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(type, true);
            return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
        }

        static Type[] DictTypes(Type type)
        {
            var generic = type.GetInterfaces().Concat(new[] { type }).FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDictionary<,>));
            return generic != null ? generic.GetGenericArguments() : new[] { typeof(string), typeof(object) };
        }

        static Type ElementType(Type type)
        {
            if (type.IsArray) return type.GetElementType();
            var generic = type.GetInterfaces().Concat(new[] { type }).FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return generic != null ? generic.GetGenericArguments()[0] : typeof(object);
        }

        static string TypeName(Type type)
        {
            return type.Assembly == typeof(object).Assembly ? type.FullName : type.FullName + ", " + type.Assembly.GetName().Name;
        }

        static Type ResolveType(string name)
        {
            Type type = Type.GetType(name);
            if (type != null) return type;
            string bare = name.Split(',')[0].Trim();
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                if ((type = asm.GetType(bare)) != null) return type;
            throw new Exception("fsSerializer: unknown type " + name);
        }
    }
}
