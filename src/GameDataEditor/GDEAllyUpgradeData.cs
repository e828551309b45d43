/*
 * Holds an ally's upgrade growth, price weights and level cap, copied field by field through
 * GDERow.Get. GDEAllyData creates a bare instance when its row has no Upgrade, so every field here
 * may be 0, MaxLevel included.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>
    /// One row of the "AllyUpgrade" schema of the game data table (Resources/gde_data.json).
    /// </summary>
    public class GDEAllyUpgradeData : IGDEData
    {
        public float Damage { get; set; }
        public float HP { get; set; }
        public float Skill { get; set; }
        public float DamagePriceWeight { get; set; }
        public float HPPriceWeight { get; set; }
        public float SkillPriceWeight { get; set; }
        public int MaxLevel { get; set; }

        public GDEAllyUpgradeData() { _key = string.Empty; }

        public GDEAllyUpgradeData(string key) { _key = key; }

        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            Damage = GDERow.Get<float>(dict, "Damage");
            HP = GDERow.Get<float>(dict, "HP");
            Skill = GDERow.Get<float>(dict, "Skill");
            DamagePriceWeight = GDERow.Get<float>(dict, "DamagePriceWeight");
            HPPriceWeight = GDERow.Get<float>(dict, "HPPriceWeight");
            SkillPriceWeight = GDERow.Get<float>(dict, "SkillPriceWeight");
            // MaxLevel is read as an int, so Convert rounds a fractional table value; 9.6 becomes
            // 10.
            MaxLevel = GDERow.Get<int>(dict, "MaxLevel");
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
        }
    }
}
