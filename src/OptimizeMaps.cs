/*
 * Groups the grandchildren of this object by level, taken from the numeric names of its children.
 * Optimize then turns on only the levels within one of the current level.
 */
using UnityEngine;
using System.Collections.Generic;

public class OptimizeMaps : MonoBehaviour {
	private Dictionary<int, List<GameObject>> allLevels;

	public void Initialize()
	{
		if (allLevels != null)
			return;

		allLevels = new Dictionary<int, List<GameObject>>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			var child = transform.GetChild(i);
			int level;
			// Children with non-numeric names are skipped, and a repeated number makes Add throw.
			if (int.TryParse(child.name, out level))
			{
				var objs = new List<GameObject>();
				for (int j = 0; j < child.childCount; ++j)
				{
					var obj = child.GetChild(j);
					objs.Add(obj.gameObject);
				}

				allLevels.Add(level, objs);
			}
		}
	}

	public void Optimize(int current)
	{
		// Initialize must run first, or allLevels is null.
		foreach (var kvp in allLevels)
		{
			kvp.Value.ForEach(delegate(GameObject level) {
				// For example, current 5 leaves levels 4, 5 and 6 active and turns off all the
				// others.
				level.SetActive(kvp.Key <= current + 1 && kvp.Key >= current - 1);//Only show 3 currents levels
			});
		}
	}
}
