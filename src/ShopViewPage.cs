using UnityEngine;

/// <summary>
/// Shop popup that can only be closed.
/// </summary>
public class ShopViewPage : BaseViewPage
{
    /// <summary>
    /// Raises the close button click event.
    /// </summary>
    public void OnBtnCloseClick()
    {
        UIManager.Instance.ClosePopPage(this);
    }
}
