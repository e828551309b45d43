/*
 * String helpers for collapsing whitespace and for an ordinal, character-by-character prefix
 * check.
 */
using System;
using System.Text.RegularExpressions;

public static class StringExtension
{
    public static string CollapseWhitespaces(this string str, bool trim)
    {
        // Each run of spaces, tabs or newlines becomes one space, and trimming then removes a
        // leading or trailing one.
        str = Regex.Replace(str, @"\s+", " ");

        return trim == true ? str.Trim() : str;
    }

    public static bool FastStartsWith(this string str, string pattern)
    {
        if (pattern == null)
        {
            throw new ArgumentNullException();
        }

        // A pattern longer than the string can't be a prefix, and an empty pattern returns true.
        if (str.Length < pattern.Length)
        {
            return false;
        }

        for (int i = 0, count = pattern.Length; i < count; i++)
        {
            if (str[i] != pattern[i])
            {
                return false;
            }
        }

        return true;
    }
}
