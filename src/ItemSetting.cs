/*
 * Adds a prefab path to generated item data and can reset an instance into a revive item under a
 * given key.
 */
using GameDataEditor;

public class ItemSetting : GDEItemData
{

	public string PrefabPath
	{
		get { return string.Format("Items/_Models/{0}", PrefabName); }
	}

	public void SetReviveItem(string key)
	{
		_key = key;
		PrefabName = "Revive";
		Scale = 300;
		Showcase = true;
		Stock = 0;
		EName = "Revive";
		Disabled = false;
		CashPrice = 0;
		UnlockLevel = 0;
	}
	
}
