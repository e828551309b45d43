/// <summary>
/// UI message ids: values 1 to 7 run in order, then GamingPlayerArmorRestore jumps to 51.
/// </summary>
public enum UIMsg
{
    None = 0,
    GamingCurrentWeaponIndex = 1,
    GamingWeaponAmmo,
    GamingPlayerHP,
    GamingPlayerArmor,
    GamingAlly1HP,
    GamingAlly2HP,
    GamingWeaponReload,

    GamingPlayerArmorRestore = 51,
}
