using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>
    /// One row of the "Item" schema of the game data table (Resources/gde_data.json).
    /// </summary>
    public class GDEItemData : IGDEData
    {
        public bool Showcase { get; set; }
        public bool Disabled { get; set; }
        public string PrefabName { get; set; }
        public string EName { get; set; }
        public float Scale { get; set; }
        public int Stock { get; set; }
        public int CashPrice { get; set; }
        public int UnlockLevel { get; set; }

        public GDEItemData() { _key = string.Empty; }

        public GDEItemData(string key) { _key = key; }

        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            Showcase = GDERow.Get<bool>(dict, "Showcase");
            Disabled = GDERow.Get<bool>(dict, "Disabled");
            PrefabName = GDERow.Get<string>(dict, "PrefabName");
            EName = GDERow.Get<string>(dict, "EName");
            Scale = GDERow.Get<float>(dict, "Scale");
            Stock = GDERow.Get<int>(dict, "Stock");
            CashPrice = GDERow.Get<int>(dict, "CashPrice");
            UnlockLevel = GDERow.Get<int>(dict, "UnlockLevel");
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
        }
    }
}
