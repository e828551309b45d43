using UnityEngine;

/// <summary>
/// A settings asset (Resources/&lt;folder&gt;/&lt;Name&gt;.json). Name is the asset name; each kind builds its
/// ID from it in OnEnable.
/// </summary>
public abstract class SettingsT<TID> : ScriptableObject where TID : BaseSettingsID
{
	public TID ID { get; protected set; }

	public string Name
	{
		get { return name; }
	}

	public abstract string CategoryType { get; }

	protected virtual void OnEnable()
	{
	}

	/// <summary>
	/// The ID as text; the asset name while no ID is set.
	/// </summary>
	public string IDToString
	{
		get { return ID != null ? ID.ToString() : Name; }
	}
}
