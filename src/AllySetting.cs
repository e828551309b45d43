using GameDataEditor;
using System;

/// <summary>
/// An ally's data row as an AISetting, built like ZombieSetting: Level scales damage and HP by
/// the row's upgrade growth; level 1 gives the base values.
/// </summary>
public class AllySetting : GDEAllyData, AISetting
{
	public int Level { get; set; }

	public bool Marked { get; set; }

	public AllySetting()
	{
		Level = 1;
	}

	/// <summary>
	/// The battle prefab; the warehouse model is PrefabPath + "_UI".
	/// </summary>
	public string PrefabPath
	{
		get { return string.Format("AIAlly/{0}", PrefabName); }
	}

	/// <summary>
	/// Base damage of the ally's weapon number index (WeaponID is a comma list of gun ids).
	/// </summary>
	public float CurrentWeaponDamage(int index = 0)
	{
		var gun = ItemsDataBase.Instance.GetGunByID(WeaponID.Split(',')[index].Trim());
		return gun == null ? 0f : gun.Damage;
	}

	/// <summary>
	/// The strength of the ally's skill: the first buff its skill row sets.
	/// </summary>
	public float GetSkillValue()
	{
		if (Skill == null)
		{
			return 0f;
		}
		if (Skill.RestoreHP != 0) return Skill.RestoreHP;
		if (Skill.AttackBuff != 0) return Skill.AttackBuff;
		if (Skill.CriticalBuff != 0) return Skill.CriticalBuff;
		return Skill.AmmoBuff;
	}

	// The other AISetting members are the public members of this class and its row.
	float AISetting.CurrentHP => HP * (1f + Upgrade.HP * (Level - 1));

	int AISetting.CurrentValuation => 0;

	float AISetting.CurrentAttackFrequency => AttackFrequency;

	bool AISetting.Accelerated => false;

	bool AISetting.Explosion => false;

	public float CurrentDamage(int index, float baseDamage)
	{
		return baseDamage * (1f + Upgrade.Damage * (Level - 1));
	}
}
