/// <summary>
/// Weapons of a battle ally, built from its AllySetting like an enemy's.
/// </summary>
public class AllyWeaponController : EnemyWeaponController
{
}
