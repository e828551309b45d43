/*
 * Enables only the icon at the received index; an out-of-range index hides all of them.
 */
using UnityEngine.UI;

public class UIMsgWeaponIcon : UIMsgCtrl<int>
{
    public Image[] icons;

    protected override void Handler(int value)
    {
        for (int i = 0; i < icons.Length; i++)
            icons[i].enabled = i == value;
    }
}
