using System.Collections.Generic;

/// <summary>
/// One playable map, made from its level settings asset (Name "Level.chapter.level.branch").
/// </summary>
public class GameMapModel
{
	public string Name { get; private set; }

	/// <summary>
	/// The chapter number as text, the key of the GameMapDataBase dictionaries.
	/// </summary>
	public string Chapter { get; private set; }

	public int ChapterValue { get { return Chapter.ToChapterValue(); } }

	/// <summary>
	/// The level number inside the chapter.
	/// </summary>
	public int UnLockIndex { get; private set; }

	public int Branch { get; private set; }

	public MapMode Infinity { get; private set; }

	public LevelMode LevelMode { get; private set; }

	/// <summary>
	/// The scene that runs the level, named like the settings asset.
	/// </summary>
	public string Scene { get; private set; }

	/// <summary>
	/// Whether the enemies attack as the map starts. No level setting carries it, so it is false.
	/// </summary>
	public bool StartAttack { get; private set; }

	public int Reward { get; private set; }

	public string RecommendGunPName { get; private set; }

	public List<MapMission> Missions { get; private set; }

	public string LocalizedMission1Description { get { return MissionDescription(0); } }

	public string LocalizedMission2Description { get { return MissionDescription(1); } }

	string MissionDescription(int index)
	{
		return Missions != null && Missions.Count > index && !string.IsNullOrEmpty(Missions[index].Description)
			? Localization.Get(Missions[index].Description) : string.Empty;
	}

	public static explicit operator GameMapModel(LevelSettings settings)
	{
		var parts = settings.Name.Split('.');
		return new GameMapModel
		{
			Name = settings.Name,
			// A scene's settings that is no map level ("PVP") has no chapter or level fields.
			Chapter = parts.Length > 1 ? settings.Chapter.ToChapterString() : null,
			UnLockIndex = parts.Length > 2 ? settings.Level : 0,
			Branch = parts.Length > 3 ? settings.Branch : 0,
			Infinity = settings.MapMode,
			LevelMode = settings.LevelMode,
			Scene = settings.LevelScene,
			Reward = settings.Reward,
			RecommendGunPName = settings.RecommendGun,
			Missions = settings.Missions ?? new List<MapMission>(),
		};
	}
}
