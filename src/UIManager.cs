using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The UI scene's page stack: one page shows at a time, TranslatePage keeps the way back for
/// BackPage, and pop pages show over the current page. Pages are the BaseViewPage objects under
/// this one, found by their class.
/// </summary>
public partial class UIManager : MonoBehaviour
{
    public static UIManager Instance { get; private set; }

    /// <summary>Covers the UI while a server call runs.</summary>
    public GameObject WaitingMask;

    /// <summary>Behind pop pages; a click on it closes the top pop page while clicks are allowed.</summary>
    public GameObject PopMask;

    public ItemPopup ItemView;

    public ShopBarItem TopBarItem;

    private readonly Stack<BaseViewPage> _history = new Stack<BaseViewPage>();
    private readonly List<BaseViewPage> _popPages = new List<BaseViewPage>();
    private bool _maskClick = true;
    private int _waiting;

    public BaseViewPage CurrentViewPage { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        if (WaitingMask) WaitingMask.SetActive(false);
        if (PopMask) PopMask.SetActive(false);
        BaseViewPage start = null;
        StartPage(ref start);
        if (start != null)
        {
            TranslatePage(null, start);
        }
    }

    partial void StartPage(ref BaseViewPage page);

    private void OnDestroy()
    {
        if (Instance == this) Instance = null;
    }

    private T Page<T>() where T : Component
    {
        return GetComponentInChildren<T>(true);
    }

    /// <summary>Hides from, shows to and remembers from for BackPage.</summary>
    public void TranslatePage(BaseViewPage from, BaseViewPage to)
    {
        if (to == null || to == from) return;
        if (from != null)
        {
            from.Hide();
            _history.Push(from);
        }
        CurrentViewPage = to;
        to.Show();
    }

    /// <summary>Goes back to the page shown before the current one.</summary>
    public void BackPage()
    {
        if (_history.Count == 0) return;
        var back = _history.Pop();
        if (CurrentViewPage != null) CurrentViewPage.Hide();
        CurrentViewPage = back;
        back.Show();
    }

    public void OpenPopPage(BaseViewPage page)
    {
        if (page == null) return;
        _popPages.Remove(page);
        _popPages.Add(page);
        if (PopMask) PopMask.SetActive(true);
        page.Show();
    }

    public void ClosePopPage(BaseViewPage page)
    {
        if (page == null) return;
        _popPages.Remove(page);
        if (PopMask) PopMask.SetActive(_popPages.Count > 0);
        page.Hide();
    }

    /// <summary>The mask's click handler: closes the top pop page when allowed.</summary>
    public void OnMaskClick()
    {
        if (_maskClick && _popPages.Count > 0) ClosePopPage(_popPages[_popPages.Count - 1]);
    }

    public void SetMaskClickTrue()
    {
        _maskClick = true;
    }

    public void SetMaskClickFalse()
    {
        _maskClick = false;
    }

    public void WaitingBegin()
    {
        _waiting++;
        if (WaitingMask) WaitingMask.SetActive(true);
    }

    public void WaitingEnd()
    {
        _waiting = Mathf.Max(0, _waiting - 1);
        if (WaitingMask && _waiting == 0) WaitingMask.SetActive(false);
    }

    public void showItemView(Transform item, string title, string desc)
    {
        if (ItemView == null) return;
        ItemView.gameObject.SetActive(true);
        ItemView.showView(item, title, desc);
    }

    public void hideItemView()
    {
        if (ItemView != null) ItemView.hideView();
    }
}
