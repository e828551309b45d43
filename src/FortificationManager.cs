using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The barricades of a zombie level by row ("1", "2", ...), and the free spots zombies take on
/// them.
/// </summary>
public class FortificationManager : MonoBehaviour
{
	public static FortificationManager Instance { get; private set; }

	public Dictionary<string, List<FortificationController>> Fortifications { get; private set; }

	void Awake()
	{
		Instance = this;
		Fortifications = new Dictionary<string, List<FortificationController>>();
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public void Register(FortificationController fortification)
	{
		List<FortificationController> row;
		if (!Fortifications.TryGetValue(fortification.Row, out row))
		{
			Fortifications[fortification.Row] = row = new List<FortificationController>();
		}
		row.Add(fortification);
	}

	public bool IsAnyFortificationDestroyed(string row)
	{
		return Fortifications[row].Exists(f => f.IsDestroyed);
	}

	/// <summary>
	/// The free spot of the row nearest to from, or null when all are taken.
	/// </summary>
	public FortificationPoint GetTargetPoint(string row, Vector3 from)
	{
		FortificationPoint best = null;
		foreach (FortificationPoint point in FreePoints(row))
		{
			if (best == null || Vector3.Distance(point.Position, from) < Vector3.Distance(best.Position, from))
			{
				best = point;
			}
		}
		return best;
	}

	/// <summary>
	/// Any spot of the row, taken or not, or null when the row has none.
	/// </summary>
	public FortificationPoint GetRandomPoint(string row)
	{
		List<FortificationPoint> points = new List<FortificationPoint>();
		Fortifications[row].ForEach(f => points.AddRange(f.Points));
		return points.Count > 0 ? points[Random.Range(0, points.Count)] : null;
	}

	IEnumerable<FortificationPoint> FreePoints(string row)
	{
		foreach (FortificationController fortification in Fortifications[row])
		{
			foreach (FortificationPoint point in fortification.Points)
			{
				if (!point.IsOccupied && !fortification.IsDestroyed)
				{
					yield return point;
				}
			}
		}
	}
}
