/*
 * Shared base for shop items. It holds purchase, fragment and advanced-level state and stores each
 * change through xDataPrefs in the Items category. Each key is ID followed by a property name.
 * Subclasses supply ID and the values that come from their settings. Init must run before any
 * write is stored.
 */
using System;
using System.Linq;

[Serializable]
public abstract class BaseItemModel
{
	protected ItemTypes type;
	protected bool isInited;
	protected int currentFragments;
	protected int maxLevelFragments;
	protected bool isPurchased;

	/// <summary>
	/// The default display scale, which the conversion operators overwrite from the setting.
	/// </summary>
	private float scale = 300f;

	protected int currentAdvancedLevel = 1;
	
	protected BaseItemModel()
	{
	}

	public abstract string ID{ get; }

	public abstract bool Showcase{ get; }

	public abstract string PName{ get; }

	public abstract string EName{ get; }

	public string CName
	{
		// Removes spaces and hyphens, so M4-A1 Carbine becomes M4A1Carbine.
		get { return EName.Replace(" ", string.Empty).Replace("-", string.Empty); }
	}
	
	public string LocalizedName
	{
		get { return Localization.Get(PName); }
	}

	public virtual ItemTypes Type
	{
		get { return type; }
		set { type = value; }
	}

	public abstract int CashPrice{ get; }

	public int DiamondPrice
	{
		get { return 0; }
	}
	
	public int DiscountDiamondPrice
	{
		get { return 0; }
	}

	public abstract int Fragments{ get; }

	public abstract int Quality{ get; }

	public abstract int UnlockLevel{ get; }

	public abstract int MaxLevel{ get; }

	public int MaxUpgradeLevel
	{
		// The level cap is the lower of the item's MaxLevel and the player's level.
		get { return Math.Min(MaxLevel, (int)GameManager.PlayerLevel); }
	}
	
	public float Scale
	{
		get { return scale; }
		set { scale = value; }
	}
	
	public virtual int CurrentFragments
	{
		get { return currentFragments; }
		set
		{
			// Saves only on a change. The sound plays only when the count grows, so spending
			// fragments is silent.
			if (currentFragments != value)
			{
				if (value > currentFragments)
				{
					Audios.PlayRewardSound();
				}
				currentFragments = value;
				SavePropertie("CurrentFragments", currentFragments);
			}
		}
	}
	
	public virtual int CurrentAdvancedLevel
	{
		get { return currentAdvancedLevel; }
		set
		{
			if (currentAdvancedLevel != value)
			{
				if (value > currentAdvancedLevel)
				{
					Audios.PlayRewardSound();
				}
				
				currentAdvancedLevel = value;
				
				SavePropertie("AdvancedLevel", currentAdvancedLevel);
			}
		}
	}
	
	public abstract int MaxAdvancedLevel { get;}
	
	public virtual int MaxLevelFragments
	{
		get
		{
			// The result is cached once it is nonzero; a zero result is recomputed on every read.
			if (maxLevelFragments == 0)
			{
				maxLevelFragments = CaculateGunProperties.CaculateFragments(MaxAdvancedLevel, Fragments, Quality, Type);
			}
			return maxLevelFragments;
		}
	}
	
	public virtual int NextLevelFragments
	{
		get
		{
			// Gives 0 at or above MaxAdvancedLevel; otherwise gives the fragment cost of the next
			// advanced level.
			return CurrentAdvancedLevel >= MaxAdvancedLevel ? 0 : CaculateGunProperties.CaculateFragments(CurrentAdvancedLevel + 1, Fragments, Quality, Type);
		}
	}
	
	public bool IsPurchased
	{
		get { return isPurchased; }
		set
		{
			// Purchase only moves from false to true, so setting false afterwards is ignored.
			if (!isPurchased  && isPurchased != value)
			{
				isPurchased = value;

				SavePropertie("IsPurchased", isPurchased);

				Audios.PlayRewardSound();
			}
		}
	}

	public virtual void Init()
	{
		if (isInited)
		{
			return;
		}
		
		isInited = true;
	}

	protected void SavePropertie(string propertieName, object value)
	{
		// Writes made before Init are dropped, so values set before initialization are not stored.
		if (!isInited)
		{
			return;
		}
		
		// The key joins ID and the property name, so ID ak with AdvancedLevel gives
		// akAdvancedLevel. LoadPropertie reads the same key.
		xDataPrefs.Set("Items", ID + propertieName, value);
	}

	protected T LoadPropertie<T>(string propertieName, T defaultValue)
	{
		return xDataPrefs.Get("Items", ID + propertieName, defaultValue);
	}
}
