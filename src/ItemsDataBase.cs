using System;
using System.Collections.Generic;
using System.Linq;
using GameDataEditor;
using Lottery;

/// <summary>
/// The player's items: guns, armors, allies and consumables built from the data table
/// (Resources/gde_data.json; schemas Weapon, Armor, Ally, Item) with their saved state (store
/// "Items", see BaseItemModel), and the table's reward rows (drops, daily, monthly and seven-day
/// rewards, base tables). A row's IsPurchased/IsEquiped seed a new player's items.
/// </summary>
public class ItemsDataBase
{
	static ItemsDataBase _instance;

	readonly List<GunModel> _guns = new List<GunModel>();
	readonly List<ArmorModel> _armors = new List<ArmorModel>();
	readonly List<AllyModel> _allies = new List<AllyModel>();
	readonly List<ItemModel> _items = new List<ItemModel>();
	readonly Dictionary<string, AISetting> _aiData = new Dictionary<string, AISetting>();
	readonly List<GDEDropDataData> _drops;
	readonly List<GDEMonthRewardData> _monthRewards;

	public static ItemsDataBase Instance
	{
		get { return _instance ?? (_instance = new ItemsDataBase()); }
	}

	ItemsDataBase()
	{
		foreach (var setting in Rows<WeaponSetting>("Weapon"))
		{
			GunModel gun = setting;
			gun.TrialAbleColumn = setting.TrialAble;
			gun.Init();
			_guns.Add(gun);
		}
		foreach (var setting in Rows<ArmorSetting>("Armor"))
		{
			ArmorModel armor = setting;
			armor.Init();
			_armors.Add(armor);
		}
		foreach (var setting in Rows<AllySetting>("Ally"))
		{
			AllyModel ally = setting;
			ally.IsPurchased = setting.IsPurchased;
			ally.IdxEquiped = setting.IsEquiped;
			ally.Init();
			_allies.Add(ally);
			_aiData[setting.Key] = setting;
		}
		foreach (var setting in Rows<ItemSetting>("Item").Where(s => !s.Disabled))
		{
			ItemModel item = setting;
			item.ItemsStock = setting.Stock;
			item.Init();
			_items.Add(item);
		}
		_drops = Rows<GDEDropDataData>("DropData");
		_monthRewards = Rows<GDEMonthRewardData>("MonthReward");
		DailyRewardInfo = Rows<GDEDailyRewardData>("DailyReward").OrderBy(r => r.Day).ToList();
		SevenDayRewardInfo = Rows<GDESevenDayRewardData>("SevenDayReward").OrderBy(r => r.Day).ToList();
		AllJidiInfoData = Rows<GDEJidiInfoData>("JidiInfo").OrderBy(r => r.Id).ToList();
		AllJidiLevelInfo = Rows<GDEJidiLevelInfoData>("JidiLevelInfo");
	}

	/// <summary>
	/// All rows of a schema, in table order.
	/// </summary>
	static List<T> Rows<T>(string schema) where T : IGDEData, new()
	{
		var rows = new List<T>();
		List<string> keys;
		if (!GDEDataManager.GetAllDataKeysBySchema(schema, out keys) || keys == null)
		{
			return rows;
		}
		foreach (var key in keys)
		{
			T row;
			if (GDEDataManager.DataDictionary.TryGetCustom(key, out row) && row != null)
			{
				rows.Add(row);
			}
		}
		return rows;
	}

	#region Tables

	public List<GDEDailyRewardData> DailyRewardInfo { get; private set; }

	public List<GDESevenDayRewardData> SevenDayRewardInfo { get; private set; }

	public List<GDEJidiInfoData> AllJidiInfoData { get; private set; }

	public List<GDEJidiLevelInfoData> AllJidiLevelInfo { get; private set; }

	/// <summary>
	/// The drops of a map level, by "chapter_number_type"; an empty list if it has none.
	/// </summary>
	public List<GDEDropDataData> FindDropDownsById(string mapId)
	{
		return _drops.Where(d => d.MapId == mapId).ToList();
	}

	public List<GDEDropDataData> GetDropDownRewardByMapId(string mapId)
	{
		return FindDropDownsById(mapId);
	}

	/// <summary>
	/// The fragment reward of a month of the daily rewards (pool 0-14), or null.
	/// </summary>
	public GDEMonthRewardData GetMonthRewardByMonthId(int month)
	{
		return _monthRewards.FirstOrDefault(r => r.Id == month);
	}

	#endregion

	#region Lookups

	public GunModel[] GetAllGuns()
	{
		return _guns.ToArray();
	}

	public GunModel GetGunByID(string id)
	{
		return _guns.FirstOrDefault(g => g.ID == id);
	}

	public GunModel GetGunByPName(string pName)
	{
		return _guns.FirstOrDefault(g => g.PName == pName);
	}

	public GunModel GetGunByCName(string cName)
	{
		return _guns.FirstOrDefault(g => g.CName == cName);
	}

	/// <summary>
	/// The showcase guns of a type (what the warehouse lists).
	/// </summary>
	public GunModel[] GetAllGunsByTypeAndShowcase(ItemTypes type)
	{
		return _guns.Where(g => g.Type == type && g.Showcase).ToArray();
	}

	public ArmorModel[] GetAllArmors()
	{
		return _armors.ToArray();
	}

	public ArmorModel GetArmorByID(string id)
	{
		return _armors.FirstOrDefault(a => a.ID == id);
	}

	public AllyModel[] GetAllAllies()
	{
		return _allies.ToArray();
	}

	public AllyModel GetAllyByID(string id)
	{
		return _allies.FirstOrDefault(a => a.ID == id);
	}

	public ItemModel[] GetAllItems()
	{
		return _items.ToArray();
	}

	/// <summary>
	/// A consumable by ID, English name or prefab name, or null.
	/// </summary>
	public ItemModel GetItem(string key)
	{
		return _items.FirstOrDefault(i => i.ID == key) ?? _items.FirstOrDefault(i => i.EName == key || i.PName == key);
	}

	/// <summary>
	/// The showcase items of a warehouse tab.
	/// </summary>
	public BaseItemModel[] GetAllItemsByShowcase(ItemTypes type)
	{
		switch (type)
		{
			case ItemTypes.PrimaryWeapon:
			case ItemTypes.SecondaryWeapon:
				return GetAllGunsByTypeAndShowcase(type);
			case ItemTypes.Armor:
				return _armors.Where(a => a.Showcase).ToArray();
			case ItemTypes.Ally:
				return _allies.Where(a => a.Showcase).ToArray();
			case ItemTypes.Item:
				return _items.Where(i => i.Showcase).ToArray();
		}
		return new BaseItemModel[0];
	}

	/// <summary>
	/// The showcase weapons, armors or allies of a quality, for the lottery.
	/// </summary>
	public List<BaseItemModel> GetAllItemsByTypeAndQuality(LotteryType type, int quality)
	{
		IEnumerable<BaseItemModel> items;
		switch (type)
		{
			case LotteryType.Weapon:
				items = _guns;
				break;
			case LotteryType.Armor:
				items = _armors;
				break;
			case LotteryType.Ally:
				items = _allies;
				break;
			default:
				return new List<BaseItemModel>();
		}
		return items.Where(i => i.Showcase && i.Quality == quality).ToList();
	}

	public AISetting GetAIData(string id)
	{
		AISetting setting;
		return _aiData.TryGetValue(id, out setting) ? setting : null;
	}

	public ArmorSetting GetArmorData(string id)
	{
		var armor = GetArmorByID(id);
		return armor == null ? null : armor.Setting;
	}

	/// <summary>
	/// The gun that unlocks at the player's current level, or null.
	/// </summary>
	public GunModel GetUnlockedGunOfPlayerLevel()
	{
		return _guns.FirstOrDefault(g => g.Showcase && g.UnlockLevel == GameManager.PlayerLevel);
	}

	#endregion

	#region Equipment

	/// <summary>
	/// The equipped guns, indexed by ItemTypes (0 primary, 1 secondary); null where none.
	/// </summary>
	public GunModel[] GetEquipedGuns()
	{
		return new[]
		{
			_guns.FirstOrDefault(g => g.IsEquiped && g.Type == ItemTypes.PrimaryWeapon),
			_guns.FirstOrDefault(g => g.IsEquiped && g.Type == ItemTypes.SecondaryWeapon),
		};
	}

	public ArmorModel GetEquipedArmor()
	{
		return _armors.FirstOrDefault(a => a.IsEquiped);
	}

	/// <summary>
	/// The allies in the two slots (index = slot - 1); null where a slot is empty.
	/// </summary>
	public AllyModel[] GetEquipedAllies()
	{
		var slots = new AllyModel[2];
		foreach (var ally in _allies.Where(a => a.IdxEquiped >= 1 && a.IdxEquiped <= slots.Length))
		{
			slots[ally.IdxEquiped - 1] = ally;
		}
		return slots;
	}

	public bool HasEquipedAlly()
	{
		return GetEquipedAllies().Any(a => a != null);
	}

	/// <summary>
	/// Equips a gun in place of the one of its type.
	/// </summary>
	public void Equip(GunModel gun)
	{
		foreach (var other in _guns.Where(g => g.Type == gun.Type))
		{
			other.IsEquiped = other == gun;
		}
	}

	public void Equip(ArmorModel armor)
	{
		foreach (var other in _armors)
		{
			other.IsEquiped = other == armor;
		}
	}

	/// <summary>
	/// Puts an ally in a slot (Null: the first free slot, else the first) or takes it out. Returns
	/// the 1-based slot, 0 when taken out.
	/// </summary>
	public int Equip(AllyModel ally, bool isEquiped, AllySlot slot)
	{
		if (!isEquiped)
		{
			ally.IdxEquiped = 0;
			return 0;
		}
		var slots = GetEquipedAllies();
		int index = slot != AllySlot.Null ? (int)slot : Array.IndexOf(slots, null) + 1;
		if (index <= 0)
		{
			index = 1;
		}
		var previous = slots[index - 1];
		if (previous != null && previous != ally)
		{
			previous.IdxEquiped = 0;
		}
		ally.IdxEquiped = index;
		return index;
	}

	/// <summary>
	/// The gun being tried in a weapon challenge.
	/// </summary>
	public GunModel TrialWeapon { get; set; }

	/// <summary>
	/// Takes the advance levels from the server's equipment records (ServerData.equipmentInstance).
	/// </summary>
	public void updateItemsAdvanceLevelFromEquipment()
	{
		if (ServerData.equipmentInstance == null)
		{
			return;
		}
		foreach (var equipment in ServerData.equipmentInstance)
		{
			if (equipment == null || equipment.advanceLevel <= 0)
			{
				continue;
			}
			BaseItemModel item = (BaseItemModel)GetGunByID(equipment.itemType) ?? (BaseItemModel)GetArmorByID(equipment.itemType) ?? GetAllyByID(equipment.itemType);
			if (item != null)
			{
				item.CurrentAdvancedLevel = equipment.advanceLevel;
			}
		}
	}

	#endregion
}
