/*
 * Holds one ally row read from the game data dictionary. LoadFromDict sets the key and copies each
 * field through GDERow.Get, so a missing or unconvertible field is left at 0, false or null. The
 * two nested rows come from TryGetCustom: Skill is filled or left null, and Upgrade is filled or
 * replaced by a new, all-default GDEAllyUpgradeData. LoadFromSavedData only records the key and
 * changes no field.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>
    /// One row of the "Ally" schema of the game data table (Resources/gde_data.json).
    /// </summary>
    public class GDEAllyData : IGDEData
    {
        public int Type { get; set; }
        public bool Showcase { get; set; }
        public string PrefabName { get; set; }
        public float Scale { get; set; }
        public int CashPrice { get; set; }
        public int Fragments { get; set; }
        public int Quality { get; set; }
        public int MaxAdvancedLevel { get; set; }
        public float HP { get; set; }
        public string WeaponID { get; set; }
        /// <summary>
        /// WeaponID, WeaponScale, AttackCounts and AttackOrder stay as raw strings; nothing here
        /// splits or parses them.
        /// </summary>
        public string WeaponScale { get; set; }
        public string AttackCounts { get; set; }
        public string AttackOrder { get; set; }
        public float AttackFrequency { get; set; }
        public float AttackPreparation { get; set; }
        public float HideChance { get; set; }
        public float HideDuration { get; set; }
        public float HitRate { get; set; }
        public float BulletSpread { get; set; }
        public float Aggressivity { get; set; }
        public float PatrolSpeed { get; set; }
        public float MoveSpeed { get; set; }
        public float RushSpeed { get; set; }
        public string SkillDescription { get; set; }
        public bool IsPurchased { get; set; }
        /// <summary>
        /// Read as an int, unlike the bool IsEquiped of GDEGearData; a JSON true in this field
        /// converts to 1 through GDERow.Get.
        /// </summary>
        public int IsEquiped { get; set; }

        /// <summary>
        /// The "AllySkill" row of the Skill field (inline, or the key of a row), or null.
        /// </summary>
        public GDEAllySkillData Skill { get; set; }

        /// <summary>
        /// The "AllyUpgrade" row of the Upgrade field (inline, or the key of a row).
        /// </summary>
        public GDEAllyUpgradeData Upgrade { get; set; }

        /// <summary>
        /// Both constructors set only the key; every other field keeps its default until
        /// LoadFromDict runs.
        /// </summary>
        public GDEAllyData() { _key = string.Empty; }

        public GDEAllyData(string key) { _key = key; }

        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            Type = GDERow.Get<int>(dict, "Type");
            Showcase = GDERow.Get<bool>(dict, "Showcase");
            PrefabName = GDERow.Get<string>(dict, "PrefabName");
            Scale = GDERow.Get<float>(dict, "Scale");
            CashPrice = GDERow.Get<int>(dict, "CashPrice");
            Fragments = GDERow.Get<int>(dict, "Fragments");
            Quality = GDERow.Get<int>(dict, "Quality");
            MaxAdvancedLevel = GDERow.Get<int>(dict, "MaxAdvancedLevel");
            HP = GDERow.Get<float>(dict, "HP");
            WeaponID = GDERow.Get<string>(dict, "WeaponID");
            WeaponScale = GDERow.Get<string>(dict, "WeaponScale");
            AttackCounts = GDERow.Get<string>(dict, "AttackCounts");
            AttackOrder = GDERow.Get<string>(dict, "AttackOrder");
            AttackFrequency = GDERow.Get<float>(dict, "AttackFrequency");
            AttackPreparation = GDERow.Get<float>(dict, "AttackPreparation");
            HideChance = GDERow.Get<float>(dict, "HideChance");
            HideDuration = GDERow.Get<float>(dict, "HideDuration");
            HitRate = GDERow.Get<float>(dict, "HitRate");
            BulletSpread = GDERow.Get<float>(dict, "BulletSpread");
            Aggressivity = GDERow.Get<float>(dict, "Aggressivity");
            PatrolSpeed = GDERow.Get<float>(dict, "PatrolSpeed");
            MoveSpeed = GDERow.Get<float>(dict, "MoveSpeed");
            RushSpeed = GDERow.Get<float>(dict, "RushSpeed");
            SkillDescription = GDERow.Get<string>(dict, "SkillDescription");
            IsPurchased = GDERow.Get<bool>(dict, "IsPurchased");
            IsEquiped = GDERow.Get<int>(dict, "IsEquiped");
            // Skill may stay null, so callers need a null check. Upgrade is never null after this
            // method, and a missing Upgrade reads as MaxLevel 0 with all weights 0.
            GDEAllySkillData skill = null;
            Skill = dict.TryGetCustom("Skill", out skill) ? skill : null;
            GDEAllyUpgradeData upgrade = null;
            Upgrade = dict.TryGetCustom("Upgrade", out upgrade) ? upgrade : new GDEAllyUpgradeData();
        }

        /// <summary>
        /// Only the key is replaced, so calling this after LoadFromDict keeps the table values.
        /// </summary>
        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
        }
    }
}
