/*
 * Lazily creates and caches one LevelSettingsManager for the Level category, loading from
 * Levels/_Settings/ and kept across scene loads by default.
 */
using System;
using UnityEngine;
using System.Linq;
public class LevelSettingsManager : SettingsManager<LevelSettings, LevelId> 
{
	static LevelSettingsManager _manager;

	public static LevelSettingsManager Construct()
	{
		return Construct(LevelSettings.CATEGORY_TYPE);
	}

	static LevelSettingsManager Construct(string categoryType, string assetPath = "Levels/_Settings/", bool dontDestroyOnLoad = true)
	{
		// Only the first call constructs; later calls return the cached manager and ignore their
		// arguments.
		if(_manager == null)
		{
			_manager = Construct<LevelSettingsManager>(categoryType, assetPath, dontDestroyOnLoad);
			if(_manager.Objects.Count < 0)
			{
				DEBUG.Log("nothing...");
			}
		}

		return _manager;
	}
}
