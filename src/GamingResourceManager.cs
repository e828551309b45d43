using UnityEngine;
using System.Collections.Generic;
using System;
 
 
// A Unity implementation of the popular "resource manager" design pattern. 
// This improves performance by reducing the number of times resources are loaded/unloaded
public class GamingResourceManager : MonoBehaviour {
	/// <summary>
	/// Keyed by path alone and shared by Load and LoadAll, so a path asked for with another type or
	/// through the other method returns the first cached object cast, or null on a mismatch.
	/// </summary>
	private Dictionary<string, object> resources = new Dictionary<string, object>(); 
    public static GamingResourceManager Instance
    {
        get
        {
            return Singleton<GamingResourceManager>.Instance;
        }
    }
    
	/// <summary>
	/// Static "destroy" function; allowing it to be used similarly to Resources.UnloadAsset()
	/// </summary>
	public static void Destroy()
	{
    }

	/// <summary>
	/// Loads a resource using the Resources.Load() method. The first time you load the resource, it gets added
	/// to the resource manager. Future requests for the resource will get the reference to the resource 
	/// from the resource manager. This avoids loading the File duplicatively and speeds up load times.
	/// </summary>
	/// <typeparam name="T">The type of resource.</typeparam>
	/// <param name="resourcePath">Resource path.</param>
	public static T Load<T> (string resourcePath) where T : UnityEngine.Object
	{
		// Null when no singleton exists, and nothing is cached.
		if (Instance == null)
		{
			return null;
		}

		object resource = null;
		if (!Instance.resources.TryGetValue(resourcePath, out resource))
		{
			resource = Resources.Load<T>(resourcePath);	
			// A failed load is cached as null, so the path is not retried until this manager is
			// destroyed.
			Instance.resources.Add(resourcePath, resource);
		}

		return resource as T;
	}

	/// <summary>
	/// Loads all.
	/// </summary>
	/// <returns>The all.</returns>
	/// <param name="resourcePath">Resource path.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static T[] LoadAll<T> (string resourcePath) where T : UnityEngine.Object
	{
		if (Instance == null)
		{
			return null;
		}
		
		object resource = null;
		if (!Instance.resources.TryGetValue(resourcePath, out resource))
		{
			T[] objects = Resources.LoadAll<T>(resourcePath);	
			// An empty result is stored as null, so LoadAll returns null rather than an empty
			// array.
			if (objects != null && objects.Length > 0)
				resource = objects;
			
			Instance.resources.Add(resourcePath, resource);
		}
		
		return (resource as T[]);
	}

	/// <summary>
	/// OnDestroy this instance.
	/// </summary>
	void OnDestroy ()
	{
		// Clear the references first so UnloadUnusedAssets can free the cached assets.
		resources.Clear();
		Resources.UnloadUnusedAssets();
	}
}
