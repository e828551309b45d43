/*
 * Extracts the first comma-grouped number from a string into a NumericString that holds the input,
 * the matched text and its integer value.
 */
using System;
using System.Text.RegularExpressions;

public static class Utils
{
	public static NumericString ToNumericString(this string s)
	{
		NumericString result = new NumericString();
		try
		{
			result.Original = s;
			GroupCollection groups = Regex.Match(s, @"(\d+,?)+(\.\d+)?").Groups;
			result.String = groups[0].Value.Trim();
			// Commas are stripped first; a decimal match or no match fails to convert and is
			// caught, leaving Numeric at 0.
			result.Numeric = Convert.ToInt32(result.String.Replace(",", string.Empty));
		}
		catch
		{
		}

		return result;
	}
}

public class NumericString
{
	public int Numeric;
	public string Original;
	public string String;
}
