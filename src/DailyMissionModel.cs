/*
 * Daily missions build their localized title and description from keys of the form
 * "mission-daily-<name>-title/desc". Several names get special formatting arguments. Names
 * beginning with ReceiveAction share one key and show a time window read from ExtraParam. Daily
 * missions are always unlocked.
 */
using UnityEngine;

public class DailyMissionModel : BaseMission {

	public override string GetMissionTitle () {
        // Prefix match, so every name that starts with ReceiveAction shares one title key.
        if (MissionName.StartsWith("ReceiveAction"))
        {
            return Localization.Get("mission-daily-ReceiveAction-title");
        }
		return Localization.Get ("mission-daily-" + MissionName + "-title");
	}

	public override string GetMissionDesc () {
        if (MissionName.StartsWith("ReceiveAction"))
        {
            // The reward amount goes in with N0 grouping (1200 becomes "1,200" in an en-US
            // culture), and the second argument is left empty.
            return Localization.Format("mission-daily-ReceiveAction-desc", RewardAction.ToString("N0"), string.Empty);
        }

        if (MissionName.Equals("FreeDiamonds"))
        {
            return Localization.Format("mission-daily-FreeDiamonds-desc", ExtraParam, GetExtraString());
        }

        if (MissionName.Equals("TestDiamonds"))
        {
            return Localization.Format("mission-daily-TestDiamonds-desc", ExtraParam, GetExtraString());
        }

        if (MissionName.Equals("TestAction"))
        {
            return Localization.Format("mission-daily-TestAction-desc", ExtraParam, GetExtraString());
        }

        if (MissionName.Equals("Iap"))
        {
            return Localization.Format("mission-daily-Iap-desc", CompleteTag.ToString("N0"));
        }

        if (MissionName.Equals("PlayGame"))
        {
            // ExtraParam "0", "1" or "2" picks the normal, elite or dungeon mode label. Any other
            // value falls through to the generic format at the end.
            if(ExtraParam.Equals("0"))
            {
                return Localization.Format("mission-daily-" + MissionName + "-desc", CompleteTag.ToString("N0"), Localization.Get("map-lbl-tab-normal"));
            }
            else if (ExtraParam.Equals("1"))
            {
                return Localization.Format("mission-daily-" + MissionName + "-desc", CompleteTag.ToString("N0"), Localization.Get("map-lbl-tab-elite"));
            }
            else if (ExtraParam.Equals("2"))
            {
                return Localization.Format("mission-daily-" + MissionName + "-desc", CompleteTag.ToString("N0"), Localization.Get("lb-DungeonMode"));
            }
        }

		// The generic case passes the target count and the extra string. That string is empty for
		// every name not starting with ReceiveAction.
		return Localization.Format ("mission-daily-" + MissionName + "-desc", CompleteTag.ToString("N0"), GetExtraString());
    }

    public override string GetExtraString()
    {
        if (MissionName.StartsWith("ReceiveAction"))
        {
            if (ExtraParam != null)
            {
                // ExtraParam such as "08-12" splits into "08" and "12" and becomes "08:00-12:00".
                string[] args = ExtraParam.Split("-".ToCharArray());
                // ReceiveAction Timescale : "hh-hh"
                return args[0] + ":00-" + args[1] + ":00";
            }
        }
        else
        {
            return string.Empty;
        }
        // Reached only for a ReceiveAction mission whose ExtraParam is null.
        return string.Empty;
    }

    public override bool IsUnlock()
    {
        return true;
    }
}
