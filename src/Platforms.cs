using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows its GameObject only on builds whose platform flags overlap an entry in platforms; reverse
/// inverts the match.
/// </summary>
public class Platforms : MonoBehaviour
{
    public bool reverse = false;
    public bool autoDestory = false;
    public List<Platform> platforms;

    /// <summary>
    /// Fixed per build; every check below tests bit overlap against it.
    /// </summary>
    static Platform Current { get { return Platform.Android | Platform.Google; } }

    /// <summary>
    /// Determines whether is current platform.
    /// </summary>
    /// <returns><c>true</c> if is current platform; otherwise, <c>false</c>.</returns>
    /// <param name="platform">Platform.</param>
    public static bool Is(params Platform[] platforms)
    {
        // True if any argument shares a flag with Current; no arguments gives false.
        bool rs = false;
        foreach (Platform p in platforms)
        {
            rs |= _Is(p);
        }

        return rs;
    }

    /// <summary>
    /// Determines whether is current platform.
    /// </summary>
    /// <returns><c>true</c> if is current platform; otherwise, <c>false</c>.</returns>
    /// <param name="platform">Platform.</param>
    static bool _Is(Platform platform)
    {
        return (Current & platform) != 0;
    }

    void Awake()
    {
        // An empty list never matches, so the object is hidden unless reverse is set.
        bool active = reverse ? !platforms.Exists(_Is) : platforms.Exists(_Is);

        if (!active)
        {
            DEBUG.LogWarningWithTag("Platforms", string.Format(
                "{0} is not valid on this platform, {1}!", name, autoDestory ? "auto destory" : "set inactive"
            ));
        }

        // Deactivate first: Destroy only takes effect at frame end, so this hides it at once.
        gameObject.SetActive(active);

        if (autoDestory && !active)
        {
            Destroy(gameObject);
        }
    }
}
