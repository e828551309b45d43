/*
 * Converts an ArmorSetting into an ArmorModel, copying its setting, scale, and its purchase and
 * equip flags.
 */
using System;
using Object = System.Object;

[Serializable]
public class ArmorModel : AbstractArmorModel
{
	public ArmorModel()
	{
	}

	public static implicit operator ArmorModel(ArmorSetting setting)
	{
		return new ArmorModel
		{
			Setting = setting,
			Scale = setting.Scale,
			isPurchased = setting.IsPurchased,
			isEquiped = setting.IsEquiped,

		};
	}
}
