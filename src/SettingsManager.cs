using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Registry of the settings assets of one category, loaded once from a Resources folder and keyed
/// by their ID text. The manager is held by its subclass's static field, so the assets live as
/// long as the run whatever dontDestroyOnLoad says.
/// </summary>
public class SettingsManager<TSettings, TId> where TSettings : SettingsT<TId> where TId : BaseSettingsID
{
	readonly Dictionary<string, TSettings> _objects = new Dictionary<string, TSettings>();

	public string CategoryType { get; private set; }

	public string AssetPath { get; private set; }

	public bool DontDestroyOnLoad { get; private set; }

	public Dictionary<string, TSettings> Objects
	{
		get { return _objects; }
	}

	protected static TManager Construct<TManager>(string categoryType, string assetPath, bool dontDestroyOnLoad)
		where TManager : SettingsManager<TSettings, TId>, new()
	{
		var manager = new TManager { CategoryType = categoryType, AssetPath = assetPath, DontDestroyOnLoad = dontDestroyOnLoad };
		// Every asset of the folder counts (the category is only a label: the event manager passes
		// "Events" for assets of category "Event"); a second asset with the same ID replaces the first.
		foreach (var settings in Resources.LoadAll<TSettings>(assetPath.TrimEnd('/')))
		{
			if (settings != null)
			{
				manager._objects[settings.IDToString] = settings;
			}
		}
		DEBUG.LogWithTag("Settings", string.Format("{0}: {1} assets from {2}", categoryType, manager._objects.Count, assetPath));
		return manager;
	}

	/// <summary>
	/// The asset with this ID, or null.
	/// </summary>
	public TSettings Get(string id)
	{
		TSettings settings;
		return id != null && _objects.TryGetValue(id, out settings) ? settings : null;
	}

	public TSettings Get(TId id)
	{
		return id == null ? null : Get(id.ToString());
	}

	/// <summary>
	/// The assets that pass the filter, in load order, or ordered by ID when sorted is set.
	/// </summary>
	public TSettings[] GetAll(Func<TSettings, bool> filter, bool sorted)
	{
		var all = _objects.Values.Where(s => filter == null || filter(s));
		if (sorted)
		{
			all = all.OrderBy(s => s.IDToString, StringComparer.Ordinal);
		}
		return all.ToArray();
	}
}
