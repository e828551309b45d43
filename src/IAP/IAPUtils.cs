using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace IAP
{
    /// <summary>
    /// Storage for the numberic information extracted from the
    /// curreny string like "59.99(US)" from IAP/IOS or "NT$60"
    /// from IAP/Android
    /// </summary>
    public class IAPNumericString
    {
        /// <summary>
        /// Original contents from the price string
        /// </summary>
        public string Original;

        /// <summary>
        /// The numeric string without currency symbole or
        /// sperators.
        /// </summary>
        public string String;

        /// <summary>
        /// The numberic presentation of the String
        /// </summary>
        public int Numeric;
    }

    /// <summary>
    /// Provides the IAP (In App Purchasing) Utility methods
    /// that are used through out other IAP support classes.
    /// </summary>
    public static class IAPUtils
    {
        /// <summary>
        /// Extracts numbers from a currency string like
        /// "59.99(US)" from IAP/IOS or "NT$60" from IAP/Android
        /// </summary>
        public static IAPNumericString ToNumericString(this string s)
        {
            IAPNumericString result = new IAPNumericString();

            // Any failure leaves the remaining fields at their defaults, so Numeric stays 0.
            // Examples are a null string, no digits, a decimal part, or a value above
            // int.MaxValue.
            try
            {
                result.Original = s;

                // Example: "NT$1,200" matches "1,200" and gives 1200. "59.99(US)" sets String to
                // "59.99", but Convert.ToInt32 throws on the dot, so Numeric stays 0.
                Match match = Regex.Match(s, @"((\d)+(,?))+(\.\d+)?");
                GroupCollection g = match.Groups;
                result.String = g[0].Value.Trim();
                result.Numeric = Convert.ToInt32(result.String.Replace(",",string.Empty));
            }
            catch {}

            return result;
        }
 
        /// <summary>
        /// Returns the passed in string with any parenthesized text
        /// removed.
        /// </summary>
        public static string WithoutBrackets(this string s)
        {
            // The greedy .* runs from the first "(" to the last ")". So "A (x) B (y)" becomes "A",
            // not "A  B".
            Regex re = new Regex(@"(\(.*\))", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            string result = re.Replace(s,string.Empty).Trim();

            return result;
        }

        /// <summary>
        /// 找出字串中 數字%
        /// </summary>
        public static string FreeString(this string s)
        {
            // Only the first digits-then-% run is returned. For example, "Save 20% or 30%" gives
            // "20%".
            MatchCollection matches = Regex.Matches(s, @"\d+%");

            if (matches.Count > 0)
                return matches[0].ToString();

            return string.Empty;
        }

        /// <summary>
        /// Returns true if all items on the list are IAPStore.Undefined
        /// </summary>
        public static bool IsUndefined(this IAPStore[] stores)
        {
            // All is true for an empty array, so callers check Length separately.
            return stores.All(store => store == IAPStore.Undefined);
        }

        /// <summary>
        /// Returns true if the list contains the currently active IAPStore
        /// value or if the IAPStore is IAPStore.China and the active
        /// store is an extensible store value. which means we're running
        /// on Android.
        /// </summary>
        public static bool IsValid(this IAPStore[] stores)
        {
            // When China is listed, any active store whose enum value is above 9999 is also
            // accepted.
            return (
                stores.Contains(IAPInitialize.Store) ||
                (
                    stores.Contains(IAPStore.China) && 
                    (int) IAPInitialize.Store > 9999
                )
            );
        }
    }
}
