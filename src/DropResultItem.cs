/*
 * Shows one drop result entry with a description popup that opens while the entry is pressed.
 * SetPopDesc stores the drop data, fills the name and description texts from localization keys
 * chosen by the item type, and hides the popup. OnItemDown opens the popup only once non-null data
 * is stored, and OnItemUp closes it.
 */
using UnityEngine;
using UnityEngine.UI;
using GameDataEditor;

public class DropResultItem : MonoBehaviour
{
    public Image bg;
    public Image icon;

    /// <summary>
    /// 数字占位符
    /// </summary>
    public UnityEngine.UI.Text DropNumberLabel;

    public GameObject DescItem;
    public Text Name;
    public Text Desc;

    private GDEDropDataData _data;

    public void SetPopDesc(GDEDropDataData data)
    {
        _data = data;

        if (data != null)
        {

            int type = data.ItemType;
            string id = data.Icon;
            // Types 4 and 5 build the description key from the icon id. Types 0 to 3 add the
            // fragment suffix to the name and use a fixed description for each category. Any other
            // type leaves the previous texts unchanged.
            if (type == 4) {
                SetValue(Localization.Get(id), Localization.Get("item-desc-" + id));
            } else if (type == 5) {
                SetValue(Localization.Get(id), Localization.Get(id + "-desc"));
            } else if (type == 0) {
                SetValue(Localization.Get(id) + " " + Localization.Get("wh-lbl-FragmentEnd"), Localization.Get("wh-lbl-PrimaryFragmentDesc"));
            } else if (type == 1) {
                SetValue(Localization.Get(id) + " " + Localization.Get("wh-lbl-FragmentEnd"), Localization.Get("wh-lbl-SecondaryFragmentDesc"));
            } else if (type == 2) {
                SetValue(Localization.Get(id) + " " + Localization.Get("wh-lbl-FragmentEnd"), Localization.Get("wh-lbl-ArmorFragmentDesc"));
            } else if (type == 3) {
                SetValue(Localization.Get(id) + " " + Localization.Get("wh-lbl-FragmentEnd"), Localization.Get("wh-lbl-AllyFragmentDesc"));
            }

         }

        // The popup starts hidden after every call, even when the data is null.
        DescItem.SetActive(false);
    }

    private void SetValue(string name, string desc)
    {
        Name.text = name;
        Desc.text = desc;
    }

    public void OnItemDown()
    {
        // With null data the texts were never filled, so the popup stays closed.
        if(_data != null)
            DescItem.SetActive(true);
    }

    public void OnItemUp()
    {
        DescItem.SetActive(false);
    }
}
