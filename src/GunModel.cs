/*
 * Extends the shared gun model with values read from its WeaponSetting, plus DPS figures. Each DPS
 * property passes CalculateDPS the same damage type, ammo, bullet count and fire frequency. Only
 * damage, critical rating and reload change, taken at the current, next advanced, next upgrade,
 * maximum or base level. The conversion from WeaponSetting copies the stored flags and base stats
 * that these level calculations start from.
 */
using System;
using UnityEngine;

[Serializable]
public class GunModel : AbstractGunModel
{
    /// <summary>
    /// AOE and the scope names are not read from the setting; callers assign them.
    /// </summary>
    private float _aoe                      = 0;
    private string _scope1;
    private string _scope2;
    private bool _trialAble                 = false;
    private bool _isEnemyWeapon             = false;
    
    

    public GunModel ()
    {
    }
    
    public float EffectiveRange
    {
        get { return Setting.EffectiveRange; }
    }
    
    public float Impuls
    {
        get { return Setting.Impuls; }
    }
    
    public int Ammo
    {
        get { return Setting.Ammo; }
    }
    
    public float FrequencyPerMin
    {
        get { return Setting.FrequencyPerMin; }
    }
    
    public E_DamageType DamageType
    {
        // Casts the setting's stored value to E_DamageType, and Scatter triggers the
        // divide-by-three in CalculateDPS.
        get { return (E_DamageType) Setting.DamageType; }
    }

    public float AOE
    {
        get { return _aoe; }
        set { _aoe = value; }
    }
    
    public string Scope1
    {
        get { return _scope1; }
        set { _scope1 = value; }
    }
    
    public string Scope2
    {
        get { return _scope2; }
        set { _scope2 = value; }
    }
    
    public bool TrialAble
    {
        get { return _trialAble; }
    }
    
    public string TrialAbleColumn
    {
        // Write-only parse of a text column. Text other than true or false, in any case, leaves
        // TrialAble false, because TryParse outputs false on failure.
        set { bool.TryParse(value, out _trialAble); }
    }
    
    public bool IsEnemyWeapon
    {
        get { return _isEnemyWeapon; }
        set { _isEnemyWeapon = value; }
    }

    public float DPS
    {
        get
        {
            return CaculateGunProperties.CalculateDPS(DamageType, 
                                                      CurrentDamage, 
                                                      Ammo, 
                                                      ProjectileBulletCount, 
                                                      CurrentCriticalRating, 
                                                      CurrentReloadDuration, 
                                                      FrequencyPerMin);
        }
    }

    public float NextAdvanceLevelDPS
    {
        get
        {
            // Reload stays at the current level; only damage and critical rating take their
            // next-advanced values.
            return CaculateGunProperties.CalculateDPS(DamageType,
                                                      NextAdvanceLevelDamage, 
                                                      Ammo, 
                                                      ProjectileBulletCount, 
                                                      NextAdvanceLevelCriticalRating, 
                                                      CurrentReloadDuration, 
                                                      FrequencyPerMin);
        }
    }

    public float NextLevelDPS
    {
        get
        {
            return CaculateGunProperties.CalculateDPS(DamageType, 
                                                      NextLevelDamage, 
                                                      Ammo, 
                                                      ProjectileBulletCount, 
                                                      NextLevelCriticalRating, 
                                                      NextLevelReloadDuration, 
                                                      FrequencyPerMin);
        }
    }

    public float MaxLevelDPS
    {
        get
        {
            return CaculateGunProperties.CalculateDPS(DamageType, 
                                                      MaxLevelDamage, 
                                                      Ammo, 
                                                      ProjectileBulletCount, 
                                                      MaxLevelCriticalRating, 
                                                      MaxLevelReloadDuration, 
                                                      FrequencyPerMin);
        }
    }

    public float DPSLv0
    {
        get
        {
            // Uses Damage, CriticalRating and ReloadDuration directly rather than any per-level
            // value; Damage is copied from the setting by the conversion.
            return CaculateGunProperties.CalculateDPS(DamageType, 
                                                      Damage, 
                                                      Ammo, 
                                                      ProjectileBulletCount, 
                                                      CriticalRating, 
                                                      ReloadDuration, 
                                                      FrequencyPerMin);
        }
    }
    
    public float BulletSpeed
    {
        get { return Setting.BulletSpeed; }
    }

    public float FireRate
    {
        // Seconds between shots, so 600 per minute gives 0.1.
        get { return 60 / FrequencyPerMin; }
    }

    public override void Init ()
    {
        base.Init ();
                
    }

    public static implicit operator GunModel (WeaponSetting setting)
    {
        return new GunModel {
            Setting = setting,
            Type = (ItemTypes)setting.Type,
            Scale = setting.Scale,
            isPurchased = setting.IsPurchased,
            isEquiped = setting.IsEquiped,
            Damage = setting.Damage,
            Spread = setting.Spread
        };
    }
}
