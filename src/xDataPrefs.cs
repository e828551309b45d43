using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A tool to save some data locally.
/// Not it is not safe for stroing important information.
/// </summary>

#region xDataPrefs

public static class xDataPrefs
{
    #region Static Fileds

    /// <summary>
    /// Default holds the top-level values. Addons and ClassInstances map each name to its own store
    /// and file. Ignore lists the store names kept out of auto save.
    /// </summary>
    static xDataFactory Default;
    static Dictionary<string, xDataFactory> Addons;
    static Dictionary<string, xDataFactory> ClassInstances;
    static List<string> Ignore;

    #endregion

    #region Properties

    /// <summary>
    /// The unique identifier
    /// </summary>
    /// <value>The unique identifier.</value>
    public static string UniqueIdentifier { get; private set; }

    /// <summary>
    /// Whether to turn on auto save.
    /// </summary>
    /// <value><c>true</c> if auto save; otherwise, <c>false</c>.</value>
    public static bool AutoSave { get; set; }

    /// <summary>
    /// Gets the save path, the folder will auto genarate if not existed.
    /// </summary>
    /// <value>The data path.</value>
    public static string DataPath { get; private set; }

    #endregion

    #region Static Constructor

    /// <summary>
    /// Initializes the <see cref="xDataPrefs"/> class.
    /// </summary>
    static xDataPrefs()
    {
        // Runs once per domain. The device identifier is copied into every store's pool.
        Init(SystemInfo.deviceUniqueIdentifier);
    }

    #endregion



    #region Initialize

    /// <summary>
    /// Initializes a new instance of the <see cref="xDataPrefs"/> class.
    /// </summary>
    static void Init(string uid = "")
    {
        // Only the first call does anything. DataPath must be set before Default is built, because
        // building a store loads its file and, if there is none, writes one under DataPath.
        if (UniqueIdentifier == null)
        {
			DEBUG.LogWithTag ("xData", "Initialize.");

            // Init UniqueIdentifier
            UniqueIdentifier = uid;

            // Init AutoSaving
            AutoSave = true;

            // Init DataPath
            DataPath = Application.persistentDataPath;

            // Init Data Objects
            Default = new xDataFactory("xData", UniqueIdentifier);
            Addons = new Dictionary<string, xDataFactory>();
            ClassInstances = new Dictionary<string, xDataFactory>();

            // Init Ignore List
            Ignore = new List<string>();
        }
        else
        {
			// A second call changes nothing and only logs.
			DEBUG.LogErrorWithTag("xData", "Already initialized.");
        }
    }

    #endregion



    #region Addons

    /// <summary>
    /// Creates the store on first use of an index. Its constructor reads the matching file at once,
    /// or writes an empty one if there is none. Repeated indexes are ignored.
    /// </summary>
    static void newAddon(string index)
    {
        lock (Addons)
        {
            if (!Addons.ContainsKey(index))
            {
                Addons.Add(index, new xDataFactory(index, UniqueIdentifier));
                
                DEBUG.LogWithTag("xData", "A new addon [" + index + "].");
            }
        }
    }

	#endregion

    #region Auto Save

    /// <summary>
    /// Determines whether is auto save by the specified index.
    /// </summary>
    /// <returns><c>true</c> if is auto save the specified index; otherwise, <c>false</c>.</returns>
    /// <param name="index">Index.</param>
    public static bool IsAutoSave(string index)
    {
        // Names here are store names, so IgnoreAutoSave("xData", true) keeps the default store out
        // of auto save.
        return (AutoSave && !Ignore.Contains(index));
    }

    /// <summary>
    /// Ignores the auto save.
    /// </summary>
    /// <param name="index">Index.</param>
    /// <param name="ignore">If set to <c>true</c> ignore.</param>
    public static void IgnoreAutoSave(string index, bool ignore)
    {
        // Adding or removing the same name twice has no further effect, so the list never holds
        // duplicates.
        if (ignore)
        {
            if (!Ignore.Contains(index))
            {
                Ignore.Add(index);
            }
        }
        else
        {
            if (Ignore.Contains(index))
            {
                Ignore.Remove(index);
            }
        }
    }

    #endregion

    #region Save

    /// <summary>
    /// Save the default file.
    /// </summary>
    public static void Save(bool smart = true)
    {
        // Smart saving writes only when something changed since the last write. Otherwise the file
        // is written every time.
        if (smart)
        {
            Default.Save2();
        }
        else
        {
            Default.Save();
        }
    }

    /// <summary>
    /// Save the specified addon.
    /// </summary>
    /// <param name="index">Index.</param>
    public static void Save(string index, bool smart = true)
    {
        // An unknown index does nothing here. Unlike Set and Get, saving never creates an addon.
        if (Addons.ContainsKey(index) && Addons[index] != null)
        {
            if (smart)
            {
                Addons[index].Save2();
            }
            else
            {
                Addons[index].Save();
            }
        }
    }

    /// <summary>
    /// Save all files.
    /// </summary>
    public static void SaveAll(bool smart = true)
    {
		// Default
        Save(smart);

		// Addons
        foreach (KeyValuePair<string, xDataFactory> kvp in Addons)
        {
            // Class instance stores are not in Addons, so they are saved in their own loop below.
            Save(kvp.Key, smart);
        }

		// ClassInstances
		foreach (KeyValuePair<string, xDataFactory> kvp in ClassInstances)
		{
			SaveClassInstance(kvp.Key, smart);
		}
		
    }

    #endregion

    #region Load

    /// <summary>
    /// Load the default file.
    /// </summary>
    public static void Load()
    {
        // Replaces the values in memory with the file contents. If there is no file or it is
        // empty, the current values are written instead.
        Default.Load();
    }

    /// <summary>
    /// Load the specified addon.
    /// </summary>
    /// <param name="index">Index.</param>
    public static void Load(string index)
    {
        if (Addons.ContainsKey(index) && Addons[index] != null)
        {
            Addons[index].Load();
        }
    }

    /// <summary>
    /// Load all files.
    /// </summary>
    public static void LoadAll()
    {
		// Default
        Load();

		// Addons
        foreach (KeyValuePair<string, xDataFactory> kvp in Addons)
        {
            Load(kvp.Key);
        }

		// ClassInstances
		foreach (KeyValuePair<string, xDataFactory> kvp in ClassInstances)
		{
			LoadClassInstance(kvp.Key);
		}
		
    }

    #endregion

    #region Clear

    /// <summary>
    /// Clear the default file.
    /// </summary>
    public static void Clear()
    {
        Default.Clear();
    }

    /// <summary>
    /// Clear the specified addon.
    /// </summary>
    /// <param name="index">Index.</param>
    public static void Clear(string index)
    {
        if (Addons.ContainsKey(index) && Addons[index] != null)
        {
            Addons[index].Clear();
        }
    }

    /// <summary>
    /// Clear all files.
    /// </summary>
    public static void ClearAll()
    {
		// Default
        Clear();

		// Addons
        foreach (KeyValuePair<string, xDataFactory> kvp in Addons)
        {
            Clear(kvp.Key);
        }

		// ClassInstances
		foreach (KeyValuePair<string, xDataFactory> kvp in ClassInstances)
		{
			ClearClassInstance(kvp.Key);
		}
		
    }

    #endregion

    #region Set

    /// <summary>
    /// Set the specified key and value to default file.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="value">Value.</param>
    public static int Set(string key, object value)
    {
        // Returns 1 when an existing key was overwritten and 0 when a new key was added.
        return Default.Set(key, value);
    }

    /// <summary>
    /// Set the specified key and value to the specified addon.
    /// </summary>
    /// <param name="index">Index.</param>
    /// <param name="key">Key.</param>
    /// <param name="value">Value.</param>
    public static int Set(string index, string key, object value)
    {
        // Setting into a new index creates the addon first, which loads any file already saved
        // under that name.
        newAddon(index);
        return Addons[index].Set(key, value);
    }

    #endregion

    #region Get

    /// <summary>
    /// Get the data by key and default value from default file.
    /// </summary>
    /// <param name="key">Key.</param>
    public static T Get<T>(string key)
    {
        // With no stored value, the type default comes back, e.g. 0 for int and null for string.
        return Get<T>(key, default(T));
    }

    /// <summary>
    /// Get the data by key and default value from the specified addon.
    /// </summary>
    /// <param name="index">Index.</param>
    /// <param name="key">Key.</param>
    public static T Get<T>(string index, string key)
    {
        return Get<T>(index, key, default(T));
    }

    /// <summary>
    /// Get the data by key and default value from default file.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="def">Def.</param>
    public static T Get<T>(string key, T def)
    {
        // Also returns def when the stored value's runtime type is not exactly T, e.g. an int read
        // as long.
        return Default.Get<T>(key, def);
    }

    /// <summary>
    /// Get the data by key and default value from the specified addon.
    /// </summary>
    /// <param name="index">Index.</param>
    /// <param name="key">Key.</param>
    /// <param name="def">Def.</param>
    public static T Get<T>(string index, string key, T def)
    {
        // Even a read creates the addon, and its file if none exists.
        newAddon(index);
        return Addons[index].Get<T>(key, def);
    }

    #endregion

    #region Remove

    /// <summary>
    /// Remove the data by key from default file.
    /// </summary>
    /// <param name="key">Key.</param>
    public static int Remove(string key)
    {
        // Returns 1 when the key was removed and 0 when it was absent.
        return Default.Remove(key);
    }

    /// <summary>
    /// Remove the data by key from the specified addon file.
    /// </summary>
    /// <param name="index">Index.</param>
    /// <param name="key">Key.</param>
    public static int Remove(string index, string key)
    {
        newAddon(index);
        return Addons[index].Remove(key);
    }

    #endregion

    #region ListOut

    /// <summary>
    /// List out the data of the specified Addon.
    /// </summary>
    /// <param name="index">Index.</param>
    public static Dictionary<string, object> ListOut(string index)
    {
        // Returns a copy, so adding or removing entries in it does not change the store. Add never
        // meets a duplicate because Set keeps keys unique.
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        newAddon(index);
        if (Addons.ContainsKey(index))
        {
            xDataPool dataPool = Addons[index].DataPool;
            for (int i = 0; i < dataPool.keys.Count; i++)
            {
                dictionary.Add(dataPool.keys[i], dataPool.values[i]);
            }
        }
        return dictionary;
    }

    #endregion

    #region ClassInstances

	/// <summary>
	/// The type is fixed when the store is first made. Later calls with another T reuse that first
	/// type to read and write the file.
	/// </summary>
	static void newClassInstance<T>(string key)
	{
		lock (ClassInstances)
		{
			if (!ClassInstances.ContainsKey(key))
			{
				ClassInstances.Add(key, new xDataFactory(key, UniqueIdentifier, typeof(T)));
				
				DEBUG.LogWithTag("xData", "A new class instance [" + key + "].");
			}
		}
	}

	/// <summary>
	/// Set the class instance.
	/// </summary>
	/// <returns>The class instance.</returns>
	/// <param name="key">Key.</param>
	/// <param name="instance">Instance.</param>
	public static int SetClassInstance<T>(string key, T instance)
	{
		newClassInstance<T>(key);
		// Returns 1 when an instance was replaced and 0 when none was held.
		return ClassInstances[key].SetClassInstance<T>(key, instance);
	}

	/// <summary>
	/// Gets the class instance.
	/// </summary>
	/// <returns>The class instance.</returns>
	/// <param name="key">Key.</param>
	public static T GetClassInstance<T>(string key)
	{
		newClassInstance<T>(key);
		return ClassInstances[key].GetClassInstance<T>(key, default(T));
	}

	/// <summary>
	/// val keeps its value when nothing is stored or the stored type is not exactly T.
	/// </summary>
	public static void GetClassInstance<T>(string key, ref T val)
	{
		newClassInstance<T>(key);
		val = (T)ClassInstances[key].GetClassInstance<T>(key, val);
	}

	/// <summary>
	/// Removes the class instance.
	/// </summary>
	/// <returns>The class instance.</returns>
	/// <param name="key">Key.</param>
	public static int RemoveClassInstance(string key)
	{
		// Unlike the other calls, an unknown key is not created here. It logs an error and returns
		// -1.
		if (ClassInstances.ContainsKey(key) && ClassInstances[key] != null)
		{
			return ClassInstances[key].RemoveClassInstance(key);
		}
		else
		{
			DEBUG.LogErrorWithTag("xData", key + " is null!");
			return -1;
		}
	}

	/// <summary>
	/// Save the class instance by key.
	/// </summary>
	/// <param name="key">Key.</param>
	public static void SaveClassInstance(string key, bool smart)
	{
		if (ClassInstances.ContainsKey(key) && ClassInstances[key] != null)
		{
            if (smart)
            {
                ClassInstances[key].Save2();
            }
            else
            {
                ClassInstances[key].Save();
            }
		}
	}

	/// <summary>
	/// Load the class instance by key.
	/// </summary>
	/// <param name="key">Key.</param>
	public static void LoadClassInstance(string key)
	{
		if (ClassInstances.ContainsKey(key) && ClassInstances[key] != null)
		{
			ClassInstances[key].Load();
		}
	}

	/// <summary>
	/// Clears the class instance by key.
	/// </summary>
	/// <param name="key">Key.</param>
	public static void ClearClassInstance(string key)
	{
		if (ClassInstances.ContainsKey(key) && ClassInstances[key] != null)
		{
			ClassInstances[key].Clear();
		}
	}

	#endregion
}

#endregion
