/*
 * Holds one mission row: group and id, name and icon, a stage, a target value with an extra
 * parameter string, and four reward amounts (RewardCoin, RewardDiamond, RewardExpr and
 * RewardAction), each read through GDERow.Get.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>
    /// One row of the "Mission" schema of the game data table (Resources/gde_data.json).
    /// </summary>
    public class GDEMissionData : IGDEData
    {
        public int Group { get; set; }
        public int MissionId { get; set; }
        public string Name { get; set; }
        public string Icon { get; set; }
        public int Stage { get; set; }
        public int Target { get; set; }
        public string ExtraParam { get; set; }
        public int RewardCoin { get; set; }
        public int RewardDiamond { get; set; }
        public int RewardExpr { get; set; }
        public int RewardAction { get; set; }

        public GDEMissionData() { _key = string.Empty; }

        public GDEMissionData(string key) { _key = key; }

        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            Group = GDERow.Get<int>(dict, "Group");
            MissionId = GDERow.Get<int>(dict, "MissionId");
            Name = GDERow.Get<string>(dict, "Name");
            Icon = GDERow.Get<string>(dict, "Icon");
            Stage = GDERow.Get<int>(dict, "Stage");
            // Target is an int and ExtraParam a raw string; nothing here links the two or checks
            // Target against Stage.
            Target = GDERow.Get<int>(dict, "Target");
            ExtraParam = GDERow.Get<string>(dict, "ExtraParam");
            // A missing reward field reads as 0, so a row without RewardDiamond has RewardDiamond
            // 0.
            RewardCoin = GDERow.Get<int>(dict, "RewardCoin");
            RewardDiamond = GDERow.Get<int>(dict, "RewardDiamond");
            RewardExpr = GDERow.Get<int>(dict, "RewardExpr");
            RewardAction = GDERow.Get<int>(dict, "RewardAction");
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
        }
    }
}
