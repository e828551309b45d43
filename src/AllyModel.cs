/*
 * Wraps an ally's static setting with the player's saved progress: damage, HP and skill upgrade
 * levels, advanced level, fragments, purchase and equip state. Init loads these values from
 * storage once. The level setters write changes back only after Init has run. GetParam turns a
 * level into a stat through CaculateGunProperties, and the public stat methods only choose which
 * level to pass in. Upgrade prices come from the same levels combined with the setting's price
 * weights.
 */
using UnityEngine;
using System;

[Serializable]
public class AllyModel : BaseItemModel
{
	private AllySetting allySetting;

	/// <summary>
	/// Saved under the IsEquiped key and 0 until it is loaded or set.
	/// </summary>
	private int idxEquiped = 0;
	/// <summary>
	/// Upgrade levels start at 1, and loadProperties keeps these starting values whenever no stored
	/// value exists.
	/// </summary>
	private int currentDamageLevel = 1;
	public int sortIndex{ get; set; }

	private int currentHPLevel = 1;
	private int currentSkillLevel = 1;

	public AllyModel()
	{
	}

	#region Common Properties

	public override ItemTypes Type
	{
		get { return ItemTypes.Ally; }
	}

	public AllySetting Setting
	{
		get { return allySetting; }
		set { allySetting = value; }
	}

	public string Description
	{
		// The localization key is built from the setting's Key, so ID a1 gives ally-desc-a1.
		get{ return Localization.Get(string.Format ("ally-desc-{0}",ID)); }
	}

	public string SkillName
	{
		// Gives the skill's Key, not a localized name, and gives an empty string when the setting
		// has no skill.
		get{ return Setting.Skill != null ? Setting.Skill.Key :string.Empty; }
	}

	public string SkillDescription
	{
		get{ return Setting.Skill != null ? Setting.SkillDescription :string.Empty; }
	}

	#endregion

	#region Upgrade Level Region

	public int CurrentDamageLevel
	{
		get { return currentDamageLevel;  }
		set
		{
			// A new value is accepted only if it differs and is no higher than MaxLevel; there is
			// no lower bound. Before Init, SavePropertie drops the write, so the level changes in
			// memory but is not stored.
			if (currentDamageLevel != value && value <= MaxLevel)
			{
				currentDamageLevel = value;

				SavePropertie("AllyDamageLevel", currentDamageLevel);

				Audios.PlayRewardSound();
			}
		}
	}

	public int CurrentHPLevel
	{
		get { return currentHPLevel; }
		set
		{
			// Follows the same rule as CurrentDamageLevel, stored under the AllyHPLevel key.
			if (currentHPLevel != value && value <= MaxLevel)
			{
				currentHPLevel = value;
				
				SavePropertie("AllyHPLevel", currentHPLevel);
				
				Audios.PlayRewardSound();
			}
		}
	}

	public int CurrentSkillLevel
	{
		get { return currentSkillLevel; }
		set
		{
			// Follows the same rule as CurrentDamageLevel, stored under the AllySkillLevel key.
			if (currentSkillLevel != value && value <= MaxLevel)
			{
				currentSkillLevel = value;
				
				SavePropertie("AllySkillLevel", currentSkillLevel);
				
				Audios.PlayRewardSound();
			}
		}
	}

	#endregion

	#region Upgrade Growth Coefficient

	public float UpgradeDamageCoefficient
	{
		get { return Setting.Upgrade.Damage; }
	}

	public float UpgradeHPCoefficient
	{
		get { return Setting.Upgrade.HP; }
	}

	public float UpgradeSkillCoefficient
	{
		get { return Setting.Upgrade.Skill; }
	}

	public float DamagePriceWeight
	{
		get { return Setting.Upgrade.DamagePriceWeight; }
	}
	
	public float HPPriceWeight
	{
		get { return Setting.Upgrade.HPPriceWeight; }
	}
	
	public float SkillPriceWeight
	{
		get { return Setting.Upgrade.SkillPriceWeight; }
	}
	#endregion

	#region Ally Properties Calculate

	public enum Attributes
	{
		HP,
		Damage,
		Skill,
		DPS
	}

	public int IdxEquiped
	{
		get{ return idxEquiped; }
		set{ 
			// Writes to storage only when the index actually changes.
			if (idxEquiped != value) {
				idxEquiped = value;
				SavePropertie ("IsEquiped", idxEquiped);
			}
		}

	}

	/// <summary>
	/// Maps one attribute and upgrade level to a stat at the current advanced level. The DPS case
	/// reuses the Damage case at the same level.
	/// </summary>
	private float GetParam(Attributes attr, int level)
	{
		float value = 0f;

		switch (attr)
		{
			case Attributes.HP:
				// The setting's HP is truncated to int before scaling. CaculateArmorHp then adds
				// 10% for each advanced level above 1.
				value = CaculateGunProperties.CaculateArmorHp(level, (int)allySetting.HP, UpgradeHPCoefficient, ItemTypes.Ally, CurrentAdvancedLevel);
				break;

			case Attributes.Damage:
			{
				var WeaponDamage = allySetting.CurrentWeaponDamage();
				// Ally damage scales multiplicatively. Base 10, coefficient 0.1, level 3 and
				// advanced level 2 give 10 * (1 + 0.1 * (2 + 5)) = 17.
				value = CaculateGunProperties.CaculateDamage(level, WeaponDamage, UpgradeDamageCoefficient, ItemTypes.Ally, CurrentAdvancedLevel);
				break;
			}
				
			case Attributes.Skill:
				// If WeaponID has more than one comma-separated entry, the skill stat is the
				// weapon damage at index 1. Otherwise the setting's own skill value goes through
				// the same damage formula.
				if(allySetting.WeaponID.Split(',').Length>1)
				{
					var NewWheaponDamage = allySetting.CurrentWeaponDamage(1);
					value = CaculateGunProperties.CaculateDamage(level, NewWheaponDamage, UpgradeSkillCoefficient, ItemTypes.Ally, CurrentAdvancedLevel);
				}else
				{
					float skValue = allySetting.GetSkillValue();
					value = CaculateGunProperties.CaculateDamage(level, skValue, UpgradeSkillCoefficient, ItemTypes.Ally, CurrentAdvancedLevel);
				}
				
				break;
			case Attributes.DPS:
				// Only the first entry of AttackCounts is used, and int.Parse throws if that entry
				// is not an integer.
				string[] counts = allySetting.AttackCounts.Split(',');
				// This local is not the setting's HideDuration. It is shot count minus one times
				// AttackFrequency, so 3 shots at 0.5 give 1.
				float hideDuration = allySetting.AttackFrequency * (int.Parse(counts[0]) - 1);
				float attackDuration = allySetting.AttackPreparation + allySetting.HideDuration;
				// Damage per cycle divided by cycle length, times hit rate. With 3 shots, damage
				// 10, frequency 0.5, preparation 1, HideDuration 2 and hit rate 0.8, the result is
				// 30 / (1 + 3 + 1) * 0.8 = 4.8.
				value = GetParam(Attributes.Damage, level) * int.Parse(counts[0]) / (hideDuration + attackDuration + allySetting.AttackPreparation)
					* allySetting.HitRate;
				break;
		}

		return value;
	}

	/// <summary>
	/// Same as GetParam but one advanced level higher, for previewing an advance.
	/// </summary>
	private float GetNextAdvanceLevelParam(Attributes attr, int level)
	{
		float value = 0f;
		
		// Each case mirrors GetParam but uses CurrentAdvancedLevel + 1. One more advanced level
		// adds the equivalent of 5 upgrade levels to damage and 10% to HP.
		switch (attr)
		{
		case Attributes.HP:
			value = CaculateGunProperties.CaculateArmorHp(level, (int)allySetting.HP, UpgradeHPCoefficient, ItemTypes.Ally, CurrentAdvancedLevel + 1);
			break;
			
		case Attributes.Damage:
		{
			float WeaponDamage = allySetting.CurrentWeaponDamage();
			value = CaculateGunProperties.CaculateDamage(level, WeaponDamage, UpgradeDamageCoefficient, ItemTypes.Ally, CurrentAdvancedLevel + 1);
			break;
		}
			
		case Attributes.Skill:
			if(allySetting.WeaponID.Split(',').Length>1)
			{
				var NewWheaponDamage = allySetting.CurrentWeaponDamage(1);
				value = CaculateGunProperties.CaculateDamage(level, NewWheaponDamage, UpgradeSkillCoefficient, ItemTypes.Ally, CurrentAdvancedLevel + 1);
			}else
			{
				float skValue = allySetting.GetSkillValue();
				value = CaculateGunProperties.CaculateDamage(level, skValue, UpgradeSkillCoefficient, ItemTypes.Ally, CurrentAdvancedLevel + 1);
			}
			break;
		case Attributes.DPS:
			string[] counts = allySetting.AttackCounts.Split(',');
			float hideDuration = allySetting.AttackFrequency * (int.Parse(counts[0]) - 1);
			float attackDuration = allySetting.AttackPreparation + allySetting.HideDuration;
			// Recurses into this method rather than GetParam, so the preview DPS also uses the
			// advanced damage.
			value = GetNextAdvanceLevelParam(Attributes.Damage, level) * int.Parse(counts[0]) / (hideDuration + attackDuration + allySetting.AttackPreparation)
				* allySetting.HitRate;
			break;
		}
		
		return value;
	}

	/// <summary>
	/// Each attribute is evaluated at its own upgrade level. DPS follows the damage level because
	/// it is derived from damage.
	/// </summary>
	public float CurrentParam(Attributes attr)
	{
		float value = 0;

		if (attr == Attributes.Damage)
		{
			value = GetParam(attr, CurrentDamageLevel);
		}
		else if (attr == Attributes.HP)
		{
			value = GetParam(attr, CurrentHPLevel);
		}
		else if (attr == Attributes.Skill)
		{
			value = GetParam(attr, CurrentSkillLevel);
		}
		else if (attr == Attributes.DPS)
		{
			value = GetParam(attr, CurrentDamageLevel);
		}

		return value;
	}

	/// <summary>
	/// Previews the next advanced level while the upgrade levels stay as they are.
	/// </summary>
	public float NextAdvanceLevelParam(Attributes attr)
	{
		float value = 0;

		if (attr == Attributes.Damage)
		{
			value = GetNextAdvanceLevelParam(attr, CurrentDamageLevel);
		}
		else if (attr == Attributes.HP)
		{
			value = GetNextAdvanceLevelParam(attr, CurrentHPLevel);
		}
		else if (attr == Attributes.Skill)
		{
			value = GetNextAdvanceLevelParam(attr, CurrentSkillLevel);
		}
		else if (attr == Attributes.DPS)
		{
			value = GetNextAdvanceLevelParam(attr, CurrentDamageLevel);
		}
		
		return value;
	}

	/// <summary>
	/// Gives 0 once an attribute's level reaches MaxLevel.
	/// </summary>
	public float NextLevelParam(Attributes attr, int index = 0)
	{
		float value = 0;

		if (attr == Attributes.Damage)
		{
			value = CurrentDamageLevel >= MaxLevel ? 0 : GetParam(attr, CurrentDamageLevel + 1);
		}
		else if (attr == Attributes.HP)
		{
			value = CurrentHPLevel >= MaxLevel ? 0 : GetParam(attr, CurrentHPLevel + 1);
		}
		else if (attr == Attributes.Skill)
		{
			value = CurrentSkillLevel >= MaxLevel ? 0 : GetParam(attr, CurrentSkillLevel + 1);
		}

		return value;
	}
	
	/// <summary>
	/// Evaluated at MaxLevel but with the current advanced level, not MaxAdvancedLevel.
	/// </summary>
	public float MaxLevelParam(Attributes attr)
	{
		return GetParam(attr, MaxLevel);
	}
	
	/// <summary>
	/// Level 0 is one below the starting level, so the level term becomes -1. For example, ally
	/// damage with base 10, coefficient 0.1 and advanced level 1 gives 10 * 0.9 = 9.
	/// </summary>
	public float MinLevelParam(Attributes attr)
	{
		return GetParam(attr, 0);
	}

	#endregion;
	
	#region Upgrade
	
	/// <summary>
	/// Priced from the level being upgraded from. Level 3 with weight 2 costs 100 + 10 * 4 * 2 =
	/// 180, because the weight scales only the growing term.
	/// </summary>
	public int CurrentDamageUpgradePrice
	{
		get { return CaculateGunProperties.CaculateAllyUpgradePrice(CurrentDamageLevel, DamagePriceWeight); }
	}
	
	public int CurrentHPUpgradePrice
	{
		get { return CaculateGunProperties.CaculateAllyUpgradePrice(CurrentHPLevel, HPPriceWeight); }
	}
	
	public int CurrentSkillUpgradePrice
	{
		get { return CaculateGunProperties.CaculateAllyUpgradePrice(CurrentSkillLevel, SkillPriceWeight); }
	}
	
	#endregion;
	#region Weapon Data Model

	/// <summary>
	/// Setting must be assigned before Init, because every storage key starts with ID, which reads
	/// Setting.Key.
	/// </summary>
	public override void Init()
	{
		if (isInited)
		{
			return;
		}
		
		isInited = true;

		loadProperties();
	}

	public override string ID
	{
		// Prefixes every storage key, so two allies with the same Key share saved progress.
		get { return Setting.Key; }
	}
	
	public override bool Showcase
	{
		get { return Setting.Showcase; }
	}

	public override string PName
	{
		// PName also serves as the localization key for LocalizedName in the base class.
		get { return Setting.PrefabName != null ? Setting.PrefabName.Trim() : string.Empty; }
	}

	public override string EName
	{
		get { return string.Empty; }
	}

	public override int MaxLevel
	{
		get { return Setting.Upgrade.MaxLevel; }
	}
	
	public override int Fragments
	{
		get { return Setting.Fragments; }
	}
	
	public override int Quality
	{
		get { return Setting.Quality; }
	}
	
	public override int UnlockLevel
	{
		get { return 0; }
	}

	public override int CashPrice
	{
		get { return Setting.CashPrice; }
	}

	public override int MaxAdvancedLevel
	{
		get { return Setting.MaxAdvancedLevel; }
	}

	#endregion

	public void loadProperties()
	{
		// Each read uses the in-memory value as its default, so a missing key keeps the starting
		// value.
		isPurchased = LoadPropertie("IsPurchased", IsPurchased);
		
		// Assigns fields directly instead of going through the setters, so loading neither plays a
		// sound nor writes back.
		idxEquiped = LoadPropertie("IsEquiped", IdxEquiped);
		
		currentDamageLevel = LoadPropertie("AllyDamageLevel", CurrentDamageLevel);
		currentHPLevel = LoadPropertie("AllyHPLevel", CurrentHPLevel);
		currentSkillLevel = LoadPropertie("AllySkillLevel", CurrentSkillLevel);

		currentAdvancedLevel = LoadPropertie("AdvancedLevel", CurrentAdvancedLevel);

		currentFragments = LoadPropertie("CurrentFragments", CurrentFragments);
	}

	/// <summary>
	/// Builds a model that has not been initialized. Nothing set on it is stored until Init runs.
	/// </summary>
	public static implicit operator AllyModel(AllySetting setting)
	{
		return new AllyModel
		{
			Setting = setting,
			Scale = setting.Scale,
		};
	}
}
