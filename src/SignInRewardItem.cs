/*
 * Shows one reward as an icon, an amount and a frame. While the reward is pressed, it asks the UI
 * manager to show details for the stored item name.
 */
using UnityEngine;

public class SignInRewardItem : MonoBehaviour {

    public UISprite Icon;
    public UILabel nameLabel;
    public UILabel amountLabel;
    public GameObject ItemGroup;
    public UISprite bg;

    string itemName;
    public void SetValue(string dropName, int type, int amount)
    {
        itemName = dropName;
        // A null or empty name hides the icon, but the amount and frame are still set.
        if (string.IsNullOrEmpty(dropName))
        {
            Icon.gameObject.SetActive(false);
        }
        else
        {
            Icon.gameObject.SetActive(true);
            Icon.spriteName = dropName;
            Icon.MakePixelPerfect();
        }
        // N0 adds group separators, e.g. 1500 shows as x1,500 under an English culture.
        amountLabel.text = "x" + amount.ToString("N0");

        ItemTypes it = (ItemTypes)type;
        switch (it) {
            case ItemTypes.Item:
            case ItemTypes.Exp:
            case ItemTypes.Undefine:
                bg.spriteName = "daojukuang";
                break;
            default:
                // Other types pick their frame by amount: exactly 1 uses one sprite, and any other
                // amount uses the second.
                bg.spriteName = amount == 1 ? "qiangxiaohuobankuang" : "suipiankuang";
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
        DEBUG.Log("Press");
        UIManager.Instance.showItemView(gameObject.transform, itemName, "收集碎片，进阶装备");
    }

    public void ItemRelease()
    {
        DEBUG.Log("Release");
        UIManager.Instance.hideItemView();
    }
}
