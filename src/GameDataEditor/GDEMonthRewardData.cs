/*
 * Holds one monthly reward entry: an Id and the item's key, name and type, read through
 * GDERow.Get, so a missing Id reads as 0 and a missing name as null.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>
    /// One row of the "MonthReward" schema of the game data table (Resources/gde_data.json).
    /// </summary>
    public class GDEMonthRewardData : IGDEData
    {
        public int Id { get; set; }
        public string ItemKey { get; set; }
        public string ItemName { get; set; }
        public int ItemType { get; set; }

        public GDEMonthRewardData() { _key = string.Empty; }

        public GDEMonthRewardData(string key) { _key = key; }

        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            Id = GDERow.Get<int>(dict, "Id");
            ItemKey = GDERow.Get<string>(dict, "ItemKey");
            ItemName = GDERow.Get<string>(dict, "ItemName");
            ItemType = GDERow.Get<int>(dict, "ItemType");
        }

        /// <summary>
        /// Only the key is replaced; the entry's fields keep their loaded values.
        /// </summary>
        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
        }
    }
}
