/*
 * Fills each PrepareInfoItem in order from the database item list, using PName for both the
 * localized name and the icon. The list must be at least as long as Items.
 */
using UnityEngine;

public class PrepareItem : MonoBehaviour
{
    public PrepareInfoItem[] Items;
    public void SetValue()
    {
        var items = ItemsDataBase.Instance.GetAllItems();
        for (int i = 0; i < Items.Length; i++)
        {
            Items[i].SetValue(Localization.Get(items[i].PName),
               items[i].PName,
               items[i].ItemsStock.ToString(),
               i);
        }
    }

    public void OnItemClick()
    {
        UIManager.Instance.PrepareViewPage.OnWeaponClick(ItemTypes.Item);
    }

}
