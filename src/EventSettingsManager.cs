/*
 * Lazily builds one EventSettingsManager that loads event settings assets from the Events settings
 * path.
 */
using UnityEngine;

public class EventSettingsManager : SettingsManager<BaseEventSettings, EventId>
{
	//- Variables -------------------------------------------
	public const string ASSET_PATH = "Events/_Settings/";
	//-------------------------------------------------------
	private static EventSettingsManager _manager = null;
	//-------------------------------------------------------
	
	public static EventSettingsManager Construct() { return Construct("Events", ASSET_PATH); }

	//-------------------------------------------------------
	private static EventSettingsManager Construct(string categoryType, string assetPath = ASSET_PATH, bool dontDestroyOnLoad = true)
	{
		// Only the first call constructs the manager. Later calls return the stored instance
		// whatever arguments they pass.
		if (_manager == null)
		{
			_manager = Construct<EventSettingsManager>(categoryType, assetPath, dontDestroyOnLoad);
			
			if (_manager.Objects.Count < 0)
				DEBUG.Log("nothing...", null);
		}
		return _manager;
	}
}
