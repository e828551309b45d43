/*
 * Adds armor HP, player HP and a skill, each with its growth and price weight, to the gear fields.
 * LoadFromDict first lets GDEGearData and GDEShopRowData set the key and the shared fields, then
 * reads its own. Saved-data loading is inherited and sets only the key.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>
    /// One row of the "Armor" schema of the game data table (Resources/gde_data.json).
    /// </summary>
    public class GDEArmorData : GDEGearData
    {
        public int ArmorHP { get; set; }
        public float ArmorHPGrowth { get; set; }
        public float ArmorHPPriceWeight { get; set; }
        public int PlayerHP { get; set; }
        public int PlayerHPGrowth { get; set; }
        public float PlayerHPPriceWeight { get; set; }
        public string Skill { get; set; }
        public float SkillGrowth { get; set; }
        public float SkillPriceWeight { get; set; }

        public GDEArmorData() { }

        public GDEArmorData(string key) : base(key) { }

        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            base.LoadFromDict(dataKey, dict);
            ArmorHP = GDERow.Get<int>(dict, "ArmorHP");
            ArmorHPGrowth = GDERow.Get<float>(dict, "ArmorHPGrowth");
            ArmorHPPriceWeight = GDERow.Get<float>(dict, "ArmorHPPriceWeight");
            PlayerHP = GDERow.Get<int>(dict, "PlayerHP");
            // PlayerHPGrowth is an int, unlike the other growth fields, so a table value of 2.6 is
            // rounded to 3 while ArmorHPGrowth keeps its fraction.
            PlayerHPGrowth = GDERow.Get<int>(dict, "PlayerHPGrowth");
            PlayerHPPriceWeight = GDERow.Get<float>(dict, "PlayerHPPriceWeight");
            Skill = GDERow.Get<string>(dict, "Skill");
            SkillGrowth = GDERow.Get<float>(dict, "SkillGrowth");
            SkillPriceWeight = GDERow.Get<float>(dict, "SkillPriceWeight");
        }
    }
}
