/*
 * Shows one ally as a draggable defender card and reports clicks to the defense page. A SlotId of
 * -1 marks a list card, which keeps its drag settings. Any other slot id marks a card placed on a
 * map slot; that card is dragged itself, with no clone and no restriction. SetUsed greys the icon
 * and turns off dragging.
 */
using UnityEngine;

public class JidiDefenderItem : MonoBehaviour
{
    public UISprite Icon;
    public UILabel LevelLabel;
    public AllyModel Ally;
    public int SlotId=-1;

    public void SetValue(AllyModel ally,int slotId)
    {
        SlotId = slotId;
        Ally = ally;
        Icon.spriteName = ally.PName;
        LevelLabel.text = "Lv:"+ally.CurrentDamageLevel;
        if (SlotId != -1)
        {
            JidiDragDropItem jddi=GetComponent<JidiDragDropItem>();
            jddi.cloneOnDrag = false;
            jddi.restriction = UIDragDropItem.Restriction.None;
        }
        
    }

    public void OnClick()
    {
        UIManager.Instance.JidiDefenseViewPage.SetAllyDesc(Ally);
    }

    public void SetUsed(bool isUsed)
    {
        JidiDragDropItem jddi = GetComponent<JidiDragDropItem>();
        jddi.interactable = !isUsed;
        if (isUsed)
        {
            Icon.color = Color.gray;
        }
        else
        {
            Icon.color = Color.white;
        }
    }
}
