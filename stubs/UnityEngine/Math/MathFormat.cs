// Own helper for the math stand-ins' ToString: invariant culture, and no "-0.0" (old Mono printed a value that rounds to zero without the sign).
using System.Globalization;

namespace UnityEngine
{
    internal static class MathFormat
    {
        public static string F(float v, string format)
        {
            string s = v.ToString(format, CultureInfo.InvariantCulture);
            return s.Length > 1 && s[0] == '-' && s.TrimStart('-').Trim('0', '.') == "" ? s.Substring(1) : s;
        }
    }
}
