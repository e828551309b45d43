/*
 * Model screen actions: browse, equip to an AllySlot, upgrade, buy with coins or diamonds, show
 * fragments, and refresh.
 */
using UnityEngine;

public interface IModelState
{
    void Next();

    void Previous();

    void Equip(bool isEquiped, AllySlot slot = AllySlot.Null);

    void Upgrade(int buttonId);

    void PurchaseWithCoins();

    void PurchaseWithDiamonds();

    void ShowFragmentView();

    void RefreshModelView();
}
