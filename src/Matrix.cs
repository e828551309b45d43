using UnityEngine;

/// <summary>
/// Matrix helpers.
/// </summary>
public static class Matrix
{
	/// <summary>
	/// The translation and rotation of a transform matrix (scale is ignored).
	/// </summary>
	public static void Decompose(Matrix4x4 m, out Vector3 position, out Quaternion rotation)
	{
		position = m.GetColumn(3);
		rotation = Quaternion.LookRotation(m.GetColumn(2), m.GetColumn(1));
	}
}
