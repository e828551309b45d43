using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>
    /// Row class of the "BulletAbilityAttribute" schema; src names it (GDEExtension.cs) but reads no field of it.
    /// </summary>
    public class BulletAbilityAttribute : IGDEData
    {
        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict) { _key = dataKey; }

        public override void LoadFromSavedData(string dataKey) { _key = dataKey; }
    }
}
