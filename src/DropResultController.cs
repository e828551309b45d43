using System.Collections.Generic;
using GameDataEditor;
using UnityEngine;

/// <summary>
/// The drops on a result screen: one DropResultItem per reward item the server granted (icon,
/// amount, and its description on press); the other items are hidden, all of them when there is
/// no reward.
/// </summary>
public class DropResultController : MonoBehaviour
{
    public List<DropResultItem> Items;

    public void SetValue(MapReward reward)
    {
        var rewardItems = reward != null && reward.rewardItems != null ? reward.rewardItems : new List<RewardItem>();
        for (int i = 0; i < Items.Count; i++)
        {
            Items[i].gameObject.SetActive(i < rewardItems.Count);
            if (i >= rewardItems.Count)
            {
                continue;
            }
            var item = rewardItems[i];
            Items[i].icon.sprite = UGUIVariableSprites.Get(item.icon);
            Items[i].DropNumberLabel.text = "x" + item.max.ToString("N0");
            // A reward item carries the fields of its drop table row.
            Items[i].SetPopDesc(new GDEDropDataData { ItemType = item.itemType, ItemKey = item.key, Icon = item.icon, Desc = item.desc, Max = item.max });
        }
    }
}
