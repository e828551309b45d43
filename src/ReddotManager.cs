using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The badges ("red dots"): claimable rewards, claimable missions, and warehouse items that the
/// player can buy or advance now.
/// </summary>
public class ReddotManager
{
	static ReddotManager _instance;

	readonly Dictionary<ItemTypes, Dictionary<string, int>> _warehouse = new Dictionary<ItemTypes, Dictionary<string, int>>();

	public static ReddotManager Instance
	{
		get { return _instance ?? (_instance = new ReddotManager()); }
	}

	ReddotManager()
	{
		NeedRefreshSevenDayDot = true;
		NeedRefreshDailyDot = true;
		RefreshWarehouseDots(true);
	}

	/// <summary>
	/// Whether the dots have been counted.
	/// </summary>
	public bool IsReady { get; private set; }

	public bool NeedRefreshSevenDayDot { get; set; }

	public bool NeedRefreshDailyDot { get; set; }

	public bool SevenDayShowDot
	{
		get { return SevenDayPopup.IsAlive && SevenDayPopup.IsNewDay; }
	}

	public bool DailyShowDot
	{
		get { return DailyRewardsViewPage.IsNewDay; }
	}

	/// <summary>
	/// Completed, unclaimed missions: 1 daily, 2 main, anything else both.
	/// </summary>
	public int CheckMissionReddot(int group)
	{
		var missions = MissionController.Instance;
		int daily = missions.DailyMissionMap.Values.Count(m => m.IsUnlock() && m.IsComplete());
		int main = missions.MainMissionMap.Values.Count(m => m.IsUnlock() && m.IsComplete());
		return group == 1 ? daily : group == 2 ? main : daily + main;
	}

	/// <summary>
	/// Recounts the warehouse dots: an item shows one when it can be bought (not owned, unlocked,
	/// affordable) or advanced (enough fragments).
	/// </summary>
	public void RefreshWarehouseDots(bool force)
	{
		var db = ItemsDataBase.Instance;
		foreach (var type in new[] { ItemTypes.PrimaryWeapon, ItemTypes.SecondaryWeapon, ItemTypes.Armor, ItemTypes.Ally })
		{
			_warehouse[type] = db.GetAllItemsByShowcase(type).ToDictionary(item => item.ID, item => HasDot(item) ? 1 : 0);
		}
		IsReady = true;
	}

	static bool HasDot(BaseItemModel item)
	{
		if (!item.IsPurchased)
		{
			return item.UnlockLevel <= GameManager.PlayerLevel && item.CashPrice > 0 && GameManager.PlayerCash >= item.CashPrice;
		}
		return item.NextLevelFragments > 0 && item.CurrentFragments >= item.NextLevelFragments;
	}

	/// <summary>
	/// The dots of a warehouse tab, by item ID.
	/// </summary>
	public Dictionary<string, int> CheckWarehouseDotByType(ItemTypes type)
	{
		Dictionary<string, int> dots;
		return _warehouse.TryGetValue(type, out dots) ? dots : new Dictionary<string, int>();
	}

	public int CheckAllDotByType(ItemTypes type)
	{
		return CheckWarehouseDotByType(type).Values.Sum();
	}

	/// <summary>
	/// The dots of a tab, or of the whole warehouse for Undefine.
	/// </summary>
	public int CheckWarehouseReddot(ItemTypes type)
	{
		return type == ItemTypes.Undefine ? _warehouse.Values.Sum(d => d.Values.Sum()) : CheckAllDotByType(type);
	}
}
