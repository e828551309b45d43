/*
 * Switches the shared top bar between its main-page look and its other-page look when a primary
 * page starts showing. A moment later it slides the bar in with a UITweenSpecial on the bar's own
 * object. Hiding plays that tween backwards, then turns both halves back on.
 */
using UnityEngine;

public class BasePrimaryViewPage : BaseViewPage
{
    [HideInInspector]
    public ShopBarItem TopBarItem;

    public override void BeginShow()
    {
        base.BeginShow();

        TopBarItem = UIManager.Instance.TopBarItem;
        if (this is MainPage)
        {
            TopBarItem.MainItem.SetActive(true);
            TopBarItem.OtherItem.SetActive(false);
        }
        else
        {
            TopBarItem.MainItem.SetActive(false);
            TopBarItem.OtherItem.SetActive(true);
        }

        // Invoke finds ShowTopBar only by this name string, so renaming the method silently stops
        // the bar animating. The short delay lets the active-state changes above take effect
        // first.
        Invoke("ShowTopBar", 0.01f);
    }

    private void ShowTopBar()
    {
        var uiTweenSpecial = GetTopBarUITweenSpecial();
        uiTweenSpecial.Play(true, () => { });
    }

    public override void OnHide()
    {
        var uiTweenSpecial = GetTopBarUITweenSpecial();
        uiTweenSpecial.Play(false, () =>
        {
            TopBarItem.MainItem.SetActive(true);
            TopBarItem.OtherItem.SetActive(true);
        });

        base.OnHide();
    }

    private UITweenSpecial GetTopBarUITweenSpecial()
    {
        // OnHide can reach this before BeginShow has set TopBarItem, so it is fetched here as
        // well.
        if (TopBarItem == null)
            TopBarItem = UIManager.Instance.TopBarItem;
        var uiTweenSpecial = TopBarItem.gameObject.GetComponent<UITweenSpecial>();
        if (uiTweenSpecial == null)
            uiTweenSpecial = TopBarItem.gameObject.AddComponent<UITweenSpecial>();
        uiTweenSpecial.Initialize();
        return uiTweenSpecial;
    }
}
