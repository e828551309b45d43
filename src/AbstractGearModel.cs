using System;
using GameDataEditor;

/// <summary>
/// What guns and armors share: the data row (Setting) and its values, the saved equip flag, and
/// upgrade levels saved by key, each from 1 to MaxLevel.
/// </summary>
[Serializable]
public abstract class AbstractGearModel<TSetting> : BaseItemModel where TSetting : GDEGearData
{
	protected bool isEquiped;

	public TSetting Setting { get; set; }

	public bool IsEquiped
	{
		get { return isEquiped; }
		set
		{
			if (isEquiped != value)
			{
				isEquiped = value;
				SavePropertie("IsEquiped", isEquiped);
			}
		}
	}

	#region Row values

	public override string ID { get { return Setting.Key; } }

	public override bool Showcase { get { return Setting.Showcase; } }

	public override string PName { get { return Setting.PrefabName != null ? Setting.PrefabName.Trim() : string.Empty; } }

	public override string EName { get { return Setting.EName != null ? Setting.EName.Trim() : string.Empty; } }

	public override int CashPrice { get { return Setting.CashPrice; } }

	public override int Fragments { get { return Setting.Fragments; } }

	public override int Quality { get { return Setting.Quality; } }

	public override int UnlockLevel { get { return Setting.UnlockLevel; } }

	public override int MaxLevel { get { return Setting.MaxLevel; } }

	public override int MaxAdvancedLevel { get { return Setting.MaxAdvancedLevel; } }

	#endregion

	protected void SetLevel(ref int field, int value, string key)
	{
		// Levels above MaxLevel are refused; a raise plays the reward sound.
		if (field != value && value <= MaxLevel)
		{
			if (value > field)
			{
				Audios.PlayRewardSound();
			}
			field = value;
			SavePropertie(key, field);
		}
	}

	/// <summary>
	/// Loads the saved state once; saves are taken only after this.
	/// </summary>
	public override void Init()
	{
		if (isInited)
		{
			return;
		}
		isInited = true;
		isPurchased = LoadPropertie("IsPurchased", isPurchased);
		isEquiped = LoadPropertie("IsEquiped", isEquiped);
		currentFragments = LoadPropertie("CurrentFragments", currentFragments);
		currentAdvancedLevel = LoadPropertie("AdvancedLevel", currentAdvancedLevel);
		LoadLevels();
	}

	/// <summary>
	/// Loads the saved upgrade levels, at the end of Init.
	/// </summary>
	protected abstract void LoadLevels();
}
