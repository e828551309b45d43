/*
 * A rules pop-up that only closes itself through UIManager.
 */
using UnityEngine;

public class PVPRulesPopPage : BaseViewPage
{
    public void OnCloseBtnClick()
    {
        UIManager.Instance.ClosePopPage(this);
    }
}
