using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Resources loads, with asynchronous loads tracked by path until they finish.
/// </summary>
public static class ResourceManager
{
	static readonly Dictionary<string, ResourceRequest> Pending = new Dictionary<string, ResourceRequest>();

	public static T Load<T>(string path) where T : Object
	{
		return Resources.Load<T>(path);
	}

	/// <summary>
	/// The asset once its load is done. While it loads, returns null with the request to wait on;
	/// a null request with a null asset means the path has nothing.
	/// </summary>
	public static T LoadAsync<T>(string path, out ResourceRequest request) where T : Object
	{
		if (!Pending.TryGetValue(path, out request))
		{
			request = Resources.LoadAsync<T>(path);
			Pending[path] = request;
		}
		if (!request.isDone)
		{
			return null;
		}
		Pending.Remove(path);
		var asset = request.asset as T;
		request = null;
		return asset;
	}
}
