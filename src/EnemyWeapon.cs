using UnityEngine;

/// <summary>
/// A weapon held by an AI unit: its firearm is loaded with the AI's gun (scaled as an enemy
/// weapon) and can fire at once.
/// </summary>
public class EnemyWeapon : CommonWeapon
{
	public override void Init(Transform weaponSpawnTransform, GunModel setting, Animator animator)
	{
		Animator = animator;
		setting.IsEnemyWeapon = true;
		Weapon.InitWeapon(setting, weaponSpawnTransform);
		Weapon.Loaded();
	}
}
