/*
 * Settings popup. Each language handler sets Localization.language to a fixed name and broadcasts
 * "FPSUILocalization" so that listeners can relabel. The shop button closes the popup and then
 * moves whatever page is current to the IAP page.
 */
using UnityEngine;

public class SettingViewPage : BaseViewPage
{
    public GameObject tranditionalBtn;
    public GameObject googleplayBtn;

    // Use this for initialization
    private void Start()
    {
        tranditionalBtn.SetActive(true);

    }

    public void OnBtnCloseClick()
    {
        UIManager.Instance.ClosePopPage(this);
    }

    public void onChangeLanguageCH()
    {
        Localization.language = "Chinese";
        Messenger.Broadcast("FPSUILocalization");

    }

    public void onChangeLanguageCH_Traditional()
    {
        Localization.language = "Chinese_Traditional";
        Messenger.Broadcast("FPSUILocalization");

    }

    public void onChangeLanguageEN()
    {
        Localization.language = "English";
        Messenger.Broadcast("FPSUILocalization");

    }

    public void OnBtnShopClick()
    {
        UIManager.Instance.ClosePopPage(this);
        UIManager.Instance.TranslatePage(UIManager.Instance.CurrentViewPage, UIManager.Instance.IapViewPage);
    }
}
