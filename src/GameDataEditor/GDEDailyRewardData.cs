/*
 * Holds one day's reward: the day number, the item's key, name and type, the amount, and the
 * DoubleVIP value. Each is read through GDERow.Get, so a missing field reads as 0 or null.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>
    /// One row of the "DailyReward" schema of the game data table (Resources/gde_data.json).
    /// </summary>
    public class GDEDailyRewardData : IGDEData
    {
        public int Day { get; set; }
        public string ItemKey { get; set; }
        public string ItemName { get; set; }
        public int ItemType { get; set; }
        public int RewardAmount { get; set; }
        public int DoubleVIP { get; set; }

        public GDEDailyRewardData() { _key = string.Empty; }

        public GDEDailyRewardData(string key) { _key = key; }

        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            Day = GDERow.Get<int>(dict, "Day");
            ItemKey = GDERow.Get<string>(dict, "ItemKey");
            ItemName = GDERow.Get<string>(dict, "ItemName");
            ItemType = GDERow.Get<int>(dict, "ItemType");
            RewardAmount = GDERow.Get<int>(dict, "RewardAmount");
            // DoubleVIP is an int, so a JSON true or false here converts to 1 or 0.
            DoubleVIP = GDERow.Get<int>(dict, "DoubleVIP");
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
        }
    }
}
