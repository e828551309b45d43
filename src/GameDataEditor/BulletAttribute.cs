using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>
    /// Row class of the "BulletAttribute" schema; src names it (GDEExtension.cs) but reads no field of it.
    /// </summary>
    public class BulletAttribute : IGDEData
    {
        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict) { _key = dataKey; }

        public override void LoadFromSavedData(string dataKey) { _key = dataKey; }
    }
}
