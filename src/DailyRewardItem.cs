/*
 * Displays one daily reward cell from a GDEDailyRewardData record: the amount, the icon and a
 * frame sprite that depends on the reward kind. Fragment rewards take their icon from the monthly
 * reward pool instead of from the record. Pressing and releasing show and hide the item tooltip. A
 * click is forwarded to whatever onClick handler the owner assigned.
 */
using GameDataEditor;
using UnityEngine;

public class DailyRewardItem : MonoBehaviour
{

    public UISprite Icon;
    public UILabel nameLabel;
    public UILabel amountLabel;
    public UILabel doubleLabel;
    public UILabel vipLevelLabel;


    public GameObject receiveTag;
    public GameObject selectTag;
    public GameObject doubleGroup;

    public GameObject DailyReddot;
    public GameObject ItemGroup;
    public UISprite bg;

    public UIButton clickButton;

    public GDEDailyRewardData Data { get; private set; }
    public int Month { get; private set; }

    private string itemName;
    private int itemType;

    public void SetValue(GDEDailyRewardData data, int month)
    {
        Data = data;
        Month = month;
        itemName = data.ItemName;
        itemType = data.ItemType;
        // Pools run from 1 to 14 and cycle with the month; for example month 13 gives pool 14 and
        // month 15 gives pool 2.
        var pool = month%14+1;
        // For fragments the icon comes from the pool's reward, not from the record's ItemName.
        if (data.ItemKey.Equals("Fragment"))
        {
            var d = ItemsDataBase.Instance.GetMonthRewardByMonthId(pool);
            amountLabel.text = "x" + data.RewardAmount.ToString("N0");
            bg.spriteName = "suipiankuang";
            Icon.spriteName = d.ItemName;
            Icon.MakePixelPerfect();
        }
        else
        {
            amountLabel.text = "x" + data.RewardAmount.ToString("N0");
            // Item, exp and undefined kinds get the plain item frame; every other kind gets the
            // other frame.
            switch ((ItemTypes) itemType)
            {
                case ItemTypes.Item:
                case ItemTypes.Exp:
                case ItemTypes.Undefine:
                    bg.spriteName = "daojukuang";
                    break;
                default:
                    bg.spriteName = "qiangxiaohuobankuang";
                    break;
            }
            Icon.spriteName = data.ItemName;
            Icon.MakePixelPerfect();
        }
        // The double badge is always hidden after SetValue.
        doubleGroup.SetActive(false);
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
        // The tooltip title is the raw item name, not a localized one, and the description is a
        // fixed string.
        UIManager.Instance.showItemView(this.gameObject.transform, itemName, "收集碎片，进阶装备");
    }
    public void ItemRelease()
    {
        DEBUG.Log("Release");
        UIManager.Instance.hideItemView();
    }

    public System.Action<DailyRewardItem> onClick;

    /// <summary>
    /// NGUI calls OnClick on this object when it is clicked. Nothing happens if no handler has been
    /// assigned.
    /// </summary>
    void OnClick()
    {
        if (onClick != null)
        {
            onClick.Invoke(this);
        }
    }
}
