/*
 * Weapon item that adds ammo on use, then switches back and clears the cooldown as soon as its
 * weapon has fired.
 */
using UnityEngine;

public class ItemButtonRPG : ItemButtonWeapon
{
	protected override void Update()
	{
		base.Update();

		if (IsRun && IsSpecifiedWeapon && PlayerController.WeaponsCtrl.ActiveWeapon.Fired)
		{
			OnStop();
		}
	}

	protected override void done()
	{
		base.done();

		((PlayerWeaponFirearm)PlayerController.WeaponsCtrl.Weapons[weaponIndex]).AddAmmo();
	}

	protected override void OnStop()
	{
        base.OnStop();
        
		StopCooldown();
	}
}
