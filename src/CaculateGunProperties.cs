/*
 * Static formulas that turn a base stat, a per-level growth and a level into upgraded stats for
 * weapons, armor and allies. The class also computes upgrade prices, fragment costs and DPS. Each
 * formula switches on item type and returns 0 for types it does not handle. Level 1 yields the
 * base value, and in damage each advanced level counts as five upgrade levels.
 */
using UnityEngine;

public class CaculateGunProperties
{
	    

	public CaculateGunProperties ()
	{

	}

	public static float CaculateDamage (int level, float baseDamage, float damageGrowth, ItemTypes type,int advancedLevel)
	{

		float damage = 0;

		switch (type) {
		case ItemTypes.PrimaryWeapon:
			// Additive growth. Base 10, growth 2, level 3 and advanced level 2 give 10 + 2 * (2 +
			// 5) = 24.
			damage = baseDamage + damageGrowth * (level - 1 + (advancedLevel - 1) * 5);
			break;
		case ItemTypes.SecondaryWeapon:
			damage = baseDamage + damageGrowth * (level - 1 + (advancedLevel - 1) * 5);
			break;


		case ItemTypes.Ally:
			// Multiplicative growth, so the growth value acts as a fraction of the base damage per
			// level.
			damage = baseDamage * (1 + damageGrowth * (level - 1 + (advancedLevel - 1) * 5));
			break;
		}

			
		return damage;


	}

	public static float CaculateReloadDuration (int level, float baseReloadDuration, float reloadDurationGrowth, ItemTypes type)
	{

		float reloadDuration = 0;
		switch (type) {
		case ItemTypes.PrimaryWeapon:
			// Reload time shrinks by a fraction of its base per level. Base 2, growth 0.05 and
			// level 5 give 2 - 2 * 0.05 * 4 = 1.6.
			reloadDuration = baseReloadDuration - baseReloadDuration * reloadDurationGrowth * (level - 1);
			break;
		case ItemTypes.SecondaryWeapon:
			reloadDuration = baseReloadDuration - baseReloadDuration * reloadDurationGrowth * (level - 1);
			break;

	
		}

		return reloadDuration;


	}

	public static float CaculateCriticalRating (int level, float baseCriticalRating, float criticalRatingGrowth, ItemTypes type)
	{

		float criticalRating = 0;
		switch (type) {
		case ItemTypes.PrimaryWeapon:
			criticalRating = baseCriticalRating + criticalRatingGrowth * (level - 1);
			break;
		case ItemTypes.SecondaryWeapon:
			criticalRating = baseCriticalRating + criticalRatingGrowth * (level - 1);
			break;

	
		}

		return criticalRating;


	}

	public static float CaculateSpread (int level, float baseSpread, float spreadGrowth, ItemTypes type)
	{

		float spread = 0;
		switch (type) {
		case ItemTypes.PrimaryWeapon:
			spread = baseSpread - baseSpread * spreadGrowth * (level - 1);
			break;
		case ItemTypes.SecondaryWeapon:
			spread = baseSpread - baseSpread * spreadGrowth * (level - 1);
			break;


		case ItemTypes.Ally:
			spread = baseSpread - baseSpread * spreadGrowth * (level - 1);
			break;
		}

		return spread;


	}

	public static int CaculateArmorHp (int level, int baseHp, float hpGrowth, ItemTypes type, int advancedLevel)
	{

		int armorHp = 0;

		switch (type) {
		case ItemTypes.Armor:

		
			// Growth is truncated to int before multiplying, so 20.7 acts as 20.
			armorHp = (int)(baseHp + (int)hpGrowth * (level - 1));
			// Adds 10% per advanced level above 1, truncated. Base 100, growth 20, level 4 and
			// advanced level 3 give 160, then 160 + 32 = 192.
			armorHp += (int)(armorHp * (advancedLevel - 1) * 0.1f);

			break;


		case ItemTypes.Ally:

			armorHp = (int)(baseHp + (int)hpGrowth * (level - 1));
			armorHp += (int)(armorHp * (advancedLevel - 1) * 0.1f);
			
			break;
		}

		return armorHp;


	}

	public static int CaculatePlayerHp (int level, int baseHp, int hpGrowth, ItemTypes type)
	{

		int playerHp = 0;

		switch (type) {
		case ItemTypes.Armor:
			playerHp = baseHp + hpGrowth * (level - 1);
			break;
		}

		return playerHp;


	}

	public static float CaculateArmorSkill (int level, float baseSkill, float skillGrowth, ItemTypes type)
	{

		float skill = 0;

		switch (type) {
		case ItemTypes.Armor:
			skill = baseSkill + skillGrowth * (level - 1);
			break;
		}

		return skill;


	}

	public static int CaculateUpgradePrice (int currentGunLevel, float priceWeight)
	{
		// Quadratic in the level. Level 3 with weight 1.5 gives (100 + 30 * 4) * 1.5 = 330.
		int price= Mathf.RoundToInt ((100 + 30 * Mathf.Pow (currentGunLevel - 1, 2)) * priceWeight);
		return price;
	}

	public static int CaculateFragments (int level, int baseFragments, int quality, ItemTypes type)
	{
		int fragments = 0;

		switch (type) {
		case ItemTypes.Item:
			break;
		case ItemTypes.Ally:
		case ItemTypes.Armor:
		case ItemTypes.PrimaryWeapon:
		case ItemTypes.SecondaryWeapon:
			// Doubles with each level above 2. Base 10 gives 10 at level 2 and 20 at level 3,
			// while level 1 truncates 0.5 to 0.
			fragments = baseFragments * (int)Mathf.Pow(2, level - 2);
			break;
		}

		return fragments;
	}

    public static int CaculateAllyUpgradePrice(int currentAllyLevel, float priceWeight)
    {
        // The weight multiplies only the quadratic term, so level 1 always costs 100.
        return Mathf.RoundToInt(100 + 10 * Mathf.Pow(currentAllyLevel - 1, 2) * priceWeight);
    }

	public static float CalculateDPS(E_DamageType DamageType, float Damage, float Ammo, float BulletCount, 
	                                 float CriticalRating, float ReloadDuration, float FrequencyPerMin)
	{
		float Result = 1;
		
		switch (DamageType)
		{
		    case E_DamageType.Scatter:
		        Result /= 3;
		        break;
		}
		
		// One magazine's damage divided by the time to empty it plus the reload time. Damage 10,
		// ammo 30, one bullet, critical rating 0.2, reload 2 and 600 per minute give 360 / 4.9,
		// about 73.5. Scatter damage is divided by 3.
		Result *= Damage * Ammo * (BulletCount * (1 + CriticalRating)) / (ReloadDuration + (Ammo - 1) * 60 / FrequencyPerMin);

		return Result;
	}






}
