using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>
    /// One row of the "Enemy" schema of the game data table (Resources/gde_data.json).
    /// </summary>
    public class GDEEnemyData : GDEAttackerData
    {
        public float HideChance { get; set; }
        public float HideDuration { get; set; }

        public GDEEnemyData() { }

        public GDEEnemyData(string key) : base(key) { }

        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            base.LoadFromDict(dataKey, dict);
            HideChance = GDERow.Get<float>(dict, "HideChance");
            HideDuration = GDERow.Get<float>(dict, "HideDuration");
        }
    }
}
