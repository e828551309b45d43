/*
 * Thin static wrappers over UnityEngine.Debug. The untagged methods pass the message and an
 * optional context object straight through, and the tagged ones put the tag in brackets before the
 * message.
 */
using UnityEngine;

/// <summary>
/// The game's logger: plain and tagged messages go to Unity's console.
/// </summary>
public static class DEBUG
{
    public static void Log(object message, Object context = null)
    {
        Debug.Log(message, context);
    }

    public static void LogWarning(object message, Object context = null)
    {
        Debug.LogWarning(message, context);
    }

    public static void LogError(object message, Object context = null)
    {
        Debug.LogError(message, context);
    }

    public static void LogWithTag(string tag, object message)
    {
        // LogWithTag("Flurry", "Start") prints "[Flurry] Start", and a null message leaves just
        // "[Flurry] ". LogInfoWithTag produces the same output.
        Debug.Log("[" + tag + "] " + message);
    }

    public static void LogInfoWithTag(string tag, object message)
    {
        Debug.Log("[" + tag + "] " + message);
    }

    public static void LogWarningWithTag(string tag, object message)
    {
        Debug.LogWarning("[" + tag + "] " + message);
    }

    public static void LogErrorWithTag(string tag, object message)
    {
        Debug.LogError("[" + tag + "] " + message);
    }

    public static void DrawLine(Vector3 start, Vector3 end, Color color)
    {
        Debug.DrawLine(start, end, color);
    }
}
