/// <summary>
/// Weapon kinds by item type: pistols are the secondary weapons.
/// </summary>
public static class WeaponType
{
	public const ItemTypes Pistol = ItemTypes.SecondaryWeapon;
}
