/*
 * Lazily creates and caches one WavesSettingsManager for the Waves category, loading from
 * ASSET_PATH and kept across scene loads by default.
 */
using System;
using UnityEngine;
using System.Linq;

public class WavesSettingsManager : SettingsManager<WavesSettings, WavesID> 
{
	public const string			ASSET_PATH			= "Waves/_Settings/";

	static WavesSettingsManager _manager;

	public static WavesSettingsManager Construct()
	{
		return Construct(WavesSettings.CATEGORY_TYPE, ASSET_PATH);
	}

	static WavesSettingsManager Construct(string categoryType, string assetPath = "Waves/_Settings/", bool dontDestroyOnLoad = true)
	{
		// Only the first call constructs; later calls return the cached manager whatever arguments
		// they pass.
		if(_manager == null)
		{
			_manager = Construct<WavesSettingsManager>(categoryType, assetPath, dontDestroyOnLoad);
			if(_manager.Objects.Count < 0)
			{
				DEBUG.Log("nothing...");
			}
		}

		return _manager;
	}

}
