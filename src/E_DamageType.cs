/// <summary>
/// Damage类别
/// </summary>
public enum E_DamageType {
    /// <summary>
    /// Unknown is the default 0. OnHitZoneRangeDamage takes this type.
    /// </summary>
    Unknown = 0,
    Projectile,
    Explosion,
    Scatter,
    Melee,
    None,
    Fire,
}
