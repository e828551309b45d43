/// <summary>
/// Projectile kinds: None is 0, Bullet 1 through RPG4 6, and Melee 7.
/// </summary>
public enum E_ProjectileType {
    None = 0,
    Bullet,
    BulletTrail,
    RPG1,
    RPG2,
    RPG3,
    RPG4,
    
    Melee,
}
