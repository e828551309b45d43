/*
 * Popup for the first-purchase offer, driven by GameManager.FirstPayTag: 0 shows a purchase
 * button, 1 shows a claim button, and any other value shows the claimed label. Clicking either
 * sends the player to the IAP page or grants the bundle and sets the tag to -1.
 */
using UnityEngine;

public class FirstIAPPopup : BaseViewPage
{
	public UILabel buttonLabel;
	public UIButton clickButton;//需要控制显示隐藏

	/// <summary>
	/// Set when this popup opens the IAP page, so that page can tell where the visit came from.
	/// </summary>
	public static bool FirstIAPPopupToIAPViewPage;
	
	public void SetView(bool showButton = true)
	{
		if ( GameManager.FirstPayTag == 0 )
		{
			buttonLabel.text = Localization.Get("lb-purchase");
			// showButton affects only tag 0; the claimable and claimed states always show the
			// button.
			clickButton.gameObject.SetActive(showButton);
		}
		else if(GameManager.FirstPayTag == 1)
		{
			buttonLabel.text = Localization.Get("lb-daily-receive");
			clickButton.gameObject.SetActive(true);
		}
		else
		{
			buttonLabel.text = Localization.Get("lb-daily-received");
			clickButton.gameObject.SetActive(true);
		}
	}

	public void OnBtnCloseClick()
	{
		UIManager.Instance.ClosePopPage(this);
	}

	public void OnBtnShopClick()
	{
        if ( GameManager.FirstPayTag == 0 )
        {
            UIManager.Instance.ClosePopPage(this);
            UIManager.Instance.TranslatePage(UIManager.Instance.MainPage, UIManager.Instance.IapViewPage);
            FirstIAPPopupToIAPViewPage = true;
        }
        else if (GameManager.FirstPayTag == 1)
        {
            GameManager.PlusOrMinusPlayerCash(10000);			
			// If gun "32" is already owned, it gets 5 fragments instead; otherwise it is unlocked
			// and counted toward the main weapon mission.
			if (ItemsDataBase.Instance.GetGunByID("32").IsPurchased) {
				ItemsDataBase.Instance.GetGunByID ("32").CurrentFragments += 5;
			} else {
				ItemsDataBase.Instance.GetGunByID ("32").IsPurchased = true;
				MissionController.Instance.Collect (MissionController.MissionGroup.Main,MissionController.MissionName.Weapon,1);	
			}

            ItemsDataBase.Instance.GetItem("Decelerate").ItemsStock += 2;
            ItemsDataBase.Instance.GetItem("RPG").ItemsStock += 2;
            // With -1, later clicks match neither branch, and SetView then shows the claimed
            // label.
            GameManager.FirstPayTag = -1;

			SetView();
        }
	}
}
