using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>
    /// One row of the "Item" schema of the game data table (Resources/gde_data.json).
    /// </summary>
    public class GDEItemData : GDEShopRowData
    {
        public int Stock { get; set; }

        public GDEItemData() { }

        public GDEItemData(string key) : base(key) { }

        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            base.LoadFromDict(dataKey, dict);
            Stock = GDERow.Get<int>(dict, "Stock");
        }
    }
}
