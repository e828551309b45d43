using UnityEngine;

/// <summary>
/// Weapons of a tank or helicopter: each slot is mounted on its own turret transform ("Primary…"
/// or "Secondary…"), and the primary turret turns with the pedestal.
/// </summary>
public class EnemyWarGearWeaponController : EnemyWeaponController
{
	public Transform[] WeaponTransforms;
	public Transform Pedestal;

	protected override Transform WeaponSpawnPoint(int index)
	{
		return WeaponTransforms[index];
	}

	public Transform CurrentWeaponTransform()
	{
		return WeaponTransforms[CurrentWeaponIndex];
	}

	public Transform PedestalTransform()
	{
		return Pedestal;
	}
}
