using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>
    /// One row of the "Enemy" schema of the game data table (Resources/gde_data.json).
    /// </summary>
    public class GDEEnemyData : IGDEData
    {
        public int Type { get; set; }
        public string PrefabName { get; set; }
        public float HP { get; set; }
        public float HPGrowth { get; set; }
        public int Valuation { get; set; }
        public float ValuationGrowth { get; set; }
        public float HideChance { get; set; }
        public float HideDuration { get; set; }
        public float BulletSpread { get; set; }
        public float AttackPreparation { get; set; }
        public string AttackCounts { get; set; }
        public string AttackOrder { get; set; }
        public float AttackFrequency { get; set; }
        public float AttackFrequencyGrowth { get; set; }
        public float Aggressivity { get; set; }
        public string WeaponID { get; set; }
        public string WeaponLevel { get; set; }
        public string WeaponScale { get; set; }
        public float DamageGrowth { get; set; }
        public float PatrolSpeed { get; set; }
        public float MoveSpeed { get; set; }
        public float RushSpeed { get; set; }

        public GDEEnemyData() { _key = string.Empty; }

        public GDEEnemyData(string key) { _key = key; }

        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            Type = GDERow.Get<int>(dict, "Type");
            PrefabName = GDERow.Get<string>(dict, "PrefabName");
            HP = GDERow.Get<float>(dict, "HP");
            HPGrowth = GDERow.Get<float>(dict, "HPGrowth");
            Valuation = GDERow.Get<int>(dict, "Valuation");
            ValuationGrowth = GDERow.Get<float>(dict, "ValuationGrowth");
            HideChance = GDERow.Get<float>(dict, "HideChance");
            HideDuration = GDERow.Get<float>(dict, "HideDuration");
            BulletSpread = GDERow.Get<float>(dict, "BulletSpread");
            AttackPreparation = GDERow.Get<float>(dict, "AttackPreparation");
            AttackCounts = GDERow.Get<string>(dict, "AttackCounts");
            AttackOrder = GDERow.Get<string>(dict, "AttackOrder");
            AttackFrequency = GDERow.Get<float>(dict, "AttackFrequency");
            AttackFrequencyGrowth = GDERow.Get<float>(dict, "AttackFrequencyGrowth");
            Aggressivity = GDERow.Get<float>(dict, "Aggressivity");
            WeaponID = GDERow.Get<string>(dict, "WeaponID");
            WeaponLevel = GDERow.Get<string>(dict, "WeaponLevel");
            WeaponScale = GDERow.Get<string>(dict, "WeaponScale");
            DamageGrowth = GDERow.Get<float>(dict, "DamageGrowth");
            PatrolSpeed = GDERow.Get<float>(dict, "PatrolSpeed");
            MoveSpeed = GDERow.Get<float>(dict, "MoveSpeed");
            RushSpeed = GDERow.Get<float>(dict, "RushSpeed");
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
        }
    }
}
