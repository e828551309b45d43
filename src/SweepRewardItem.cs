/*
 * Fills one result panel of a sweep, with up to eight drop slots. SetValue only displays a
 * MapReward, while SetReward also credits what it shows to the player's diamonds, item stock,
 * fragments and experience. In both methods unused slots are hidden and NoDrop shows when no slot
 * is filled, so DropItems must hold at least eight entries.
 */
using UnityEngine;
using SimpleJSON;

public class SweepRewardItem : MonoBehaviour {

    public UILabel TitleLabel;
    public UILabel EXPLabel;
    public UILabel GoldLabel;
    public UILabel DiamondLabel;
    public LevelDropItem[] DropItems;
    public GameObject NoDrop;
	
    public void SetValue(int currentTimes, long exp, long gold, long diamond, MapReward reward)
    {
        TitleLabel.text = string.Format(Localization.Get("sweep-battle-times-title"), currentTimes);
        EXPLabel.text = exp.ToString();
        GoldLabel.text = gold.ToString();
        DiamondLabel.text = diamond.ToString();

        int index = 0;
        
        if (reward.rewardItems != null)
        {
            int count = reward.rewardItems.Count;
            // Entries past the eighth are not shown.
            for (int i = 0; i < count && i < 8; i++)
            {
                DropItems[index].show();
                RewardItem rItem = reward.rewardItems[i];
                DropItems[index].SetSweepValue(rItem.icon, rItem.desc, rItem.max, rItem.itemType);
                index++;
            }
        }
        for (int k = index; k < 8; k++)
        {
            DropItems[k].hide();
        }

        NoDrop.SetActive(index == 0);
    }

    public void SetReward(int currentTimes, long exp, long gold, System.Collections.Generic.List<GameDataEditor.GDEDropDataData> RewardItems)
    {
        TitleLabel.text = string.Format(Localization.Get("sweep-battle-times-title"), currentTimes);
        EXPLabel.text = exp.ToString("N0");
        GoldLabel.text = gold.ToString("N0");
        // Reset so that a sweep without a diamond entry shows zero.
        DiamondLabel.text = "0";

        int index = 0;
        // Only the first eight entries are read, and diamond entries take no slot. E.g. nine
        // entries with one diamond entry fill seven slots, and the ninth entry is neither shown
        // nor credited.
        for (var i = 0; i < 8; i++)
        {
            if(i < RewardItems.Count)
            {
                // ItemType -1 marks diamonds: the amount is added to the player and shown in the
                // label. If several such entries occur, all are added but the label keeps the
                // last.
                if(RewardItems[i].ItemType == -1) 
                {
					DiamondLabel.text = RewardItems[i].Max.ToString("N0");
                    GameManager.PlusOrMinusPlayerDiamond(RewardItems[i].Max);
                } 
                else 
                {
                    DropItems[index].show();
                    GameDataEditor.GDEDropDataData dataDropItem = RewardItems[i];
                    DropItems[index].SetSweepValue(dataDropItem.Icon, dataDropItem.Desc, dataDropItem.Max, dataDropItem.ItemType);
                    index++;
                    DEBUG.Log("RewardItems[i].ItemKey is:" + RewardItems[i].ItemKey);
                    switch ((ItemTypes)RewardItems[i].ItemType) {
                        case ItemTypes.Item:
                            // Items are found by their icon name, and unknown ones are skipped
                            // without credit.
                            if(ItemsDataBase.Instance.GetItem(RewardItems[i].Icon) != null)
                                ItemsDataBase.Instance.GetItem(RewardItems[i].Icon).ItemsStock += RewardItems[i].Max;
						break;
                    case ItemTypes.PrimaryWeapon:
                    case ItemTypes.SecondaryWeapon:
						// Weapons, allies and armor gain Max fragments, looked up by ItemKey.
						ItemsDataBase.Instance.GetGunByID(RewardItems[i].ItemKey).CurrentFragments += RewardItems[i].Max;
						break;
					case ItemTypes.Ally:
						ItemsDataBase.Instance.GetAllyByID(RewardItems[i].ItemKey).CurrentFragments += RewardItems[i].Max;
						break;
					case ItemTypes.Armor:
						ItemsDataBase.Instance.GetArmorByID(RewardItems[i].ItemKey).CurrentFragments += RewardItems[i].Max;
						break;
                    case ItemTypes.Exp:
						// The key sets the experience per unit, e.g. exp_20 with Max 3 adds 60.
						switch (RewardItems[i].ItemKey) {
							case "exp_10":
								GameManager.PlusPlayerExp(10 * RewardItems[i].Max, () => {
									DEBUG.Log("Plus play exp 10");
								});
							break;
							case "exp_20":
								GameManager.PlusPlayerExp(20 * RewardItems[i].Max, () => {
									DEBUG.Log("Plus play exp 20");
								});
							break;
							case "exp_50":
								GameManager.PlusPlayerExp(50 * RewardItems[i].Max, () => {
									DEBUG.Log("Plus play exp 50");
								});
							break;
							default:
								break;
                            }
                        break;
                    default:
                        break;
                    }
				}
			}
        }

        DEBUG.Log ("Item index is:" + index);
        for (var i = index; i < 8; i++)
        {
            DropItems[i].hide();
        }

        NoDrop.SetActive(index == 0);
	}
}
