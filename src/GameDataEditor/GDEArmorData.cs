using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>
    /// One row of the "Armor" schema of the game data table (Resources/gde_data.json).
    /// </summary>
    public class GDEArmorData : IGDEData
    {
        public bool Showcase { get; set; }
        public bool Disabled { get; set; }
        public string PrefabName { get; set; }
        public string EName { get; set; }
        public float Scale { get; set; }
        public bool IsPurchased { get; set; }
        public bool IsEquiped { get; set; }
        public int CashPrice { get; set; }
        public int Fragments { get; set; }
        public int Quality { get; set; }
        public int UnlockLevel { get; set; }
        public int MaxLevel { get; set; }
        public int MaxAdvancedLevel { get; set; }
        public int ArmorHP { get; set; }
        public float ArmorHPGrowth { get; set; }
        public float ArmorHPPriceWeight { get; set; }
        public int PlayerHP { get; set; }
        public int PlayerHPGrowth { get; set; }
        public float PlayerHPPriceWeight { get; set; }
        public string Skill { get; set; }
        public float SkillGrowth { get; set; }
        public float SkillPriceWeight { get; set; }

        public GDEArmorData() { _key = string.Empty; }

        public GDEArmorData(string key) { _key = key; }

        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            Showcase = GDERow.Get<bool>(dict, "Showcase");
            Disabled = GDERow.Get<bool>(dict, "Disabled");
            PrefabName = GDERow.Get<string>(dict, "PrefabName");
            EName = GDERow.Get<string>(dict, "EName");
            Scale = GDERow.Get<float>(dict, "Scale");
            IsPurchased = GDERow.Get<bool>(dict, "IsPurchased");
            IsEquiped = GDERow.Get<bool>(dict, "IsEquiped");
            CashPrice = GDERow.Get<int>(dict, "CashPrice");
            Fragments = GDERow.Get<int>(dict, "Fragments");
            Quality = GDERow.Get<int>(dict, "Quality");
            UnlockLevel = GDERow.Get<int>(dict, "UnlockLevel");
            MaxLevel = GDERow.Get<int>(dict, "MaxLevel");
            MaxAdvancedLevel = GDERow.Get<int>(dict, "MaxAdvancedLevel");
            ArmorHP = GDERow.Get<int>(dict, "ArmorHP");
            ArmorHPGrowth = GDERow.Get<float>(dict, "ArmorHPGrowth");
            ArmorHPPriceWeight = GDERow.Get<float>(dict, "ArmorHPPriceWeight");
            PlayerHP = GDERow.Get<int>(dict, "PlayerHP");
            PlayerHPGrowth = GDERow.Get<int>(dict, "PlayerHPGrowth");
            PlayerHPPriceWeight = GDERow.Get<float>(dict, "PlayerHPPriceWeight");
            Skill = GDERow.Get<string>(dict, "Skill");
            SkillGrowth = GDERow.Get<float>(dict, "SkillGrowth");
            SkillPriceWeight = GDERow.Get<float>(dict, "SkillPriceWeight");
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
        }
    }
}
