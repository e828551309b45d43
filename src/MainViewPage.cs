/*
 * Main view buttons: play switches to the map page, and settings opens the settings popup.
 */
using UnityEngine;

public class MainViewPage : BaseViewPage
{
    public void OnBtnPlayClick()
    {
        UIManager.Instance.TranslatePage(this, UIManager.Instance.MapViewPage);
    }

    public void OnBtnSettingClick()
    {
        UIManager.Instance.OpenPopPage(UIManager.Instance.SettingViewPage);
    }
}
