/*
 * Formats analytics events as text and writes them through DEBUG.LogWithTag under the Flurry tag,
 * so each call ends up as one console line.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Analytics events. There is no analytics service here: each event is only logged.
/// </summary>
public static class FlurryManager
{
	const string TAG = "Flurry";

	public static void logEvent(string eventName)
	{
		DEBUG.LogWithTag(TAG, eventName);
	}

	public static void logEventWithEventLabel(string eventName, string eventLabel)
	{
		DEBUG.LogWithTag(TAG, eventName + " [" + eventLabel + "]");
	}

	public static void logEventWithSingleParam(string eventName, string eventLabel, string key, string value)
	{
		DEBUG.LogWithTag(TAG, eventName + " [" + eventLabel + "] " + key + "=" + value);
	}

	public static void logEventWithMultiParam(string eventName, string eventLabel, Dictionary<string, object> parameters)
	{
		// A null dictionary gives no parameter text. Otherwise the pairs are joined in enumeration
		// order, so "Win" with label "Stage" and {level: 3} logs "Win [Stage] level=3".
		string text = parameters == null ? string.Empty : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value).ToArray());
		DEBUG.LogWithTag(TAG, eventName + " [" + eventLabel + "] " + text);
	}
}
