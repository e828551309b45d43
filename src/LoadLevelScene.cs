/*
 * On Awake, resolves the level id, looks up its settings and starts loading the level's scene
 * additively.
 */
using UnityEngine;
using KB;

public class LoadLevelScene : MonoBehaviour 
{
	public string LevelId
	{
		get
		{
			string level = PlayerPrefs.GetString("Level");
			// A non-empty saved "Level" wins and is copied into levelId; otherwise the inspector
			// value is used.
			if (string.IsNullOrEmpty(level) && !string.IsNullOrEmpty(levelId))
			{
				level = levelId;
			}
			else
			{
				levelId = level;
			}

			return level;
		}
	}
	
	public LevelSettings LevelSettings
	{
		get;
		private set;
	}

	[SerializeField]
	string levelId;
	
	void Awake()
	{
		LevelSettings = LevelSettingsManager.Construct().Get(LevelId);
		Application.LoadLevelAdditiveAsync(LevelSettings.LevelScene);
	}
}
