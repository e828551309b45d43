/*
 * Computes a gun's stats and upgrade prices from its WeaponSetting row and four saved per-stat
 * levels. Each stat has a Level method that hands the row's base value, its growth and the gun
 * Type to CaculateGunProperties. The Current, NextLevel and MaxLevel properties call that method
 * with the saved level, the saved level plus one clamped to MaxLevel, and MaxLevel itself. The
 * level setters and LoadLevels use the same key strings, so a level written by a setter sits under
 * the key that LoadLevels reads.
 */
using System;

/// <summary>
/// A gun built from its data row (WeaponSetting) with the player's saved state: purchase,
/// fragments, advance level, and one upgrade level per stat (damage, critical rating, spread,
/// reload duration), each from 1 to MaxLevel. Stats grow by the row's growth per level
/// (CaculateGunProperties); one advance level counts as five levels.
/// </summary>
[Serializable]
public abstract class AbstractGunModel : AbstractGearModel<WeaponSetting>
{
	/// <summary>
	/// Stored in the model and changeable by callers, unlike CriticalRating and ReloadDuration,
	/// which read Setting on every access.
	/// </summary>
	float damage;
	float spread;
	/// <summary>
	/// All four levels start at 1 and keep that value until a setter or LoadLevels replaces them.
	/// </summary>
	int currentDamageLevel = 1;
	int currentCriticalRatingLevel = 1;
	int currentSpreadLevel = 1;
	int currentReloadDurationLevel = 1;

	#region Row values

	/// <summary>
	/// Base damage at level 1 (a copy of the row's, which a caller may change).
	/// </summary>
	public float Damage { get { return damage; } set { damage = value; } }

	public float Spread { get { return spread; } set { spread = value; } }

	public float CriticalRating { get { return Setting.CriticalRating; } }

	public float ReloadDuration { get { return Setting.ReloadDuration; } }

	/// <summary>
	/// A row value of 0 or less is raised to 1, so this count is never below 1.
	/// </summary>
	public int ProjectileBulletCount { get { return Math.Max(1, Setting.ProjectileBulletCount); } }

	public float Range { get { return Setting.Range; } }

	#endregion

	#region Saved upgrade levels

	/// <summary>
	/// The key passed to SetLevel here must stay identical to the one in LoadLevels; renaming one
	/// without the other breaks the pairing.
	/// </summary>
	public int CurrentDamageLevel { get { return currentDamageLevel; } set { SetLevel(ref currentDamageLevel, value, "DamageLevel"); } }

	public int CurrentCriticalRatingLevel { get { return currentCriticalRatingLevel; } set { SetLevel(ref currentCriticalRatingLevel, value, "CriticalRatingLevel"); } }

	public int CurrentSpreadLevel { get { return currentSpreadLevel; } set { SetLevel(ref currentSpreadLevel, value, "SpreadLevel"); } }

	public int CurrentReloadDurationLevel { get { return currentReloadDurationLevel; } set { SetLevel(ref currentReloadDurationLevel, value, "ReloadDurationLevel"); } }

	#endregion

	#region Stats by level

	/// <summary>
	/// Folds the advance level into a plain level. Advance level 1 adds nothing and each step above
	/// it adds five, so level 3 at advance level 2 gives 3 + (2 - 1) * 5 = 8.
	/// </summary>
	int AdvancedLevels(int level, int advancedLevel)
	{
		return level + (advancedLevel - 1) * 5;
	}

	/// <summary>
	/// Damage hands the advance level to CaculateDamage directly, instead of folding it in with
	/// AdvancedLevels as LevelCriticalRating does.
	/// </summary>
	public float LevelDamage(int level)
	{
		return CaculateGunProperties.CaculateDamage(level, Damage, Setting.DamageGrowth, Type, CurrentAdvancedLevel);
	}

	public float LevelCriticalRating(int level)
	{
		return CaculateGunProperties.CaculateCriticalRating(AdvancedLevels(level, CurrentAdvancedLevel), CriticalRating, Setting.CriticalRatingGrowth, Type);
	}

	/// <summary>
	/// Spread and reload duration ignore the advance level; only the per-stat level counts.
	/// </summary>
	public float LevelSpread(int level)
	{
		return CaculateGunProperties.CaculateSpread(level, Spread, Setting.SpreadGrowth, Type);
	}

	public float LevelReloadDuration(int level)
	{
		return CaculateGunProperties.CaculateReloadDuration(level, ReloadDuration, Setting.ReloadDurationGrowth, Type);
	}

	public float CurrentDamage { get { return LevelDamage(CurrentDamageLevel); } }

	/// <summary>
	/// The level is clamped, so at MaxLevel the next value equals the current one. With MaxLevel 10
	/// and level 10, both this and CurrentDamage call LevelDamage(10).
	/// </summary>
	public float NextLevelDamage { get { return LevelDamage(Math.Min(CurrentDamageLevel + 1, MaxLevel)); } }

	public float MaxLevelDamage { get { return LevelDamage(MaxLevel); } }

	/// <summary>
	/// Keeps the current damage level and raises only the advance level by one, clamped to
	/// MaxAdvancedLevel, giving the damage that one advance would produce.
	/// </summary>
	public float NextAdvanceLevelDamage
	{
		get { return CaculateGunProperties.CaculateDamage(CurrentDamageLevel, Damage, Setting.DamageGrowth, Type, Math.Min(CurrentAdvancedLevel + 1, MaxAdvancedLevel)); }
	}

	public float CurrentCriticalRating { get { return LevelCriticalRating(CurrentCriticalRatingLevel); } }

	public float NextLevelCriticalRating { get { return LevelCriticalRating(Math.Min(CurrentCriticalRatingLevel + 1, MaxLevel)); } }

	public float MaxLevelCriticalRating { get { return LevelCriticalRating(MaxLevel); } }

	/// <summary>
	/// Same idea for critical rating: at level 4, advance level 1 and MaxAdvancedLevel 3, the value
	/// is computed at AdvancedLevels(4, 2) = 9.
	/// </summary>
	public float NextAdvanceLevelCriticalRating
	{
		get
		{
			int advanced = Math.Min(CurrentAdvancedLevel + 1, MaxAdvancedLevel);
			return CaculateGunProperties.CaculateCriticalRating(AdvancedLevels(CurrentCriticalRatingLevel, advanced), CriticalRating, Setting.CriticalRatingGrowth, Type);
		}
	}

	public float CurrentSpread { get { return LevelSpread(CurrentSpreadLevel); } }

	public float NextLevelSpread { get { return LevelSpread(Math.Min(CurrentSpreadLevel + 1, MaxLevel)); } }

	public float MaxLevelSpread { get { return LevelSpread(MaxLevel); } }

	public float CurrentReloadDuration { get { return LevelReloadDuration(CurrentReloadDurationLevel); } }

	public float NextLevelReloadDuration { get { return LevelReloadDuration(Math.Min(CurrentReloadDurationLevel + 1, MaxLevel)); } }

	public float MaxLevelReloadDuration { get { return LevelReloadDuration(MaxLevel); } }

	#endregion

	#region Upgrade prices

	/// <summary>
	/// Each price depends only on that stat's current level and its price weight from the row,
	/// never on the advance level or on the other stats.
	/// </summary>
	public int CurrentDamageUpgradePrice
	{
		get { return CaculateGunProperties.CaculateUpgradePrice(CurrentDamageLevel, Setting.DamagePriceWeight); }
	}

	public int CurrentCriticalRatingUpgradePrice
	{
		get { return CaculateGunProperties.CaculateUpgradePrice(CurrentCriticalRatingLevel, Setting.CriticalRatingPriceWeight); }
	}

	public int CurrentSpreadUpgradePrice
	{
		get { return CaculateGunProperties.CaculateUpgradePrice(CurrentSpreadLevel, Setting.SpreadPriceWeight); }
	}

	public int CurrentReloadDurationUpgradePrice
	{
		get { return CaculateGunProperties.CaculateUpgradePrice(CurrentReloadDurationLevel, Setting.ReloadDurationPriceWeight); }
	}

	#endregion

	/// <summary>
	/// Reads the four levels back under the same keys the setters write, passing each field's
	/// present value along with its key.
	/// </summary>
	protected override void LoadLevels()
	{
		currentDamageLevel = LoadPropertie("DamageLevel", currentDamageLevel);
		currentCriticalRatingLevel = LoadPropertie("CriticalRatingLevel", currentCriticalRatingLevel);
		currentSpreadLevel = LoadPropertie("SpreadLevel", currentSpreadLevel);
		currentReloadDurationLevel = LoadPropertie("ReloadDurationLevel", currentReloadDurationLevel);
	}
}
