// Stand-in for the Game Data Editor runtime (GameDataEditor), own code: the data table from Resources/gde_data.json,
// { "<key>": { "_gdeSchema": "<Schema>", "<field>": value, ... }, ... }, read through Resources.Load<TextAsset>("gde_data"),
// data keys by schema, and TryGetCustom building the generated GDE*Data row classes (the game's own code, in src/).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace GameDataEditor
{
    /// <summary>Base of the generated row classes: a row knows its data key and fills itself from its dictionary.</summary>
    public abstract class IGDEData
    {
        protected string _key;

        protected IGDEData() { }
        protected IGDEData(string key) { _key = key; }

        public string Key { get { return _key; } }

        /// <summary>Reads the row's fields from its dictionary in the data table.</summary>
        public abstract void LoadFromDict(string dataKey, Dictionary<string, object> dict);

        /// <summary>Reads the values saved for dataKey over the table's.</summary>
        public virtual void LoadFromSavedData(string dataKey) { }
    }

    public static class GDEDataManager
    {
        static Dictionary<string, object> _data;

        /// <summary>Every row by key; each value is the row's Dictionary&lt;string, object&gt;
        /// (numbers as int when whole and in range, else float; arrays as List&lt;object&gt;).</summary>
        public static Dictionary<string, object> DataDictionary
        {
            get { if (_data == null) Init("gde_data"); return _data; }
        }

        /// <summary>Loads the table from Resources/&lt;dataFilePath&gt; (a TextAsset); a missing file gives an empty table.</summary>
        public static bool Init(string dataFilePath)
        {
            var asset = Resources.Load<TextAsset>(dataFilePath);
            return InitFromText(asset == null ? null : asset.text);
        }

        public static bool InitFromText(string json)
        {
            _data = new Dictionary<string, object>();
            if (string.IsNullOrEmpty(json)) return false;
            foreach (var p in JObject.Parse(json).Properties()) _data[p.Name] = Convert(p.Value);
            return true;
        }

        static object Convert(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Object: return ((JObject)t).Properties().ToDictionary(p => p.Name, p => Convert(p.Value));
                case JTokenType.Array: return ((JArray)t).Select(Convert).ToList();
                case JTokenType.Integer: long l = (long)t; return l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : (float)l;
                case JTokenType.Float: return (float)(double)t;
                case JTokenType.Boolean: return (bool)t;
                case JTokenType.Null: return null;
                default: return (string)t;
            }
        }

        public static bool Get(string key, out Dictionary<string, object> data)
        {
            object row;
            data = DataDictionary.TryGetValue(key, out row) ? row as Dictionary<string, object> : null;
            return data != null;
        }

        /// <summary>The keys of every row whose "_gdeSchema" is schema, in file order.</summary>
        public static bool GetAllDataKeysBySchema(string schema, out List<string> dataKeys)
        {
            dataKeys = DataDictionary.Where(p => p.Value is Dictionary<string, object> row && row.TryGetValue("_gdeSchema", out var s) && (s as string) == schema)
                .Select(p => p.Key).ToList();
            return dataKeys.Count > 0;
        }
    }

    public static class GDEDataExtensions
    {
        /// <summary>The field is either a row dictionary itself (as in DataDictionary) or the key of another row;
        /// the row is built with new T(), LoadFromDict(key, row) and LoadFromSavedData(key).</summary>
        public static bool TryGetCustom<T>(this Dictionary<string, object> data, string field, out T value) where T : IGDEData, new()
        {
            object v; value = null;
            if (data == null || !data.TryGetValue(field, out v) || v == null) return false;
            string key = field;
            var row = v as Dictionary<string, object>;
            if (row == null && v is string refKey && GDEDataManager.Get(refKey, out row)) key = refKey;
            if (row == null) return false;
            value = new T();
            value.LoadFromDict(key, row);
            value.LoadFromSavedData(key);
            return true;
        }
    }
}
