using System;

/// <summary>
/// A tool to save some data locally.
/// </summary>

#region xDataFactory

/// <summary>
/// A tool to save some data locally.
/// </summary>
public class xDataFactory
{
	/// <summary>
	/// One store per name: a list of key-value pairs and at most one class instance, all written to
	/// one file.
	/// </summary>
	string xName;
	xDataPool xObject;
    bool isChanged = false;

	#region Constructors

	/// <summary>
	/// Plain stores use object as the instance type and hold no instance unless one is set.
	/// </summary>
	public xDataFactory (string name, string uid) : this (name, uid, typeof(object))
	{

	}

	public xDataFactory(string name, string uid, Type type)
	{
		this.xName = name;
		xObject = new xDataPool(uid);

        // Must come before Load, which deserializes a saved instance with this type.
        xType = type;
		Load();
	}

	#endregion

	#region Public Properties

	/// <summary>
	/// Gets the name.
	/// </summary>
	/// <value>The name.</value>
	public string Name
	{
		get { return xName; }
	}

	/// <summary>
	/// Gets the data pool.
	/// </summary>
	/// <value>The data pool.</value>
	public xDataPool DataPool
	{
		get { return xObject; }
	}

		#endregion


	#region Class Insatnce

	string xKey = null;
	object xInstance = default(object);
	Type xType = null;

	bool IsClassInstance
	{
		get { return (!string.IsNullOrEmpty(xKey)); }
	}

    #endregion



    #region Public Methods

    string GetDataPath()
    {
        // For example, the default store writes DataPath/DAT/xData.dat. An addon and a class
        // instance with the same name map to the same file.
        return xDataPrefs.DataPath + "/DAT/" + xName + ".dat";
    }

    /// <summary>
    /// Save this file.
    /// </summary>
    public void Save()
    {
		// The instance goes into the pool as a string so one file holds both. With no instance it
		// is written as null.
		xObject.instance = IsClassInstance ? xDataIO.Serialize (xInstance, xType) : null;
        xDataIO.Save(GetDataPath(), xDataIO.Serialize<xDataPool>(xObject));
        isChanged = false;
    }

    /// <summary>
    /// Save this file.
    /// </summary>
    public void Save2()
    {
        // Writes nothing unless a change is pending. When xData.Instance exists, the save is
        // handed to it.
        if (isChanged) {

            if (xData.Instance) {
                xData.Instance.Save2 (this);
            } else {
                Save ();
            }
        }
    }

    /// <summary>
    /// Load this file.
    /// </summary>
    public void Load()
    {
        string data = xDataIO.Load(GetDataPath());
        if (!string.IsNullOrEmpty(data))
        {
            xDataPool dataPool = xDataIO.Deserialize<xDataPool>(data);
			xObject = dataPool;

			// The restored instance is keyed by the store's name.
			if (!String.IsNullOrEmpty (xObject.instance)) {
				xKey = xName;
				xInstance = xDataIO.Deserialize (xObject.instance, xType);
			}
        }
        else
        {
            if (xObject != null) Save();
        }
    }

    /// <summary>
    /// Clear this file.
    /// </summary>
    public void Clear()
    {
        // The finally block marks the change and auto saves even when clearing throws.
        try
        {
            xObject.keys.Clear();
            xObject.values.Clear();
			xKey = null;
        }
        finally
        {
            isChanged = true;
            if (xDataPrefs.IsAutoSave(xName)) Save2();
        }
    }

    /// <summary>
    /// Set the specified key and value.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="value">Value.</param>
    public int Set(string key, object value)
    {
        try
        {
            if (xObject.keys.Contains(key))
            {
                xObject.values[xObject.keys.IndexOf(key)] = value;
                return 1;
            }
            else
            {
                xObject.keys.Add(key);
                xObject.values.Add(value);
                return 0;
            }
        }
        finally   // use this for we need else statement to return
        {
            isChanged = true;
            if (xDataPrefs.IsAutoSave(xName)) Save2();
        }
    }

    /// <summary>
    /// Get the specified key and def.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="def">Def.</param>
    public T Get<T>(string key, T def)
    {
        if (xObject.keys.Contains(key))
        {
            object obj = xObject.values[xObject.keys.IndexOf(key)];
			// Only an exact type match is returned. A subclass, or an int read as long, returns
			// def.
			return obj != null && obj.GetType() == typeof(T) ? (T)obj : def;
        }
        else
        {
            return def;
        }
    }

    /// <summary>
    /// Remove the specified key.
    /// </summary>
    /// <param name="key">Key.</param>
    public int Remove(string key)
    {
        int result;
        if (xObject.keys.Contains(key))
        {
            try
            {
                // The value is removed first, while IndexOf still finds the key, so both lists
                // stay aligned.
                xObject.values.RemoveAt(xObject.keys.IndexOf(key));
                xObject.keys.Remove(key);
                result = 1;
            }
            finally
            {
                isChanged = true;
                if (xDataPrefs.IsAutoSave(xName)) Save2();
            }
        }
        else
        {
            return 0;
        }
        return result;
    }

	/// <summary>
	/// Set the class instance.
	/// </summary>
	/// <returns>The class instance.</returns>
	/// <param name="key">Key.</param>
	/// <param name="instance">Instance.</param>
	public int SetClassInstance<T>(string key, T instance)
	{
		int result;
		try
		{
			result = IsClassInstance ? 1 : 0;
		}
		finally   // use this for we need else statement to return
		{
			xKey = key;
			xInstance = instance;

			isChanged = true;
			if (xDataPrefs.IsAutoSave(xName)) Save2();
		}
		return result;
	}

	/// <summary>
	/// Gets the class instance.
	/// </summary>
	/// <returns>The class instance.</returns>
	/// <param name="key">Key.</param>
	public T GetClassInstance<T>(string key, T def)
	{
		if (IsClassInstance)
		{
			return xInstance != null && xInstance.GetType() == typeof(T) ? (T)xInstance : def;
		}
		else
		{
			return def;
		}
	}

	/// <summary>
	/// Removes the class instance.
	/// </summary>
	/// <returns>The class instance.</returns>
	/// <param name="key">Key.</param>
	public int RemoveClassInstance(string key)
	{
		int result;
		try
		{
			result = IsClassInstance ? 1 : 0;
		}
		finally   // use this for we need else statement to return
		{
			// The object stays in memory but is hidden, and the next save writes no instance.
			xKey = null;
			isChanged = true;
			if (xDataPrefs.IsAutoSave(xName)) Save2();
		}
		return result;
	}

    #endregion
}

#endregion
