using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>
    /// One row of the "Weapon" schema of the game data table (Resources/gde_data.json).
    /// </summary>
    public class GDEWeaponData : IGDEData
    {
        public bool Showcase { get; set; }
        public bool Disabled { get; set; }
        public int Type { get; set; }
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
        public float Damage { get; set; }
        public float DamageGrowth { get; set; }
        public float MaxRangeDamage { get; set; }
        public float CriticalRating { get; set; }
        public float CriticalRatingGrowth { get; set; }
        public float Spread { get; set; }
        public float SpreadGrowth { get; set; }
        public float ReloadDuration { get; set; }
        public float ReloadDurationGrowth { get; set; }
        public float DamagePriceWeight { get; set; }
        public float CriticalRatingPriceWeight { get; set; }
        public float SpreadPriceWeight { get; set; }
        public float ReloadDurationPriceWeight { get; set; }
        public float Range { get; set; }
        public float EffectiveRange { get; set; }
        public float Impuls { get; set; }
        public int Ammo { get; set; }
        public float FrequencyPerMin { get; set; }
        public int DamageType { get; set; }
        public float BulletSpeed { get; set; }
        public int ProjectileBulletCount { get; set; }
        public string ProjectileName { get; set; }
        public string MuzzleEffectPrefabName { get; set; }
        public string TrialAble { get; set; }

        public GDEWeaponData() { _key = string.Empty; }

        public GDEWeaponData(string key) { _key = key; }

        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            Showcase = GDERow.Get<bool>(dict, "Showcase");
            Disabled = GDERow.Get<bool>(dict, "Disabled");
            Type = GDERow.Get<int>(dict, "Type");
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
            Damage = GDERow.Get<float>(dict, "Damage");
            DamageGrowth = GDERow.Get<float>(dict, "DamageGrowth");
            MaxRangeDamage = GDERow.Get<float>(dict, "MaxRangeDamage");
            CriticalRating = GDERow.Get<float>(dict, "CriticalRating");
            CriticalRatingGrowth = GDERow.Get<float>(dict, "CriticalRatingGrowth");
            Spread = GDERow.Get<float>(dict, "Spread");
            SpreadGrowth = GDERow.Get<float>(dict, "SpreadGrowth");
            ReloadDuration = GDERow.Get<float>(dict, "ReloadDuration");
            ReloadDurationGrowth = GDERow.Get<float>(dict, "ReloadDurationGrowth");
            DamagePriceWeight = GDERow.Get<float>(dict, "DamagePriceWeight");
            CriticalRatingPriceWeight = GDERow.Get<float>(dict, "CriticalRatingPriceWeight");
            SpreadPriceWeight = GDERow.Get<float>(dict, "SpreadPriceWeight");
            ReloadDurationPriceWeight = GDERow.Get<float>(dict, "ReloadDurationPriceWeight");
            Range = GDERow.Get<float>(dict, "Range");
            EffectiveRange = GDERow.Get<float>(dict, "EffectiveRange");
            Impuls = GDERow.Get<float>(dict, "Impuls");
            Ammo = GDERow.Get<int>(dict, "Ammo");
            FrequencyPerMin = GDERow.Get<float>(dict, "FrequencyPerMin");
            DamageType = GDERow.Get<int>(dict, "DamageType");
            BulletSpeed = GDERow.Get<float>(dict, "BulletSpeed");
            ProjectileBulletCount = GDERow.Get<int>(dict, "ProjectileBulletCount");
            ProjectileName = GDERow.Get<string>(dict, "ProjectileName");
            MuzzleEffectPrefabName = GDERow.Get<string>(dict, "MuzzleEffectPrefabName");
            TrialAble = GDERow.Get<string>(dict, "TrialAble");
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
        }
    }
}
