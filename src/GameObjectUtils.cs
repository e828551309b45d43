using UnityEngine;

/// <summary>
/// GameObject helpers, also as extension methods.
/// </summary>
public static class GameObjectUtils
{
	/// <summary>
	/// A copy of the prefab, named like it (without Unity's "(Clone)").
	/// </summary>
	public static GameObject Instantiate(this GameObject prefab)
	{
		var go = (GameObject)Object.Instantiate(prefab);
		go.name = prefab.name;
		return go;
	}

	/// <summary>
	/// The first descendant with that name, depth first, or null.
	/// </summary>
	public static Transform FindChildByName(Transform parent, string name)
	{
		if (parent == null)
		{
			return null;
		}
		for (int i = 0; i < parent.childCount; i++)
		{
			var child = parent.GetChild(i);
			if (child.name == name)
			{
				return child;
			}
			var found = FindChildByName(child, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// The first component of the object that implements T, or null.
	/// </summary>
	public static T GetComponentWithInterface<T>(this GameObject go) where T : class
	{
		foreach (var component in go.GetComponents<Component>())
		{
			var found = component as T;
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// The first T on the object or one of its parents, or null.
	/// </summary>
	public static T GetFirstComponentUpward<T>(this GameObject go) where T : Component
	{
		for (var t = go.transform; t != null; t = t.parent)
		{
			var found = t.GetComponent<T>();
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
