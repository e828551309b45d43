using UnityEngine;

/// <summary>
/// Counts progress of the level missions being played: combo missions keep the best combo, the
/// others add up.
/// </summary>
public class MissionTipManager : MonoBehaviour
{
	public static MissionTipManager Instance
	{
		get { return Singleton<MissionTipManager>.Instance; }
	}

	public void CheckLevelMission(MissionType type, int value)
	{
		if (MissionManager.Instance == null)
		{
			return;
		}
		foreach (LevelMission mission in MissionManager.Instance.GamingLevelMission)
		{
			if (mission.Type != type)
			{
				continue;
			}
			if (type == MissionType.HighestCombo || type == MissionType.LevelBestCombo)
			{
				mission.Current = Mathf.Max(mission.Current, value);
			}
			else
			{
				mission.Current += value;
			}
		}
	}
}
