using GameDataEditor;

/// <summary>
/// Adapts enemy soldier data to AISetting and scales its stats by Level, as ZombieSetting does;
/// level 1 gives the base values. Soldiers never rush or explode.
/// </summary>
public class EnemySetting : GDEEnemyData, AISetting
{
    public int Level { get; set; }

    public bool Marked { get; set; }

    public EnemySetting()
    {
        Level = 1;
    }

    // The other AISetting members are the public members of this class and its row.
    string AISetting.PrefabPath => string.Format("AIEnemy/{0}", PrefabName);

    float AISetting.CurrentHP => HP * (1f + HPGrowth * (float)(Level - 1));

    int AISetting.CurrentValuation => (int)((float)Valuation * (1f + ValuationGrowth * (float)(Level - 1)));

    float AISetting.CurrentAttackFrequency => AttackFrequency * (1f - AttackFrequencyGrowth * (float)(Level - 1));

    bool AISetting.Accelerated => false;

    bool AISetting.Explosion => false;

    public float CurrentDamage(int index, float baseDamage)
    {
        return CurrentWeaponDamage(index, baseDamage) * (1f + DamageGrowth * (float)(Level - 1));
    }

    /// <summary>
    /// WeaponLevel is a comma list, one level per weapon; each level above 1 adds 5%.
    /// </summary>
    private float CurrentWeaponDamage(int index, float baseDamage)
    {
        return baseDamage * (1f + (float)(int.Parse(WeaponLevel.Split(',')[index]) - 1) * 0.05f);
    }
}
