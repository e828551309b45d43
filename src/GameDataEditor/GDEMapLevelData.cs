/*
 * Holds one map level row: its place by Chapter and Number, its type, lock state and stars, its
 * rewards, recommendations and art names, its victory and level types, and three missions, each
 * given by a name, a parameter and a reward string. LoadFromDict copies every field through
 * GDERow.Get. LoadFromSavedData only sets the key, so after loading, Locked and Stars change only
 * through their setters.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>
    /// One row of the "MapLevel" schema of the game data table (Resources/gde_data.json).
    /// </summary>
    public class GDEMapLevelData : IGDEData
    {
        public int Chapter { get; set; }
        public int Number { get; set; }
        public int Type { get; set; }
        /// <summary>
        /// Locked accepts a JSON bool, the text "true" or "false" in any case, or a number, where
        /// any nonzero value means true; text such as "1" fails bool.Parse and leaves it false.
        /// </summary>
        public bool Locked { get; set; }
        public int Stars { get; set; }
        public int LevelReward { get; set; }
        public int PortableArms { get; set; }
        public int RecommendPower { get; set; }
        public string RecommendWeapon { get; set; }
        public string Background { get; set; }
        public string Icon { get; set; }
        public int VictoryType { get; set; }
        public int LevelType { get; set; }
        /// <summary>
        /// The three missions use parallel fields with numbered names; Param and Reward are kept as
        /// raw strings and are not parsed here.
        /// </summary>
        public string Mission1Name { get; set; }
        public string Mission1Param { get; set; }
        public string Mission1Reward { get; set; }
        public string Mission2Name { get; set; }
        public string Mission2Param { get; set; }
        public string Mission2Reward { get; set; }
        public string Mission3Name { get; set; }
        public string Mission3Param { get; set; }
        public string Mission3Reward { get; set; }

        public GDEMapLevelData() { _key = string.Empty; }

        public GDEMapLevelData(string key) { _key = key; }

        /// <summary>
        /// A field missing from the row keeps its default of 0, false or null, so a row without
        /// Stars reads 0 stars.
        /// </summary>
        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            Chapter = GDERow.Get<int>(dict, "Chapter");
            Number = GDERow.Get<int>(dict, "Number");
            Type = GDERow.Get<int>(dict, "Type");
            Locked = GDERow.Get<bool>(dict, "Locked");
            Stars = GDERow.Get<int>(dict, "Stars");
            LevelReward = GDERow.Get<int>(dict, "LevelReward");
            PortableArms = GDERow.Get<int>(dict, "PortableArms");
            RecommendPower = GDERow.Get<int>(dict, "RecommendPower");
            RecommendWeapon = GDERow.Get<string>(dict, "RecommendWeapon");
            Background = GDERow.Get<string>(dict, "Background");
            Icon = GDERow.Get<string>(dict, "Icon");
            VictoryType = GDERow.Get<int>(dict, "VictoryType");
            LevelType = GDERow.Get<int>(dict, "LevelType");
            Mission1Name = GDERow.Get<string>(dict, "Mission1Name");
            Mission1Param = GDERow.Get<string>(dict, "Mission1Param");
            Mission1Reward = GDERow.Get<string>(dict, "Mission1Reward");
            Mission2Name = GDERow.Get<string>(dict, "Mission2Name");
            Mission2Param = GDERow.Get<string>(dict, "Mission2Param");
            Mission2Reward = GDERow.Get<string>(dict, "Mission2Reward");
            Mission3Name = GDERow.Get<string>(dict, "Mission3Name");
            Mission3Param = GDERow.Get<string>(dict, "Mission3Param");
            Mission3Reward = GDERow.Get<string>(dict, "Mission3Reward");
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
        }
    }
}
