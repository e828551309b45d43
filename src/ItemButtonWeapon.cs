/*
 * Base for items that lend a weapon. A successful use disables the listed buttons, remembers the
 * current weapon index and switches to weaponIndex. OnStop re-enables those buttons and switches
 * back to the remembered weapon.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ItemButtonWeapon : ItemButtonBase
{
    public List<CanvasGroup> BlockButtons;
    public int weaponIndex = 2;

    protected int m_LastWeaponIndex;

    protected bool IsSpecifiedWeapon
    {
        get { return PlayerController.WeaponsCtrl.CurrentWeaponIndex == weaponIndex; }
    }

    protected override void done()
    {
        foreach (var btn in BlockButtons)
        {
            btn.blocksRaycasts = btn.interactable = false;
        }
        
        m_LastWeaponIndex = PlayerController.WeaponsCtrl.CurrentWeaponIndex;
        PlayerController.WeaponsCtrl.ChangeWeapon(weaponIndex);
    }

    protected virtual void OnStop()
    {
        foreach (var btn in BlockButtons)
        {
            btn.blocksRaycasts = btn.interactable = true;
        }

        PlayerController.WeaponsCtrl.ChangeWeapon(m_LastWeaponIndex);
    }

    public override void OnClick()
    {
        // Clicks are ignored while a weapon change is in progress or while the lent weapon is
        // already held.
        if(!PlayerController.WeaponsCtrl.ChangingWeapon && !IsSpecifiedWeapon)
            base.OnClick();
    }
}
