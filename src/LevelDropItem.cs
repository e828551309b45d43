/*
 * Shows one possible drop of a level, or a sweep result with its amount, as an icon and a label
 * inside a frame chosen by the item type. An empty icon name hides the icon and clears the label.
 * The stored name and type drive ItemPress, which picks the tooltip's title and description keys
 * by type, and ItemRelease hides the tooltip again.
 */
using UnityEngine;

public class LevelDropItem : MonoBehaviour 
{
	/// <summary>
	/// Frame sprite names: the first is for plain items, the second for fragments and every other
	/// type.
	/// </summary>
	public const string ItemBG = "daojukuang";
	public const string FragmentBG = "suipiankuang";

    public UISprite Icon;
    public UILabel Name;
    public GameObject ItemGroup;
    public UISprite bg;

    private string itemName;
    private int itemType;

    public void SetValue(string icon, string dropName,int type)
    {
		// The icon name doubles as the item name used for the localization lookups in ItemPress.
		itemName = icon;
        itemType = type;
        if(string.IsNullOrEmpty(icon))
        {
            Icon.gameObject.SetActive(false);
            Name.text = string.Empty;
        }
        else
        {
            Icon.gameObject.SetActive(true);
            Icon.spriteName = icon;
            Icon.MakePixelPerfect();
            // The drop list shows the localized name, while SetSweepValue shows the amount here
            // instead.
            Name.text = Localization.Get(icon);
        }
		// Item, exp and undefined types get the item frame; every other type gets the fragment
		// frame.
		switch ((ItemTypes)type )
		{
		case ItemTypes.Item:
		case ItemTypes.Exp:
		case ItemTypes.Undefine:
			bg.spriteName=ItemBG;
			break;
		default:
			bg.spriteName=FragmentBG;	
			break;
		}

    }

    public void SetSweepValue(string icon, string dropName, int amount, int type)
    {
        itemName = icon;
        itemType = type;
        if (string.IsNullOrEmpty(icon))
        {
            Icon.gameObject.SetActive(false);
            Name.text = string.Empty;
        }
        else
        {
            Icon.gameObject.SetActive(true);
            Icon.spriteName = icon;
            Icon.MakePixelPerfect();
            // For example, an amount of 1500 shows "x1,500" under a culture that uses comma
            // grouping.
            Name.text = "x"+amount.ToString("N0");
        }
        switch ((ItemTypes)type)
        {
            case ItemTypes.Item:
            case ItemTypes.Exp:
            case ItemTypes.Undefine:
                bg.spriteName = ItemBG;
                break;
            default:
                bg.spriteName = FragmentBG;
                break;
        }

    }
    public void hide()
    {
        ItemGroup.SetActive(false);
    }
    public void show()
    {
        ItemGroup.SetActive(true);
    }

    public void ItemPress()
    {
        // Types 4 and 5 build their description key from the item name. Types 0 to 3 add the
        // fragment suffix to the title and use one shared description per kind: primary,
        // secondary, armor and ally. Any other type shows no tooltip.
        if (itemType == 4)
        {
            UIManager.Instance.showItemView(this.gameObject.transform, Localization.Get(itemName), Localization.Get("item-desc-" + itemName));
        }
        else if (itemType == 5)
        {
            UIManager.Instance.showItemView(this.gameObject.transform, Localization.Get(itemName), Localization.Get(itemName+"-desc"));
        }
        else if (itemType == 0)
        {
            UIManager.Instance.showItemView(this.gameObject.transform, Localization.Get(itemName)+" "+Localization.Get("wh-lbl-FragmentEnd"), Localization.Get("wh-lbl-PrimaryFragmentDesc"));
        }
        else if (itemType == 1)
        {
            UIManager.Instance.showItemView(this.gameObject.transform, Localization.Get(itemName) + " " + Localization.Get("wh-lbl-FragmentEnd"), Localization.Get("wh-lbl-SecondaryFragmentDesc"));
        }
        else if (itemType == 2)
        {
            UIManager.Instance.showItemView(this.gameObject.transform, Localization.Get(itemName) + " " + Localization.Get("wh-lbl-FragmentEnd"), Localization.Get("wh-lbl-ArmorFragmentDesc"));
        }
        else if(itemType == 3)
        {
            UIManager.Instance.showItemView(this.gameObject.transform, Localization.Get(itemName) + " " + Localization.Get("wh-lbl-FragmentEnd"), Localization.Get("wh-lbl-AllyFragmentDesc"));
        }
    }
    public void ItemRelease()
    {
        // Paired with ItemPress, so the tooltip is visible only while the item is held.
        UIManager.Instance.hideItemView();
    }
}
