/*
 * Holds one drop entry for a map: item type and key, icon, description, and a Min and Max amount,
 * all read field by field through GDERow.Get. Loading saved data replaces only the key.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>
    /// One row of the "DropData" schema of the game data table (Resources/gde_data.json).
    /// </summary>
    public class GDEDropDataData : IGDEData
    {
        public string MapId { get; set; }
        public int ItemType { get; set; }
        public string ItemKey { get; set; }
        public string Icon { get; set; }
        public string Desc { get; set; }
        public int Min { get; set; }
        public int Max { get; set; }

        public GDEDropDataData() { _key = string.Empty; }

        public GDEDropDataData(string key) { _key = key; }

        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            MapId = GDERow.Get<string>(dict, "MapId");
            ItemType = GDERow.Get<int>(dict, "ItemType");
            ItemKey = GDERow.Get<string>(dict, "ItemKey");
            Icon = GDERow.Get<string>(dict, "Icon");
            Desc = GDERow.Get<string>(dict, "Desc");
            // Min and Max are stored as given; neither is checked against the other, and a missing
            // one reads as 0.
            Min = GDERow.Get<int>(dict, "Min");
            Max = GDERow.Get<int>(dict, "Max");
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
        }
    }
}
