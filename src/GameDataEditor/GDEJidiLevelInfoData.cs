/*
 * Holds one JidiLevelInfo row: JidiId and JidiLevel together with crystal speed, crystal slot
 * limit and price, all ints read through GDERow.Get.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>
    /// One row of the "JidiLevelInfo" schema of the game data table (Resources/gde_data.json).
    /// </summary>
    public class GDEJidiLevelInfoData : IGDEData
    {
        public int JidiId { get; set; }
        public int JidiLevel { get; set; }
        public int CrystalSpeed { get; set; }
        public int CrystalSlotLimit { get; set; }
        public int Price { get; set; }

        public GDEJidiLevelInfoData() { _key = string.Empty; }

        public GDEJidiLevelInfoData(string key) { _key = key; }

        /// <summary>
        /// Numbers stored as text still convert, so "12" becomes 12; a value that cannot convert,
        /// such as "abc", reads as 0.
        /// </summary>
        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            JidiId = GDERow.Get<int>(dict, "JidiId");
            JidiLevel = GDERow.Get<int>(dict, "JidiLevel");
            CrystalSpeed = GDERow.Get<int>(dict, "CrystalSpeed");
            CrystalSlotLimit = GDERow.Get<int>(dict, "CrystalSlotLimit");
            Price = GDERow.Get<int>(dict, "Price");
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
        }
    }
}
