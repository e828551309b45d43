/*
 * Holds one seven-day reward row: LoadFromDict records the row key and copies each column, read by
 * its own name through GDERow.Get, into the matching property, while LoadFromSavedData records
 * only the key.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>
    /// One row of the "SevenDayReward" schema of the game data table (Resources/gde_data.json).
    /// </summary>
    public class GDESevenDayRewardData : IGDEData
    {
        public int Day { get; set; }
        public int Coins { get; set; }
        public int Diamonds { get; set; }
        public string ItemName { get; set; }
        public int ItemType { get; set; }
        public int ItemAmount { get; set; }
        public string ItemKey { get; set; }
        public string Where { get; set; }

        /// <summary>
        /// Starts with an empty key, which stays until a Load method sets one.
        /// </summary>
        public GDESevenDayRewardData() { _key = string.Empty; }

        public GDESevenDayRewardData(string key) { _key = key; }

        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            Day = GDERow.Get<int>(dict, "Day");
            Coins = GDERow.Get<int>(dict, "Coins");
            Diamonds = GDERow.Get<int>(dict, "Diamonds");
            ItemName = GDERow.Get<string>(dict, "ItemName");
            ItemType = GDERow.Get<int>(dict, "ItemType");
            ItemAmount = GDERow.Get<int>(dict, "ItemAmount");
            ItemKey = GDERow.Get<string>(dict, "ItemKey");
            Where = GDERow.Get<string>(dict, "Where");
        }

        /// <summary>
        /// Only the key changes here; the reward properties keep what they held, which on a new
        /// object is 0 or null.
        /// </summary>
        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
        }
    }
}
