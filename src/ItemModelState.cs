/*
 * Runs the warehouse Item tab inside the shared model viewer. It loads all items from the items
 * database on initialization, shows one item's prefab at a time, and fills the detail panels with
 * the item's name, description and stock. The upgrade, equip and advance hooks do nothing, and a
 * purchase only raises the local stock and redraws. Entry goes through begin, which registers this
 * state with UIModelState and picks the starting index before the base class runs.
 */
using System;

using UnityEngine;

using Mathf = UnityEngine.Mathf;
using Resources = UnityEngine.Resources;

using LitJson;

using DG.Tweening;

public class ItemModelState : AbstractModelState {
    bool _isLocked;
    ItemModel[] _items;

    int Index { get { return 0; } }
    protected override ItemTypes Type { get { return ItemTypes.Item; } }

    ItemModel Item { get { return Current as ItemModel; } }
    protected override int Amount { get { return _items.Length; } }
    /// <summary>
    /// Falls back to the first item when index is at or past Amount.
    /// </summary>
    protected override BaseItemModel Current { get { return index < Amount ? _items[index] : _items[0]; } }

    protected override void Draw() {
        var prefab = Resources.Load<GameObject>(Item.Setting.PrefabPath);
        CurrentModel = prefab == null ? null : GameObjectUtils.Instantiate(prefab).transform;
        if (CurrentModel != null) {
            CurrentModel.SetParent(GoModel.transform);
            CurrentModel.localScale = Vector3.one * Current.Scale;
            // Drone prefabs are lowered by 120 units on Y, and every model is turned 180 degrees
            // about Y.
            CurrentModel.localPosition = prefab.name.StartsWith("Drone") ? new Vector3(0f, -120f, 0f) : Vector3.zero;
            CurrentModel.localRotation = Quaternion.Euler(Vector3.up * 180f);
            CurrentModel.gameObject.SetActive(true);
        }
    }
    protected override void OnShow() {
        if (CurrentModel) {
            Layer.Set(CurrentModel.gameObject, UIMapState.UIModelLayer, true);
        }
        base.OnShow();
    }
    protected override void OnHide() {
        base.OnHide();
        Ui.LblUnlockLevel.parent._TweenAlpha(false);
    }
    protected override void Refresh() {
        base.Refresh();
        RefreshItemDetails();
        // The item is locked when the player level is below its unlock level, for example level 5
        // against unlock 8, and this drives the fade of the unlock label.
        _isLocked = (long)GameManager.PlayerLevel < Item.UnlockLevel;
        Ui.LblUnlockLevel.parent._TweenAlpha(_isLocked);
        Ui.Evaluation.parent._TweenAlpha(true);
        Ui.Stars._TweenAlpha(false);
    }
    void RefreshItemDetails() {
        // An item with no setting or no prefab name gets an empty description. Otherwise the
        // trimmed name forms the localization key, item-desc- followed by the name.
        var prefab = Item.Setting == null ? string.Empty : (Item.Setting.PrefabName ?? string.Empty).Trim();
        Item.Description = string.IsNullOrEmpty(prefab) ? string.Empty : Localization.Get("item-desc-" + prefab);
        Ui.FirstDetail.SetSpecialDetail(string.Empty, Item.LocalizedName, string.Empty, string.Empty, string.Empty, 0, Item.Description);
        Ui.FourthDetail.SetSpecialDetail(string.Empty, Item.ItemsStock.ToString("N0"), string.Empty, string.Empty, prefab, 0, string.Empty);
    }

    protected override void OnUpgrade() { }
    public override void Equip(bool isEquiped, AllySlot slot = AllySlot.Null) { }
    public override void Upgrade(int buttonId) { }
    protected override void OnPurchase() {
        UIModelState.Instance.FourthDetail.ShowEffect();
        // Stock is only raised locally here, and Refresh then redraws the stock count.
        ++Item.ItemsStock;
        Refresh();
    }

    public void updateReviveStoneCallback(WWW www)
    {
        UIManager.Instance.WaitingEnd();
        if (www.error != null)
        {
            DEBUG.Log("get group error is :" + www.error);
        }
        else
        {
            // Only status 1 replaces the account data and resets GameManager. Request errors and
            // other statuses leave both untouched.
            var d = JsonMapper.ToObject<ResponseObj>(www.text);
            if (d.status == 1)
            {
                string content = d.content;
                var inf = JsonMapper.ToObject<AccountGeneral>(content);
                ServerData.generalInstance = inf;
                GameManager.resetGameManager();
            }
        }
    }

    protected override void OnAdvance() {}
    protected override bool IsEquiped() { return false; }
    protected override bool IsPurchased() { return false; }

    public override void onInitialized() {
        if (Application.isPlaying) {
            base.onInitialized();
            _items = ItemsDataBase.Instance.GetAllItems();
        }
    }

    public override void begin() {
        UIModelState.Instance.CurrentModelState = this;
        // Index is 0, so index starts at -1 unless the manager holds a non-negative SetIndex to
        // open on.
        index = Index - 1;
        if (ModelStateManager.Instance.SetIndex >= 0) {
            index = ModelStateManager.Instance.SetIndex;
        }
        base.begin();
    }
    public override void RefreshModelView() {
        Refresh();
    }
}
