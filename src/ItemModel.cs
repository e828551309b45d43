/*
 * Models a consumable shop item whose only stored state is its stock count. Level, advanced level,
 * fragments and quality are fixed values. Use spends one unit from stock, or hands the callback to
 * a diamond purchase when stock is empty.
 */
using System;

[Serializable]
public class ItemModel : BaseItemModel
{
	private string _description = string.Empty;
	
	public ItemModel ()
	{
	}
	
	#region Common Properties
	
	public string Description
	{
		get { return _description; }
		set { _description = value; }
	}

	/// <summary>
	/// Defaults to 1, and loading keeps 1 when no stored value exists.
	/// </summary>
	private int _itemsStock = 1;
	
	public int ItemsStock
	{
		get { return _itemsStock; }
		set
		{
			// Unlike the base setters, this one saves on every assignment, even an unchanged
			// value. The sound plays only when stock grows.
			if (value > _itemsStock)
			{
				Audios.PlayRewardSound();
			}
			
			_itemsStock = value;
			SavePropertie("ItemsStock", _itemsStock);
		}
	}
	
	public override ItemTypes Type
	{
		get { return ItemTypes.Item; }
	}
	
	#endregion
	
	public override void Init()
	{
		if (isInited)
		{
			return;
		}
		
		isInited = true;
		
		LoadProperties();
	}
	
	#region Weapon Data Model
	
	public override string ID
	{
		get { return Setting.Key; }
	}
	
	public override bool Showcase
	{
		get { return Setting.Showcase; }
	}
	
	public override string PName
	{
		get { return Setting.PrefabName != null ? Setting.PrefabName.Trim() : string.Empty; }
	}
	
	public override string EName
	{
		get {  return Setting.EName != null ? Setting.EName.Trim() : string.Empty; }
	}
	
	public override int MaxLevel
	{
		get { return 1; }
	}
	
	public override int Fragments
	{
		get { return 0; }
	}
	
	public override int Quality
	{
		get { return 0; }
	}
	
	public override int UnlockLevel
	{
		get { return Setting.UnlockLevel; }
	}
	
	public override int CashPrice
	{
		get { return Setting.CashPrice; }
	}
	#endregion
	
	public override int MaxAdvancedLevel
	{
		get { return 1; }
	}

	public void LoadProperties()
	{
		// Assigns the field directly, so loading neither plays a sound nor writes back.
		_itemsStock = LoadPropertie("ItemsStock", _itemsStock);
	}

	public ItemSetting Setting{ get; protected set;}

	public enum ItemName
	{
		Revive,
		Gatling,
		Decelerate
	}

	public void Use(Action<bool> action)
	{
		// The callback gets true when stock covers the use. Otherwise
		// GameManager.PurchaseWithDiamond receives the callback and decides the outcome.
		if (ItemsStock > 0)
		{
			ItemsStock -= 1;
			action(true);
		}
		else
		{
			GameManager.PurchaseWithDiamond(DiamondPrice, action);
		}
	}

	public static implicit operator ItemModel(ItemSetting setting)
	{
		return new ItemModel
		{
			Setting = setting,
			Scale = setting.Scale,
			Description = string.Empty,
		};
	}
}
