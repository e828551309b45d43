/*
 * Adapts generated zombie data to the AISetting interface, scaling stats by Level so that level 1
 * gives the base values. HP, valuation and damage each gain their growth rate per level above 1,
 * while attack frequency loses it. Hide chance and hide duration are always zero.
 */
using GameDataEditor;
using System;

public class ZombieSetting : GDEZombieData, AISetting
{
    public enum ZombieType
    {
        Warrior,
        Ranger,
        /// <summary>
        /// Survivor is numbered 9, so Type values 2 to 8 match no named member.
        /// </summary>
        Survivor = 9
    }

    public int Level { get; set; }

    public bool Marked { get; set; }

    string AISetting.Key => Key;

    int AISetting.Type => Type;

    string AISetting.PrefabPath => string.Format("AIZombie/{0}", PrefabName);

    /// <summary>
    /// HP 100, HPGrowth 0.1 and Level 3 give 100 × 1.2 = 120. Level 0 would lower HP below its base
    /// value.
    /// </summary>
    float AISetting.CurrentHP => HP * (1f + HPGrowth * (float)(Level - 1));

    /// <summary>
    /// The int cast truncates: Valuation 50, growth 0.15 and Level 2 give 57.5, which becomes 57.
    /// </summary>
    int AISetting.CurrentValuation => (int)((float)Valuation * (1f + ValuationGrowth * (float)(Level - 1)));

    int AISetting.Level => Level;

    bool AISetting.Marked => Marked;

    float AISetting.HideChance => 0f;

    float AISetting.HideDuration => 0f;

    float AISetting.BulletSpread => BulletSpread;

    float AISetting.AttackPreparation => AttackPreparation;

    string AISetting.AttackCounts => AttackCounts;

    string AISetting.AttackOrder => AttackOrder;

    /// <summary>
    /// Falls with level: frequency 2, growth 0.1 and Level 4 give 2 × 0.7 = 1.4. It reaches zero or
    /// below once growth × (Level − 1) is 1 or more.
    /// </summary>
    float AISetting.CurrentAttackFrequency => AttackFrequency * (1f - AttackFrequencyGrowth * (float)(Level - 1));

    float AISetting.Aggressivity => Aggressivity;

    string AISetting.WeaponID => WeaponID;

    string AISetting.WeaponScale => WeaponScale;

    float AISetting.PatrolSpeed => PatrolSpeed;

    float AISetting.MoveSpeed => MoveSpeed;

    float AISetting.RushSpeed => RushSpeed;

    bool AISetting.Accelerated => Accelerated;

    bool AISetting.Explosion => Explosion;

    public float CurrentDamage(int index, float baseDamage)
    {
        // The weapon-level bonus is applied first, and level growth multiplies the result.
        return CurrentWeaponDamage(index, baseDamage) * (1f + DamageGrowth * (float)(Level - 1));
    }

    private float CurrentWeaponDamage(int index, float baseDamage)
    {
        // WeaponLevel is a comma-separated list indexed by weapon, and each level above 1 adds 5%.
        // For "1,3" at index 1 the result is base × 1.10. int.Parse throws on a non-numeric entry,
        // and an index past the list's end throws.
        return baseDamage * (1f + (float)(int.Parse(WeaponLevel.Split(',')[index]) - 1) * 0.05f);
    }
}
