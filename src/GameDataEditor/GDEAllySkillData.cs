/*
 * Holds an ally's skill values, all floats read by GDERow.Get, so a missing field reads as 0.
 * GDEAllyData fills its Skill property with this row when the ally row has one.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>
    /// One row of the "AllySkill" schema of the game data table (Resources/gde_data.json).
    /// </summary>
    public class GDEAllySkillData : IGDEData
    {
        public float RestoreHP { get; set; }
        public float RestoreFrequency { get; set; }
        public float AmmoBuff { get; set; }
        public float AttackBuff { get; set; }
        public float CriticalBuff { get; set; }

        public GDEAllySkillData() { _key = string.Empty; }

        public GDEAllySkillData(string key) { _key = key; }

        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            RestoreHP = GDERow.Get<float>(dict, "RestoreHP");
            RestoreFrequency = GDERow.Get<float>(dict, "RestoreFrequency");
            AmmoBuff = GDERow.Get<float>(dict, "AmmoBuff");
            AttackBuff = GDERow.Get<float>(dict, "AttackBuff");
            CriticalBuff = GDERow.Get<float>(dict, "CriticalBuff");
        }

        /// <summary>
        /// Only the key is replaced here; the five values stay as LoadFromDict or the constructor
        /// left them.
        /// </summary>
        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
        }
    }
}
