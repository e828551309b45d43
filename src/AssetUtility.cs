using System.IO;
using UnityEngine;

public class AssetUtility
{
    /// <summary>
    /// Load asset in Resources folder.
    /// </summary>
    /// <returns>The asset.</returns>
    /// <param name="assetPath">Asset path.</param>
    public static T Load<T>(string assetPath) where T : ScriptableObject
    {
        // Only the file name counts, so the asset must sit at a Resources root. Returns a copy.
        return ScriptableObject.Instantiate<T>(
            Resources.Load<T>(Path.GetFileNameWithoutExtension(assetPath))
        );
    }
}
