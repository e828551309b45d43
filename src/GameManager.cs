using System;
using System.Collections.Generic;
using System.Linq;
using belranex.UI;
using GameDataEditor;
using UnityEngine;

/// <summary>
/// The player's state (currencies, exp and level, flags and settings), kept in the save store
/// "Player" so it survives a restart, and the context of the level being played. The server's
/// copy (ServerData.generalInstance) is read back by resetGameManager.
/// </summary>
public static class GameManager
{
	const string STORE = "Player";

	/// <summary>
	/// Highest player level.
	/// </summary>
	public const uint MAX_LEVEL = 60;

	/// <summary>
	/// The mode the map page and the level run in. Challenge equals the Type of the challenge
	/// levels (4), which MainPage compares.
	/// </summary>
	[Flags]
	public enum GameMode
	{
		Normal = 1,
		Elite = 2,
		Challenge = 4,
		Dungeon = 8,
		Endless = 16,
	}

	/// <summary>
	/// How a level plays (GDEMapLevelData.LevelType).
	/// </summary>
	public enum GameType
	{
		Normal = 0,
		Zombie = 1,
		Sniper = 2,
	}

	/// <summary>
	/// The items that take turns as the "variable" item of the daily rewards.
	/// </summary>
	static readonly string[] VariableItems = { "RPG", "Drone", "Tracking", "Health" };

	static readonly Dictionary<string, int> Cups = new Dictionary<string, int>();

	static GameManager()
	{
		LevelMode = GameMode.Normal;
		if (ServerData.generalInstance == null)
		{
			ServerData.generalInstance = new AccountGeneral
			{
				playerId = Account.Instance.playerId,
				groupId = Account.Instance.groupId,
				name = PlayerName,
				level = PlayerLevel,
				experience = PlayerExp,
				coins = PlayerCash,
				diamonds = PlayerDiamond,
			};
		}
		// A quality chosen on the settings page takes effect at the next start.
		DeviceQualityManage.SetQualityLevel(Quality);
		RefreshCups();
	}

	static T Load<T>(string key, T def)
	{
		return xDataPrefs.Get(STORE, key, def);
	}

	static void Save<T>(string key, T value)
	{
		xDataPrefs.Set(STORE, key, value);
	}

	#region Player

	public static uint PlayerCash
	{
		get { return (uint)Load("Cash", 1000L); }
		private set { Save("Cash", (long)value); }
	}

	public static uint PlayerDiamond
	{
		get { return (uint)Load("Diamond", 10L); }
		private set { Save("Diamond", (long)value); }
	}

	/// <summary>
	/// Total exp; the level follows it (see CalculateExp).
	/// </summary>
	public static uint PlayerExp
	{
		get { return (uint)Load("Exp", 0L); }
		private set { Save("Exp", (long)value); }
	}

	public static uint PlayerLevel
	{
		get { return (uint)Load("Level", 1L); }
		private set { Save("Level", (long)value); }
	}

	public static int PlayerSwapcard
	{
		get { return Load("Swapcard", 0); }
		private set { Save("Swapcard", value); }
	}

	/// <summary>
	/// The player's own HP, before armor: 100 at level 1 and 10 more per level.
	/// </summary>
	public static int PlayerHP
	{
		get { return 100 + 10 * ((int)PlayerLevel - 1); }
	}

	/// <summary>
	/// Base crystals, which the server keeps.
	/// </summary>
	public static int PlayerCrystal
	{
		get { return ServerData.generalInstance != null ? ServerData.generalInstance.crystal : 0; }
	}

	public static string PlayerName
	{
		get
		{
			var general = ServerData.generalInstance;
			return general != null && !string.IsNullOrEmpty(general.name) ? general.name : Account.Instance.name;
		}
	}

	public static int VIP
	{
		get { return Load("VIP", 0); }
		set { Save("VIP", value); }
	}

	/// <summary>
	/// Daily reward multiplier: VIPs get double.
	/// </summary>
	public static int VIPFactor
	{
		get { return VIP > 0 ? 2 : 1; }
	}

	/// <summary>
	/// First purchase: 0 not bought, 1 bought and the bonus claimable, -1 claimed.
	/// </summary>
	public static int FirstPayTag
	{
		get { return Load("FirstPayTag", 0); }
		set { Save("FirstPayTag", value); }
	}

	public static int GiftType
	{
		get { return Load("GiftType", 0); }
		set { Save("GiftType", value); }
	}

	/// <summary>
	/// UTC ticks when the current gift offer started.
	/// </summary>
	public static long GiftTime
	{
		get { return Load("GiftTime", 0L); }
		set { Save("GiftTime", value); }
	}

	public static bool RemoveAds
	{
		get { return Load("RemoveAds", false); }
		set { Save("RemoveAds", value); }
	}

	/// <summary>
	/// Tutorial step, 1 to 48; -2 once the tutorial is over.
	/// </summary>
	public static int GuideStepNumber
	{
		get { return Load("GuideStep", 1); }
		set { Save("GuideStep", value); }
	}

	public static bool IsGuiding
	{
		get { return GuideStepNumber > 0; }
	}

	public static DeviceQuality Quality
	{
		get { return (DeviceQuality)Load("Quality", (int)DeviceQuality.Good); }
		set { Save("Quality", (int)value); }
	}

	public static float AimSensitivity
	{
		get { return Load("AimSensitivity", 1f); }
		set { Save("AimSensitivity", value); }
	}

	/// <summary>
	/// Days added to the network time, a debug aid (MainPage).
	/// </summary>
	public static int ExtraDayCount { get; set; }

	/// <summary>
	/// The consumable that the daily rewards give today.
	/// </summary>
	public static string Variable
	{
		get { return VariableItems[DateTime.UtcNow.DayOfYear % VariableItems.Length]; }
	}

	#endregion

	#region Level context

	public static GDEMapLevelData CurrentPlayingLevel { get; set; }

	/// <summary>
	/// "Chapter-Number-Type" of the current level, the key of its missions.
	/// </summary>
	public static string CurrentPlayingLevelId
	{
		get
		{
			var level = CurrentPlayingLevel;
			return level == null ? string.Empty : level.Chapter + "-" + level.Number + "-" + level.Type;
		}
	}

	public static GameMapModel CurrentPlayingGameMap { get; set; }

	public static GameMode LevelMode { get; set; }

	public static GameType LevelType { get; set; }

	/// <summary>
	/// Key of the furthest level the map page has shown ("chapter level type" digits).
	/// </summary>
	public static string LastMapLevel { get; set; }

	public static bool IsGameOver { get; set; }

	public static Dictionary<string, ChapterUnlockIndexModel> ChapterUnlockIndex
	{
		get { return GameMapDataBase.Instance.ChapterUnlockIndex; }
	}

	/// <summary>
	/// The player level a chapter needs (10 per chapter after the first), or 0 once reached.
	/// </summary>
	public static int GetUnlockLevelOfChapter(int chapter)
	{
		int level = 10 * (chapter - 1);
		return PlayerLevel >= level ? 0 : level;
	}

	/// <summary>
	/// The power of the loadout for a level: the DPS of the equipped guns that the level lets the
	/// player carry (PortableArms 2 allows every weapon, otherwise only that weapon type).
	/// </summary>
	public static float CalcCurrentPower(int portableArms)
	{
		return ItemsDataBase.Instance.GetEquipedGuns()
			.Where(gun => gun != null && (portableArms == 2 || (int)gun.Type == portableArms))
			.Sum(gun => gun.DPS);
	}

	#endregion

	#region Trial and special gun

	/// <summary>
	/// PNames of the guns of the weapon challenge.
	/// </summary>
	public static string[] TrialWeapons
	{
		get { return ItemsDataBase.Instance.GetAllGuns().Where(gun => gun.TrialAble).Select(gun => gun.PName).ToArray(); }
	}

	public static int TrialWeaponIndex
	{
		get { return Load("TrialWeaponIndex", 0); }
		set { Save("TrialWeaponIndex", value); }
	}

	/// <summary>
	/// The type of the gun on trial in a challenge, else Undefine.
	/// </summary>
	public static ItemTypes TrialType
	{
		get
		{
			var trial = ItemsDataBase.Instance.TrialWeapon;
			return LevelMode == GameMode.Challenge && trial != null ? trial.Type : ItemTypes.Undefine;
		}
	}

	/// <summary>
	/// An item that the warehouse shows first the next time it opens.
	/// </summary>
	public static BaseItemModel SpecialGun { get; private set; }

	public static void SetSpecialGun(BaseItemModel item)
	{
		SpecialGun = item;
	}

	#endregion

	#region Currencies

	/// <summary>
	/// Adds (or with a negative amount takes) coins. Returns false, changing nothing, when the
	/// player has too few.
	/// </summary>
	public static bool PlusOrMinusPlayerCash(int amount)
	{
		long cash = (long)PlayerCash + amount;
		if (cash < 0)
		{
			return false;
		}
		PlayerCash = (uint)Math.Min(cash, uint.MaxValue);
		return true;
	}

	public static bool PlusOrMinusPlayerDiamond(int amount)
	{
		long diamonds = (long)PlayerDiamond + amount;
		if (diamonds < 0)
		{
			return false;
		}
		PlayerDiamond = (uint)Math.Min(diamonds, uint.MaxValue);
		return true;
	}

	public static bool PlusOrMinusPlayerSwapcard(int amount)
	{
		int cards = PlayerSwapcard + amount;
		if (cards < 0)
		{
			return false;
		}
		PlayerSwapcard = cards;
		return true;
	}

	/// <summary>
	/// Scales the coins by 1 + factor: -0.3 takes 30%.
	/// </summary>
	public static void MultiplyPlayerCash(float factor)
	{
		PlusOrMinusPlayerCash((int)(PlayerCash * factor));
	}

	/// <summary>
	/// Diamonds worth an amount of coins: one per 100, rounded up.
	/// </summary>
	public static int ConverCashToDiamond(int cash)
	{
		return Mathf.CeilToInt(Mathf.Max(0, cash) / 100f);
	}

	/// <summary>
	/// Pays coins and runs the action. Short of coins, a popup offers to pay the rest in diamonds;
	/// the action runs only once paid.
	/// </summary>
	public static void PurchaseActionWithCash(int price, Action action)
	{
		if (PlayerCash >= price)
		{
			PlusOrMinusPlayerCash(-price);
			action();
			return;
		}
		int diamonds = ConverCashToDiamond(price - (int)PlayerCash);
		if (PlayerDiamond >= diamonds)
		{
			UIPopup.ShowCustomized(UIPopup.Type.NotEnoughCoinsEnoughDiamonds, Localization.Format("msg-NotEnoughCoinsEnoughDiamonds", diamonds), result =>
			{
				if (result == UIPopupResult.OK && PlayerDiamond >= diamonds && PlusOrMinusPlayerDiamond(-diamonds))
				{
					PlayerCash = 0;
					action();
				}
			});
		}
		else
		{
			UIPopup.ShowCustomized(UIPopup.Type.NotEnoughCoinsNotEnoughDiamonds, Localization.Format("msg-NotEnoughCoinsNotEnoughDiamonds", diamonds), OpenShopOnOK);
		}
	}

	/// <summary>
	/// Pays diamonds and runs the action. An item above the player's level (unlockLevel) is bought
	/// only after the player confirms; short of diamonds, a popup offers the shop.
	/// </summary>
	public static void PurchaseActionWithDiamond(int price, Action action, int unlockLevel = 0)
	{
		bool enough = PlayerDiamond >= price;
		if (unlockLevel > PlayerLevel)
		{
			UIPopup.ShowCustomized(enough ? UIPopup.Type.NotEnoughLevelEnoughDiamonds : UIPopup.Type.NotEnoughLevelNotEnoughDiamonds,
				Localization.Format(enough ? "msg-NotEnoughLevelEnoughDiamonds" : "msg-NotEnoughLevelNotEnoughDiamonds", unlockLevel, price), result =>
				{
					if (result != UIPopupResult.OK)
					{
						return;
					}
					if (PlusOrMinusPlayerDiamond(-price))
					{
						action();
					}
					else
					{
						OpenShopOnOK(result);
					}
				});
		}
		else if (enough)
		{
			PlusOrMinusPlayerDiamond(-price);
			action();
		}
		else
		{
			UIPopup.ShowCustomized(UIPopup.Type.NotEnoughDiamonds, Localization.Format("msg-NotEnoughDiamonds", price), OpenShopOnOK);
		}
	}

	/// <summary>
	/// Pays diamonds and tells whether it could.
	/// </summary>
	public static void PurchaseWithDiamond(int price, Action<bool> action)
	{
		if (PlusOrMinusPlayerDiamond(-price))
		{
			action(true);
			return;
		}
		UIPopup.ShowCustomized(UIPopup.Type.NotEnoughDiamonds, Localization.Format("msg-NotEnoughDiamonds", price), OpenShopOnOK);
		action(false);
	}

	static void OpenShopOnOK(UIPopupResult result)
	{
		if (result == UIPopupResult.OK && UIManager.Instance != null)
		{
			UIManager.Instance.TranslatePage(UIManager.Instance.CurrentViewPage, UIManager.Instance.IapViewPage);
		}
	}

	#endregion

	#region Exp and level

	/// <summary>
	/// Total exp at which a level starts: 0 for level 1, then 100, 300, 600, ... (50 l (l - 1)).
	/// </summary>
	public static uint CalculateExp(uint level)
	{
		return level <= 1 ? 0 : 50 * level * (level - 1);
	}

	/// <summary>
	/// Adds exp and raises the level to match. On a level up "Player_LevelUP" is broadcast and the
	/// level-up popup runs the action when closed; otherwise the action runs at once.
	/// </summary>
	public static void PlusPlayerExp(int exp, Action action)
	{
		PlayerExp = (uint)Math.Max(0L, (long)PlayerExp + exp);
		uint level = PlayerLevel;
		while (level < MAX_LEVEL && PlayerExp >= CalculateExp(level + 1))
		{
			level++;
		}
		if (level == PlayerLevel)
		{
			if (action != null)
			{
				action();
			}
			return;
		}
		PlayerLevel = level;
		Messenger.Broadcast("Player_LevelUP");
		UIPopup.ShowCustomized(UIPopup.Type.LevelUp, Localization.Get("msg-LevelUp"), result =>
		{
			if (action != null)
			{
				action();
			}
		});
	}

	#endregion

	#region Server copy

	/// <summary>
	/// Takes the player's values from the server's copy (ServerData.generalInstance), if any.
	/// </summary>
	public static void resetGameManager()
	{
		var general = ServerData.generalInstance;
		if (general == null)
		{
			return;
		}
		PlayerCash = general.coins;
		PlayerDiamond = general.diamonds;
		PlayerExp = general.experience;
		if (general.level > 0)
		{
			PlayerLevel = general.level;
		}
		Messenger.Broadcast("Player_LevelUP");
	}

	#endregion

	#region Cups

	/// <summary>
	/// Damage bonus in percent per cup level.
	/// </summary>
	public static int CupPreDemage
	{
		get { return 5; }
	}

	/// <summary>
	/// One cup per kind of gear ("title_key"), its level 0-4 the number of fully advanced items of
	/// that kind the player owns.
	/// </summary>
	public static IEnumerable<KeyValuePair<string, int>> GetAllCups()
	{
		return Cups;
	}

	/// <summary>
	/// The damage bonus of all cups, in percent.
	/// </summary>
	public static int GetCupDamage()
	{
		return Cups.Values.Sum() * CupPreDemage;
	}

	public static void RefreshCups()
	{
		var db = ItemsDataBase.Instance;
		var kinds = new Dictionary<string, IEnumerable<BaseItemModel>>
		{
			{ "PrimaryWeapon", db.GetAllGuns().Where(gun => gun.Type == ItemTypes.PrimaryWeapon).Cast<BaseItemModel>() },
			{ "SecondaryWeapon", db.GetAllGuns().Where(gun => gun.Type == ItemTypes.SecondaryWeapon).Cast<BaseItemModel>() },
			{ "Armor", db.GetAllArmors().Cast<BaseItemModel>() },
			{ "Ally", db.GetAllAllies().Cast<BaseItemModel>() },
		};
		Cups.Clear();
		foreach (var kind in kinds)
		{
			int level = Math.Min(4, kind.Value.Count(item => item.IsPurchased && item.CurrentAdvancedLevel >= item.MaxAdvancedLevel));
			Cups[Localization.Get("cup-title-" + kind.Key) + "_" + kind.Key] = level;
		}
	}

	#endregion

	#region Warehouse helpers

	/// <summary>
	/// Ranges over the showcase guns of a type, for the stat bars: DPS from level 1 to max level,
	/// magazine, range, and reload from max level (shortest) to level 1 (longest).
	/// </summary>
	public static void MaxMinValueOfWeapon(ItemTypes type, ref float minDPS, ref float maxDPS, ref float minAmmo, ref float maxAmmo,
		ref float minRange, ref float maxRange, ref float maxReload, ref float minReload)
	{
		var guns = ItemsDataBase.Instance.GetAllGunsByTypeAndShowcase(type);
		if (guns.Length == 0)
		{
			return;
		}
		minDPS = guns.Min(gun => gun.DPSLv0);
		maxDPS = guns.Max(gun => gun.MaxLevelDPS);
		minAmmo = guns.Min(gun => gun.Ammo);
		maxAmmo = guns.Max(gun => gun.Ammo);
		minRange = guns.Min(gun => gun.Range);
		maxRange = guns.Max(gun => gun.Range);
		maxReload = guns.Max(gun => gun.ReloadDuration);
		minReload = guns.Min(gun => gun.MaxLevelReloadDuration);
	}

	/// <summary>
	/// Ranges of damage and HP over all allies, from level 0 to max level.
	/// </summary>
	public static void MaxMinValueOfAlly(ref float minDamage, ref float maxDamage, ref float minHp, ref float maxHp)
	{
		var allies = ItemsDataBase.Instance.GetAllAllies();
		if (allies.Length == 0)
		{
			return;
		}
		minDamage = allies.Min(ally => ally.MinLevelParam(AllyModel.Attributes.Damage));
		maxDamage = allies.Max(ally => ally.MaxLevelParam(AllyModel.Attributes.Damage));
		minHp = allies.Min(ally => ally.MinLevelParam(AllyModel.Attributes.HP));
		maxHp = allies.Max(ally => ally.MaxLevelParam(AllyModel.Attributes.HP));
	}

	/// <summary>
	/// Shows a stat on a bar scaled to [min, maxV]: the bar is as long as the max-level value, the
	/// slider shows the current value and the sub slider the next level's. Mode 1 is for stats
	/// where less is better (reload): the values are measured down from maxV.
	/// </summary>
	public static void SetLengthChangeSliderValues(FPSGunSlider slider, float current, float next, float max, float min, float maxV, int mode = 0)
	{
		Func<float, float> scale = value =>
		{
			if (mode == 1)
			{
				return maxV <= 0 ? 0 : (maxV - value) / maxV;
			}
			return maxV - min <= 0 ? 1 : (value - min) / (maxV - min);
		};
		float length = scale(max);
		slider.SetSliderLength(length);
		slider.SetSliderValue(length <= 0 ? 0 : scale(current) / length);
		slider.SetSubSliderValue(length <= 0 ? 0 : scale(next) / length);
		slider.SetLabelText(current.ToString(mode == 1 ? "F2" : "N0"));
	}

	#endregion

	#region Misc

	/// <summary>
	/// A loading screen tip ("loading-tips-1" to "loading-tips-10").
	/// </summary>
	public static string RandomTips()
	{
		return Localization.Get("loading-tips-" + MiscUtils.SysRandom.Next(1, 11));
	}

	/// <summary>
	/// Runs the action on the main thread after a number of frames.
	/// </summary>
	public static void StartThread(int frames, Action action)
	{
		PersistentCoroutine.Timer(frames, action).SetFrameBased().Start();
	}

	#endregion
}
