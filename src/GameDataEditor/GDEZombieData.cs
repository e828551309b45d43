using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>
    /// One row of the "Zombie" schema of the game data table (Resources/gde_data.json).
    /// </summary>
    public class GDEZombieData : GDEAttackerData
    {
        public bool Accelerated { get; set; }
        public bool Explosion { get; set; }

        public GDEZombieData() { }

        public GDEZombieData(string key) : base(key) { }

        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            base.LoadFromDict(dataKey, dict);
            Accelerated = GDERow.Get<bool>(dict, "Accelerated");
            Explosion = GDERow.Get<bool>(dict, "Explosion");
        }
    }
}
