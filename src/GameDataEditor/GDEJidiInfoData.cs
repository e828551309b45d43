/*
 * Fills one row from the data dictionary: LoadFromDict records the key and reads Id and Price
 * through GDERow.Get, while LoadFromSavedData records only the key.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>
    /// One row of the "JidiInfo" schema of the game data table (Resources/gde_data.json).
    /// </summary>
    public class GDEJidiInfoData : IGDEData
    {
        public int Id { get; set; }
        public int Price { get; set; }

        public GDEJidiInfoData() { _key = string.Empty; }

        public GDEJidiInfoData(string key) { _key = key; }

        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            Id = GDERow.Get<int>(dict, "Id");
            Price = GDERow.Get<int>(dict, "Price");
        }

        /// <summary>
        /// Only the key is set here, so Id and Price keep whatever values this instance already
        /// holds.
        /// </summary>
        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
        }
    }
}
