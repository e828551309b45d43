using System;
using System.Collections.Generic;
using System.Globalization;

namespace GameDataEditor
{
    /// <summary>
    /// Reads one field of a data table row, as the generated GDE row classes do: a missing or
    /// unconvertible field keeps the default.
    /// </summary>
    public static class GDERow
    {
        public static T Get<T>(Dictionary<string, object> dict, string field, T def = default(T))
        {
            object value;
            if (dict == null || !dict.TryGetValue(field, out value) || value == null)
            {
                return def;
            }
            try
            {
                if (value is T)
                {
                    return (T)value;
                }
                if (typeof(T) == typeof(string))
                {
                    return (T)(object)Convert.ToString(value, CultureInfo.InvariantCulture);
                }
                if (typeof(T) == typeof(bool) && value is string)
                {
                    return (T)(object)bool.Parse((string)value);
                }
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return def;
            }
        }
    }
}
