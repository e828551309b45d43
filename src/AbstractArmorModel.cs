using System;
using System.Globalization;

/// <summary>
/// An armor built from its data row (ArmorSetting) with the player's saved state: purchase,
/// fragments, advance level, and upgrade levels of armor HP, skill and player HP. Skill is
/// "name,value" (e.g. "Decelerate,3": seconds of slow time).
/// </summary>
[Serializable]
public abstract class AbstractArmorModel : AbstractGearModel<ArmorSetting>
{
	int currentArmorHPLevel = 1;
	int currentSkillLevel = 1;
	int currentPlayerHPLevel = 1;

	public override ItemTypes Type
	{
		get { return ItemTypes.Armor; }
	}

	#region Row values

	public int ArmorHP { get { return Setting.ArmorHP; } }

	public float ArmorHPGrowth { get { return Setting.ArmorHPGrowth; } }

	/// <summary>
	/// The skill's base value, the number after the comma of Skill (0 if none).
	/// </summary>
	public float Skill
	{
		get
		{
			var parts = (Setting.Skill ?? string.Empty).Split(',');
			float value;
			return parts.Length > 1 && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
		}
	}

	#endregion

	#region Saved upgrade levels

	public int CurrentArmorHPLevel { get { return currentArmorHPLevel; } set { SetLevel(ref currentArmorHPLevel, value, "ArmorHPLevel"); } }

	public int CurrentSkillLevel { get { return currentSkillLevel; } set { SetLevel(ref currentSkillLevel, value, "SkillLevel"); } }

	public int CurrentPlayerHPLevel { get { return currentPlayerHPLevel; } set { SetLevel(ref currentPlayerHPLevel, value, "PlayerHPLevel"); } }

	#endregion

	#region Stats

	int LevelArmorHP(int level)
	{
		return CaculateGunProperties.CaculateArmorHp(level, ArmorHP, ArmorHPGrowth, ItemTypes.Armor, CurrentAdvancedLevel);
	}

	float LevelSkill(int level)
	{
		return CaculateGunProperties.CaculateArmorSkill(level, Skill, Setting.SkillGrowth, ItemTypes.Armor);
	}

	public int CurrentArmorHP { get { return LevelArmorHP(CurrentArmorHPLevel); } }

	public int NextLevelArmorHP { get { return LevelArmorHP(Math.Min(CurrentArmorHPLevel + 1, MaxLevel)); } }

	/// <summary>
	/// Seconds of slow time the armor's skill gives.
	/// </summary>
	public float CurrentSKill { get { return LevelSkill(CurrentSkillLevel); } }

	public float NextLevelSkill { get { return LevelSkill(Math.Min(CurrentSkillLevel + 1, MaxLevel)); } }

	/// <summary>
	/// HP the armor adds to the player's own.
	/// </summary>
	public int CurrentPlayerHP
	{
		get { return CaculateGunProperties.CaculatePlayerHp(CurrentPlayerHPLevel, Setting.PlayerHP, Setting.PlayerHPGrowth, ItemTypes.Armor); }
	}

	public int CurrentArmorHPUpgradePrice
	{
		get { return CaculateGunProperties.CaculateUpgradePrice(CurrentArmorHPLevel, Setting.ArmorHPPriceWeight); }
	}

	public int CurrentSkillUpgradePrice
	{
		get { return CaculateGunProperties.CaculateUpgradePrice(CurrentSkillLevel, Setting.SkillPriceWeight); }
	}

	public int CurrentPlayerHPUpgradePrice
	{
		get { return CaculateGunProperties.CaculateUpgradePrice(CurrentPlayerHPLevel, Setting.PlayerHPPriceWeight); }
	}

	#endregion

	protected override void LoadLevels()
	{
		currentArmorHPLevel = LoadPropertie("ArmorHPLevel", currentArmorHPLevel);
		currentSkillLevel = LoadPropertie("SkillLevel", currentSkillLevel);
		currentPlayerHPLevel = LoadPropertie("PlayerHPLevel", currentPlayerHPLevel);
	}
}
