using UnityEngine;

/// <summary>
/// A place a zombie walks to; at a barricade it is one of its attack spots, held by one zombie.
/// </summary>
public class FortificationPoint
{
	public Vector3 Position;
	public bool IsOccupied;
	public FortificationController Fortification;

	public FortificationPoint()
	{
	}

	public FortificationPoint(Vector3 position)
	{
		Position = position;
	}
}
