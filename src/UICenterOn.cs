using UnityEngine;

/// <summary>
/// Centers the parent scroll view (panel) on the child object the collider of which is beneath the mouse.
/// </summary>

public class UICenterOn : MonoBehaviour
{
    private UICenterOn bindCenterOn;

    /// <summary>
    /// When bound, this item's Execute defers wholly to the other instance, so a tap here centers
    /// that one instead.
    /// </summary>
    public void Init(UICenterOn bind = null)
    {
        bindCenterOn = bind;
    }

    public void Execute()
    {
        if (bindCenterOn != null)
        {
            bindCenterOn.Execute();
            return;
        }
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        // Only a clipped panel can scroll, so unclipped panels are left unmoved.
        if (panel != null && panel.clipping != UIDrawCall.Clipping.None)
        {
            UIScrollView drag = panel.GetComponent<UIScrollView>();

            // Figure out the difference between the chosen child and the panel's center in local coordinates

            Vector3 localCenter = -panel.cachedTransform.InverseTransformPoint(transform.position);

            // An axis the scroll view cannot move keeps the panel's current position, so centering
            // moves only along scrollable axes.
            if (!drag.canMoveHorizontally) localCenter.x = panel.cachedTransform.localPosition.x;
            if (!drag.canMoveVertically) localCenter.y = panel.cachedTransform.localPosition.y;
            SpringPanel.Begin(panel.cachedGameObject, localCenter, 6f);
        }
    }

    void OnClick() { Execute(); }
}
