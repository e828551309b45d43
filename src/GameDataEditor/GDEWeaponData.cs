/*
 * Holds one weapon row on top of the gear row it extends. LoadFromDict first lets the gear loader
 * read its share of the dictionary, then copies each weapon column, found by its own name through
 * GDERow.Get, into the property of that name. Nothing here combines the values, so the base,
 * Growth and PriceWeight figures reach callers exactly as stored.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>
    /// One row of the "Weapon" schema of the game data table (Resources/gde_data.json).
    /// </summary>
    public class GDEWeaponData : GDEGearData
    {
        /// <summary>
        /// Each column is read with the C# type of its property, so Type, Ammo, DamageType and
        /// ProjectileBulletCount come back as int and the other numbers as float; changing a
        /// property's type also needs its Get&lt;T&gt; call changed to match.
        /// </summary>
        public int Type { get; set; }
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

        /// <summary>
        /// Both constructors only hand over to the gear base, the second passing the key on; no
        /// weapon property is set until LoadFromDict runs.
        /// </summary>
        public GDEWeaponData() { }

        public GDEWeaponData(string key) : base(key) { }

        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            // The base loader runs first and is extended, not replaced, so the gear part of the
            // row is filled before the weapon columns below.
            base.LoadFromDict(dataKey, dict);
            Type = GDERow.Get<int>(dict, "Type");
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
            // TrialAble is read as a string column, like the two names before it, not as a bool.
            ProjectileName = GDERow.Get<string>(dict, "ProjectileName");
            MuzzleEffectPrefabName = GDERow.Get<string>(dict, "MuzzleEffectPrefabName");
            TrialAble = GDERow.Get<string>(dict, "TrialAble");
        }
    }
}
