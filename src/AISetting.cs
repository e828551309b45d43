/// <summary>
/// Read-only contract for an AI unit's settings: identity and prefab, health and valuation, hiding,
/// aiming, attack timing and order, weapon, three movement speeds and flags. The only method,
/// CurrentDamage, maps an index and a base damage to a float.
/// </summary>
public interface AISetting
{
    string Key { get; }
    int Type { get; }
    string PrefabPath { get; }
    float CurrentHP { get; }
    int CurrentValuation { get; }
    int Level { get; }
    bool Marked { get; }
    float HideChance { get; }
    float HideDuration { get; }
    float BulletSpread { get; }
    float AttackPreparation { get; }
    string AttackCounts { get; }
    string AttackOrder { get; }
    float CurrentAttackFrequency { get; }
    float Aggressivity { get; }
    string WeaponID { get; }
    string WeaponScale { get; }
    float PatrolSpeed { get; }
    float MoveSpeed { get; }
    float RushSpeed { get; }

    float CurrentDamage(int index, float baseDamage);

    bool Accelerated { get; }
    bool Explosion { get; }
}
