/*
 * Main missions take their localized title and description from "mission-main-<name>" keys. They
 * are unlocked by stage: a mission is available only while the stage recorded for its name in the
 * mission controller equals the mission's own stage.
 */
using UnityEngine;

public class MainMissionModel : BaseMission {

	public override string GetMissionTitle () {
		return Localization.Get ("mission-main-" + MissionName + "-title");
	}

	public override string GetMissionDesc () {
        if (MissionName.Equals("UnlockLevel"))
        {
            // Here ExtraParam is passed through as is, not formatted as a number.
            return Localization.Format("mission-main-UnlockLevel-desc", ExtraParam);
        }

        if (MissionName.Equals("PlayGame"))
        {
            // As with daily missions, ExtraParam "0", "1" or "2" picks the normal, elite or
            // dungeon label. Other values fall through to the generic format.
            if (ExtraParam.Equals("0"))
            {
                return Localization.Format("mission-main-" + MissionName + "-desc", CompleteTag.ToString("N0"), Localization.Get("map-lbl-tab-normal"));
            }
            else if (ExtraParam.Equals("1"))
            {
                return Localization.Format("mission-main-" + MissionName + "-desc", CompleteTag.ToString("N0"), Localization.Get("map-lbl-tab-elite"));
            }
            else if (ExtraParam.Equals("2"))
            {
                return Localization.Format("mission-main-" + MissionName + "-desc", CompleteTag.ToString("N0"), Localization.Get("lb-DungeonMode"));
            }
        }

        return Localization.Format ("mission-main-" + MissionName + "-desc", CompleteTag.ToString("N0"), GetExtraString());
    }

    public override string GetExtraString()
    {
        // Main missions have no extra text, so the generic description always gets an empty third
        // argument.
        return string.Empty;
    }

    public override bool IsUnlock()
    {
        MissionController instance = MissionController.Instance;
        // Stage entries are keyed by "Stage_" plus the mission name. For example, a mission named
        // Kill looks up "Stage_Kill".
        if (instance.MainMissionStageMap.ContainsKey("Stage_" + MissionName))
        {
            // An exact match is needed, so missions for earlier or later stages of the same name
            // stay locked.
            if (instance.MainMissionStageMap["Stage_" + MissionName].Stage == MissionStage)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            // With no recorded stage for this name, only the stage-0 mission counts as unlocked.
            if(MissionStage == 0)
            {
                return true;
            }
        }
        return false;
    }
}
