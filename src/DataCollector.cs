/*
 * Keeps an in-memory table of integer counters, keyed first by DataType and then by an id string,
 * and mirrors it to xDataPrefs under the Data tag. Load fills the table from stored keys. Collect
 * changes a counter and marks the table dirty. A repeating five-second timer set up in the static
 * constructor writes everything back, but only when something changed. Query and Collect both
 * create missing entries on demand, so callers get a stored instance to read or change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class to collect data.
/// </summary>
public class DataCollector
{
    public const string TAG = "Data";

    /// <summary>
    /// The outer key is the data category and the inner key is the id; the empty string holds the
    /// counter that has no id.
    /// </summary>
    static Dictionary<DataType, Dictionary<string, Data>> all = new Dictionary<DataType, Dictionary<string, Data>>();
    /// <summary>
    /// Set by every Collect call and cleared by the timer after saving, so many changes within one
    /// interval lead to a single Save.
    /// </summary>
    static bool isNeedSave;
    
    /// <summary>
    /// Initializes static members of the <see cref="DataCollector"/> class.
    /// </summary>
    static DataCollector()
    {
        // A static constructor runs before the first use of any static member, so the timer starts
        // as soon as the class is first touched; each tick saves only if the dirty flag is set.
        float delay = 5f;
        PersistentCoroutine.Timer(delay, () => 
        {
            if (isNeedSave == true)
            {
                Save();
                isNeedSave = false;
            }
        }).SetType(PCTType.Loop).Start();
    }
    
    public static void Load()
    {
        var load = xDataPrefs.ListOut(TAG);
        var types = Enum.GetValues(typeof(DataType));
        foreach (DataType type in types)
        {
            if (all.ContainsKey(type) == false)
            {
                all.Add(type, new Dictionary<string, Data>());
            }
            var typeKey = type.ToString();
            foreach (var item in load)
            {
                var key = item.Key;
                // Every stored key that begins with the category name becomes one counter, and the
                // id is the key with that name removed: stored key ShotsFiredAK under ShotsFired
                // gives id AK, and a key equal to the name gives the empty id.
                if (key.StartsWith(typeKey))
                {
                    var id = key.Replace(typeKey, string.Empty);
                    var all_type = all[type];
                    if (all_type.ContainsKey(id) == false)
                    {
                        all_type.Add(id, new Data() { Type = type, Id = id });
                    }
                    // Existing entries are overwritten, so a Load after Collect replaces changes
                    // made to the same entries.
                    all_type[id].Value = (int)item.Value;
                }
            }
        }
        DEBUG.Log(string.Format("{0} load done.", TAG));
    }
    
    public static void Save()
    {
        foreach (var type in all.Values)
        {
            foreach (var data in type.Values)
            {
                xDataPrefs.Set(TAG, data.Key, data.Value);
            }
        }
        xDataPrefs.Save(TAG, true);
    }
    
    public static void Collect(DataType type, int value, DataOperate operate = DataOperate.Add)
    {
        Collect(type, value, null, operate);
    }
    
    /// <summary>
    /// Collect the specified type, id, number and operate.
    /// </summary>
    /// <param name="type">Type of data.</param>
    /// <param name="value">>Value of number of data.</param>
    /// <param name="id">ID.</param>
    /// <param name="operate">Operate.</param>
    public static void Collect(DataType type, int value, string id, DataOperate operate = DataOperate.Add)
    {
        if (all.ContainsKey(type) == false)
        {
            // create this type data.
            all.Add(type, new Dictionary<string, Data>());
        }
        // Null and empty ids map to the same empty-string entry, which is also the entry the
        // overload without an id uses.
        id = string.IsNullOrEmpty(id) == false ? id : string.Empty;
        var all_type = all[type];
        if (all_type.ContainsKey(id) == false)
        {
            // create this data.
            all_type.Add(id, new Data { Type = type, Id = id });
        }
        var data = all_type[id];
        // Each operation changes the stored value in place: a value of 7 with Sub 3 gives 4, with
        // Mul 3 gives 21, and with Div 3 gives 2, because this is integer division.
        switch (operate)
        {
            case DataOperate.Add:
                data.Value += value;
                break;
            case DataOperate.Sub:
                data.Value -= value;
                break;
            case DataOperate.Mul:
                data.Value *= value;
                break;
            case DataOperate.Div:
                data.Value /= value;
                break;
            case DataOperate.Replace:
                data.Value = value;
                break;
            default:
                DEBUG.LogErrorWithTag("DataCollector", string.Format("[{0}][{1}] Unknow operate!", type, id));
                break;
        }
        isNeedSave = true;
    }
    
    /// <summary>
    /// Query data by type and id.
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="id">ID.</param>
    public static Data Query(DataType type, string id = null)
    {
        if (all.ContainsKey(type) == false)
        {
            // create this type data.
            all.Add(type, new Dictionary<string, Data>());
        }
        id = string.IsNullOrEmpty(id) == false ? id : string.Empty;
        var all_type = all[type];
        if (all_type.ContainsKey(id) == false)
        {
            // create this data.
            all_type.Add(id, new Data { Type = type, Id = id });
        }
        // Returns the stored instance, so later Collect calls on the same type and id show through
        // it; asking for an unknown pair adds a new entry without marking the table dirty.
        return all_type[id];
    }
}
