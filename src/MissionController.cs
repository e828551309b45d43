using System;
using System.Collections.Generic;
using System.Linq;
using GameDataEditor;

/// <summary>
/// Daily and main missions: their definitions are the "Mission" rows of the data table, their
/// progress is kept in store "Mission" (daily progress per UTC day, main progress per stage).
/// Collect adds progress; a count of -1 marks a mission claimed, which moves a main mission to
/// its next stage.
/// </summary>
public class MissionController
{
	const string STORE = "Mission";

	public enum MissionGroup
	{
		Daily = 0,
		Main = 1,
	}

	public enum MissionName
	{
		PlayChallengeGame, UpgradeEquipment, Iap, PlayGame, SpendAction, LuckyDraw, UseItems,
		ReceiveAction1, ReceiveAction2, ReceiveAction3, FreeDiamonds, Level, Weapon, Equipment, Ally,
		KillEnemy, SaveHostage, UseItem, UnlockLevel, Star, Video, Tapjoy,
	}

	static MissionController _instance;

	readonly List<GDEMissionData> _rows = new List<GDEMissionData>();

	public static MissionController Instance
	{
		get { return _instance ?? (_instance = new MissionController()); }
	}

	MissionController()
	{
		List<string> keys;
		if (GDEDataManager.GetAllDataKeysBySchema("Mission", out keys) && keys != null)
		{
			foreach (var key in keys)
			{
				GDEMissionData row;
				if (GDEDataManager.DataDictionary.TryGetCustom(key, out row) && row != null)
				{
					_rows.Add(row);
				}
			}
		}
	}

	public bool DailyProgressUpdated { get; set; }

	public bool MainProgressUpdated { get; set; }

	static string Today
	{
		get
		{
			var now = NetworkTime.UtcNow ?? DateTime.UtcNow;
			return now.ToString("yyyyMMdd");
		}
	}

	/// <summary>
	/// The current stage of each main mission, by "Stage_" + name.
	/// </summary>
	public Dictionary<string, MissionStage> MainMissionStageMap
	{
		get
		{
			return _rows.Where(r => r.Group == (int)MissionGroup.Main).Select(r => r.Name).Distinct()
				.ToDictionary(name => "Stage_" + name, name => new MissionStage { Stage = StageOf(name) });
		}
	}

	int StageOf(string name)
	{
		return xDataPrefs.Get(STORE, "Stage_" + name, 0);
	}

	/// <summary>
	/// Today's daily missions, by name.
	/// </summary>
	public Dictionary<string, DailyMissionModel> DailyMissionMap
	{
		get
		{
			var map = new Dictionary<string, DailyMissionModel>();
			foreach (var row in _rows.Where(r => r.Group == (int)MissionGroup.Daily))
			{
				map[row.Name] = Fill(new DailyMissionModel(), row, xDataPrefs.Get(STORE, DailyKey(row.Name), 0));
			}
			return map;
		}
	}

	/// <summary>
	/// Every stage of the main missions, by name and stage.
	/// </summary>
	public Dictionary<string, MainMissionModel> MainMissionMap
	{
		get
		{
			var map = new Dictionary<string, MainMissionModel>();
			foreach (var row in _rows.Where(r => r.Group == (int)MissionGroup.Main).OrderBy(r => r.Stage))
			{
				map[row.Name + "_" + row.Stage] = Fill(new MainMissionModel(), row, xDataPrefs.Get(STORE, MainKey(row.Name, row.Stage), 0));
			}
			return map;
		}
	}

	static string DailyKey(string name)
	{
		return "Daily_" + Today + "_" + name;
	}

	static string MainKey(string name, int stage)
	{
		return "Main_" + name + "_" + stage;
	}

	static T Fill<T>(T mission, GDEMissionData row, int progress) where T : BaseMission
	{
		mission.MissionType = (BaseMission.MissionTypes)row.Group;
		mission.MissionId = row.MissionId;
		mission.MissionName = row.Name;
		mission.MissionIcon = row.Icon;
		mission.MissionStage = row.Stage;
		mission.CompleteTag = row.Target;
		mission.ExtraParam = row.ExtraParam ?? string.Empty;
		mission.RewardCoin = row.RewardCoin;
		mission.RewardDiamond = row.RewardDiamond;
		mission.RewardExpr = row.RewardExpr;
		mission.RewardAction = row.RewardAction;
		mission.CurrentComplete = progress;
		mission.IsReceive = progress < 0;
		return mission;
	}

	public DailyMissionModel GetDailyMission(string name)
	{
		DailyMissionModel mission;
		return DailyMissionMap.TryGetValue(name, out mission) ? mission : null;
	}

	public MainMissionModel GetMainMission(string name, int stage)
	{
		MainMissionModel mission;
		return MainMissionMap.TryGetValue(name + "_" + stage, out mission) ? mission : null;
	}

	/// <summary>
	/// The next stage of a main mission, or null after the last.
	/// </summary>
	public BaseMission GetNextStageMission(string name, int stage, string extraParam)
	{
		return GetMainMission(name, stage + 1);
	}

	/// <summary>
	/// Adds progress to the missions of a name: the daily one (when its ExtraParam is empty or
	/// equals param) and the main one at its current stage. A count of -1 claims the mission of
	/// that stage instead.
	/// </summary>
	public void Collect(MissionGroup group, MissionName name, int count = 1, string param = "", int stage = 0)
	{
		string mission = name.ToString();
		if (count == -1)
		{
			if (group == MissionGroup.Daily)
			{
				xDataPrefs.Set(STORE, DailyKey(mission), -1);
				DailyProgressUpdated = true;
			}
			else
			{
				xDataPrefs.Set(STORE, MainKey(mission, stage), -1);
				if (_rows.Any(r => r.Group == (int)MissionGroup.Main && r.Name == mission && r.Stage == stage + 1))
				{
					xDataPrefs.Set(STORE, "Stage_" + mission, stage + 1);
				}
				MainProgressUpdated = true;
			}
			return;
		}
		if (group == MissionGroup.Daily)
		{
			string countKey = "Count_" + Today + "_" + mission;
			xDataPrefs.Set(STORE, countKey, xDataPrefs.Get(STORE, countKey, 0) + count);
			var row = _rows.FirstOrDefault(r => r.Group == (int)MissionGroup.Daily && r.Name == mission);
			if (row != null && (string.IsNullOrEmpty(row.ExtraParam) || row.ExtraParam == param))
			{
				Add(DailyKey(mission), count);
				DailyProgressUpdated = true;
			}
		}
		else
		{
			int current = StageOf(mission);
			if (_rows.Any(r => r.Group == (int)MissionGroup.Main && r.Name == mission && r.Stage == current))
			{
				Add(MainKey(mission, current), count);
				MainProgressUpdated = true;
			}
		}
	}

	static void Add(string key, int count)
	{
		int progress = xDataPrefs.Get(STORE, key, 0);
		if (progress >= 0)
		{
			xDataPrefs.Set(STORE, key, progress + count);
		}
	}

	/// <summary>
	/// How often something was collected today (e.g. challenge games played).
	/// </summary>
	public int QueryChallengeInfo(MissionName name)
	{
		return xDataPrefs.Get(STORE, "Count_" + Today + "_" + name, 0);
	}

	/// <summary>
	/// Today's challenge gun, 1-based in GameManager.TrialWeapons.
	/// </summary>
	public int QueryChallengeWeapon()
	{
		int count = Math.Max(1, GameManager.TrialWeapons.Length);
		var now = NetworkTime.UtcNow ?? DateTime.UtcNow;
		return now.DayOfYear % count + 1;
	}
}
