public enum E_MonsterWeaponType {
    /// <summary>
    /// Numbers are implicit from Pistol at 0, so reordering changes stored values.
    /// </summary>
    Pistol,         //pistol
    Rifle,      //rifle
    MachineGun, //machineGun
    SniperRifle,        //sniperRifle
    Knife,
    Grenade,
}
