/*
 * Customises NGUI drag-and-drop for defender cards. A list card spawns a clone that takes over the
 * touch in progress and becomes the object that is dragged, while the original is marked used on
 * the defense page. Cards placed in slots drag themselves. On release, a drop over a map slot
 * hands the ally and its old slot id to that slot, and any other drop removes the ally from its
 * old slot. The list status is then refreshed and the dragged object is destroyed.
 */
using UnityEngine;

public class JidiDragDropItem : UIDragDropItem
{
    public GameObject prefab;

    protected override void StartDragging()
    {
        // Cards made non-interactable by SetUsed cannot start a drag.
        if (!interactable) return;

        // Prevent things from being dragged twice
        if (!mDragging)
        {
            if (cloneOnDrag)
            {
                // The original no longer counts as pressed, because the press moves to the clone.
                mPressed = false;

                // Instantiate the dragged object
                GameObject clone = NGUITools.AddChild(transform.parent.gameObject, gameObject);
                clone.transform.localPosition = transform.localPosition;
                clone.transform.localRotation = transform.localRotation;
                clone.transform.localScale = transform.localScale;

                UIButtonColor bc = clone.GetComponent<UIButtonColor>();
                if (bc != null) bc.defaultColor = GetComponent<UIButtonColor>().defaultColor;

                // Re-assign the touch event listener. This emulates a 'OnPress(false), followed by a OnClick()' sequence.
                if (mTouch != null && mTouch.pressed == gameObject)
                {
                    mTouch.current = clone;
                    mTouch.pressed = clone;
                    mTouch.dragged = clone;
                    mTouch.last = clone;
                }

                JidiDefenderItem sodi = gameObject.GetComponent<JidiDefenderItem>();
                JidiDefenderItem sodi2 = clone.GetComponent<JidiDefenderItem>();
                // The clone carries the same ally and slot id, so its release handler knows where
                // the ally came from.
                sodi2.SetValue(sodi.Ally,sodi.SlotId);

                JidiDragDropItem sodi3 = clone.GetComponent<JidiDragDropItem>();
                sodi3.mTouch = mTouch;
                sodi3.mPressed = true;
                sodi3.mDragging = true;
                // The new clone is set up at once and put straight into dragging, because the drag
                // is already under way.
                sodi3.Start();
                sodi3.OnDragDropStart();

                if (UICamera.currentTouch == null)
                    UICamera.currentTouch = mTouch;

                // The original gives up the touch and is then sent messages that release its press
                // and hover.
                mTouch = null;

                // Send out the press message to release the dragged object
                UICamera.Notify(gameObject, "OnPress", false);
                UICamera.Notify(gameObject, "OnHover", false);

                UIManager.Instance.JidiDefenseViewPage.SetDefenderUsed(sodi.Ally.ID);
            }
            else
            {
                mDragging = true;
                OnDragDropStart();
            }
        }
    }

    /// <summary>
    /// Notification sent when the drag operation begins.
    /// </summary>
    protected override void OnDragDropStart()
    {
        base.OnDragDropStart();
    }

    /// <summary>
    /// Notification sent when the drag event gets released over some other drop target.
    /// </summary>
    protected override void OnDragDropRelease(GameObject surface)
    {
        JidiDefenderItem item = gameObject.GetComponent<JidiDefenderItem>();
        if (surface != null)
        {
            JidiMapSlotItem slot = surface.GetComponentInParent<JidiMapSlotItem>();
            if (slot != null)
            {
                // The slot receives the source slot id, which is -1 for a list card.
                slot.OnNewDefenerAdd(item.Ally, item.SlotId);
            }
            else
            {
                RemoveAllyFromSlot(item);
            }
        }
        else
        {
            RemoveAllyFromSlot(item);
        }

        // List status is refreshed after every release, and the dragged object is destroyed
        // whether or not it landed on a slot.
        UIManager.Instance.JidiDefenseViewPage.RefreshDefenderListStatus();

        NGUITools.Destroy(gameObject);
    }

    /// <summary>
    /// Only cards that came from a slot have anything to undo: the page's ally entry for that slot
    /// id is removed and the slot is redrawn. List cards (-1) change nothing.
    /// </summary>
    protected virtual void RemoveAllyFromSlot(JidiDefenderItem item)
    {
        if (item.SlotId != -1)
        {
            UIManager.Instance.JidiDefenseViewPage.CurrentSlotAllies.Remove(item.SlotId);
            UIManager.Instance.JidiDefenseViewPage.CurrentJidiMapItem.RefreshData(item.SlotId);
        }
    }
}
