using UnityEngine;

/// <summary>
/// Closest points on lines.
/// </summary>
public static class ClosestPoint
{
	/// <summary>
	/// The point of segment a-b nearest to p.
	/// </summary>
	public static Vector3 PointSegment(Vector3 p, Vector3 a, Vector3 b)
	{
		var ab = b - a;
		float len = Vector3.Dot(ab, ab);
		if (len <= Mathf.Epsilon)
		{
			return a;
		}
		return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len);
	}

	/// <summary>
	/// The point of the ray from o along d nearest to p (never behind o).
	/// </summary>
	public static Vector3 PointRay(Vector3 p, Vector3 o, Vector3 d)
	{
		float len = Vector3.Dot(d, d);
		if (len <= Mathf.Epsilon)
		{
			return o;
		}
		return o + d * Mathf.Max(0f, Vector3.Dot(p - o, d) / len);
	}
}
