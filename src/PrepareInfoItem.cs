/*
 * Shows one item's name, stock and icon; the stored index lets a click open that item on the
 * prepare page through OnWeaponClick with ItemTypes.Item.
 */
using UnityEngine;

public class PrepareInfoItem : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel NumberLabel;
    public UISprite ItemIcon;
    private int itemIndex;

    public void SetValue(string iname, string icon, string number, int index)
    {
        NameLabel.text = iname;
        NumberLabel.text = number;
        ItemIcon.spriteName = icon;
        itemIndex = index;
    }

    public void OnItemClick()
    {
        UIManager.Instance.PrepareViewPage.OnWeaponClick(ItemTypes.Item, itemIndex);
    }
}
