using System.Collections.Generic;

/// <summary>
/// A tool to save some data locally.
/// </summary>

#region xDataPool

/// <summary>
/// The class to store the data.
/// </summary>
public class xDataPool
{
    /// <summary>
    /// The unique identifier.
    /// </summary>
    public string uniqueIdentifier;

    /// <summary>
    /// The keys.
    /// </summary>
    public List<string> keys;

    /// <summary>
    /// The values.
    /// </summary>
    public List<object> values;

	/// <summary>
	/// The instance (Class).
	/// </summary>
	public string instance;

    /// <summary>
    /// Initializes a new instance of the <see cref="xDataPool"/> class.
    /// </summary>
    public xDataPool()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="xDataPool"/> class.
    /// </summary>
    /// <param name="uid">Uid.</param>
    public xDataPool(string uid)
    {
        // keys and values are parallel lists: values[i] belongs to keys[i]. The empty constructor
        // leaves them null, and a loaded pool gets them from the file.
        this.uniqueIdentifier = uid;
        this.keys = new List<string>();
        this.values = new List<object>();
    }
}

#endregion
