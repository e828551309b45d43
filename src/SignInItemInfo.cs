/*
 * Fills one row of a day-by-day reward list and keeps its day label current when the localization
 * event fires. The listener is added in Start and removed in OnDestroy.
 */
using UnityEngine;

public class SignInItemInfo : MonoBehaviour {

    public GameObject itemBg;
    public UILabel dayLabel;
    public SignInRewardItem[] rewardItems;
    public UIButton GotBtn;
    public UIButton GetButton;
    public UIButton GettingBtn;
    GameDataEditor.GDESevenDayRewardData itemReward;

	// Use this for initialization
	void Start () {
        Messenger.AddListener("FPSUILocalization", OnLocalize);
	}

    void OnDestroy () {
        Messenger.RemoveListener("FPSUILocalization", OnLocalize);
    }

    public void onItemClick()
    {
    }

    public void setValue(int index, GameDataEditor.GDESevenDayRewardData reward)
    {
        itemReward = reward;
        // All three buttons are hidden first, then only GettingBtn is shown again.
        GotBtn.gameObject.SetActive(false);
        GetButton.gameObject.SetActive(false);
        GettingBtn.gameObject.SetActive(false);

        // Even indexes show the background, giving alternating rows.
        int mNumber = index % 2;
        if (mNumber == 0)
        {
            itemBg.SetActive(true);
        }
        else
        {
            itemBg.SetActive(false);
        }

        dayLabel.text = Localization.Format("lb-day", reward.Day.ToString());
        GettingBtn.gameObject.SetActive(true);
        // Slots are fixed as diamonds, coins, then the configured item, so rewardItems needs at
        // least three entries.
        rewardItems[0].SetValue("gems", (int)ItemTypes.Item, reward.Diamonds);
        rewardItems[1].SetValue("coin", (int)ItemTypes.Item, reward.Coins);
        rewardItems[2].SetValue(reward.ItemName, reward.ItemType, reward.ItemAmount);
    }

    void OnLocalize() {
        // Before setValue runs there is no reward to format.
        if (itemReward != null) {
            dayLabel.text = Localization.Format("lb-day", itemReward.Day.ToString());
        }
    }
}
