/*
 * Drives the armor page of the model viewer UI. onInitialized loads the armor list, `index` picks
 * the current entry, Draw instantiates its prefab and Refresh writes its stats, lock state,
 * fragment progress and red dots to the shared `Ui` panels. Upgrade turns a button id into an
 * ArmorParam and either charges cash with OnUpgrade as the callback or advances with fragments.
 * Purchase, upgrade and advance all end in Refresh, and purchase and upgrade then offer EquipNow.
 * onInitialized has to run before begin or any use of Current, because `_armors` is only filled
 * there.
 */
using System;
using belranex.UI;
using UnityEngine;

public class ArmorModelState : AbstractModelState
{
    public ArmorModelState()
    {
    }

    /// <summary>
    /// Upgrade casts its button id straight to this enum, so these values must match the ids the
    /// buttons send.
    /// </summary>
    public enum ArmorParam
    {
        PlayerHp = 1,
        ArmorHp = 2,
        SpecialEffect = 3,
        Advance = 4
    }

    /// <summary>
    /// Upgrade sets this before asking for payment, because the OnUpgrade callback takes no
    /// arguments and reads it to know which level to raise.
    /// </summary>
    private ArmorModelState.ArmorParam _currentUpgradeParam;

    /// <summary>
    /// Recomputed on every Refresh.
    /// </summary>
    private bool _isLocked;

    /// <summary>
    /// Set by onInitialized. Current indexes into it with `index`, so Current can't be used before
    /// initialization.
    /// </summary>
    private ArmorModel[] _armors;

    private ArmorModel Armor
    {
        get
        {
            return this.Current as ArmorModel;
        }
    }

    protected override ItemTypes Type
    {
        get
        {
            return ItemTypes.Armor;
        }
    }

    protected override int Amount
    {
        get
        {
            return this._armors.Length;
        }
    }

    protected override BaseItemModel Current
    {
        get
        {
            return this._armors[this.index];
        }
    }

    protected override void Draw()
    {
        // If the prefab path does not load, CurrentModel becomes null and nothing is parented or
        // placed.
        GameObject gameObject = Resources.Load<GameObject>(this.Armor.Setting.PrefabPath);
        this.CurrentModel = ((!gameObject) ? null : GameObjectUtils.Instantiate(gameObject).transform);
        if (this.CurrentModel == null)
        {
            return;
        }
        this.CurrentModel.SetParent(this.GoModel.transform);
        // Scales the model by the armor's own Scale, moves it 160 units down and turns it half a
        // turn about the vertical axis inside GoModel.
        this.CurrentModel.localScale = Vector3.one * this.Armor.Scale;
        this.CurrentModel.localPosition = new Vector3(0f, -160f, 0f);
        this.CurrentModel.localRotation = Quaternion.Euler(Vector3.up * 180f);
    }

    protected override void OnShow()
    {
        if (this.CurrentModel)
        {
            // Moves the model and, with the third argument true, its children onto the UI model
            // layer before the base show runs.
            Layer.Set(this.CurrentModel.gameObject, UIMapState.UIModelLayer, true);
        }
        base.OnShow();
        // Sets the player's UI-show animator flag once, 0.6 s later. The player is checked when
        // the timer fires, not when it is started.
        PersistentCoroutine.Timer(0.6f, delegate
        {
            if (AgentPlayer.Player)
            {
                AgentPlayer.Player.Animator.SetBool(GlobalKeys.ANIMATOR_HASH_UI_SHOW, true);
            }
        }).SetType(PCTType.Once).Start();
    }

    protected override void OnHide()
    {
        // OnHide clears the same flag at once and fades out the lock label and the equip mark.
        base.OnHide();
        this.Ui.LblUnlockLevel.parent._TweenAlpha(false, 0.25f, null);
        this.Ui.EqipMark._TweenAlpha(false, 0.25f, null);
        if (AgentPlayer.Player)
        {
            AgentPlayer.Player.Animator.SetBool(GlobalKeys.ANIMATOR_HASH_UI_SHOW, false);
        }
    }

    protected override void Refresh()
    {
        base.Refresh();
        // Locked only while the player level is below the unlock level and the armor is not
        // bought. At level 5 with unlock level 8 it is locked unless purchased, and a purchased
        // armor is never locked.
        this._isLocked = ((long)GameManager.PlayerLevel < this.Armor.UnlockLevel && !this.Armor.IsPurchased);
        this.Ui.LblUnlockLevel.text = Localization.Format("lb-Lv", new object[]
        {
            this.Armor.UnlockLevel
        });
        this.Ui.LblUnlockLevel.parent._TweenAlpha(this._isLocked, 0.25f, null);
        // Armor-HP and skill upgrade controls are shown only for an armor that is purchased and
        // not locked.
        if (this._isLocked || !this.Armor.IsPurchased)
        {
            this.Ui.ThirdDetail.UpgradeBtn._TweenAlpha(false, 0.25f, null);
            this.Ui.ThirdDetail.UpgradeValueLbl._TweenAlpha(false, 0.25f, null);
            this.Ui.FourthDetail.UpgradeBtn._TweenAlpha(false, 0.25f, null);
            this.Ui.FourthDetail.UpgradeValueLbl._TweenAlpha(false, 0.25f, null);
        }
        else
        {
            this.Ui.ThirdDetail.UpgradeBtn._TweenAlpha(true, 0.25f, null);
            this.Ui.ThirdDetail.UpgradeValueLbl._TweenAlpha(true, 0.25f, null);
            this.Ui.FourthDetail.UpgradeBtn._TweenAlpha(true, 0.25f, null);
            this.Ui.FourthDetail.UpgradeValueLbl._TweenAlpha(true, 0.25f, null);
            // A red dot shows only while the stat is still at level 1 and the player level is
            // above 1. For example, armor HP level 1 with player level 3 shows it, and player
            // level 1 does not.
            this.Ui.ThirdDetail.SetReddot(this.Armor.CurrentArmorHPLevel == 1 && this.Armor.CurrentArmorHPLevel < (long)GameManager.PlayerLevel);
            this.Ui.FourthDetail.SetReddot(this.Armor.CurrentSkillLevel == 1 && this.Armor.CurrentSkillLevel < (long)GameManager.PlayerLevel);
        }
        this.Ui.Evaluation.parent._TweenAlpha(true, 0.25f, null);
        Transform transform = this.Ui.FragmentsProgress.transform.FindChild("Button");
        // A NextLevelFragments of zero or less is the fully advanced case, handled in the else
        // branch. It shows "MAX", a full bar and no advance button.
        if (this.Armor.NextLevelFragments > 0)
        {
            this.Ui.FragmentsLbl.text = this.Armor.CurrentFragments.ToString() + "/" + this.Armor.NextLevelFragments.ToString();
            // For example, 3 of 10 fragments sets the bar to 0.3 and the label to "3/10".
            this.Ui.FragmentsProgress.value = (float)this.Armor.CurrentFragments / (float)this.Armor.NextLevelFragments;
            UILocalize component = this.Ui.AdvancedBtnLbl.GetComponent<UILocalize>();
            // Turning the UILocalize component off and on makes it apply its localized text again,
            // so the label recovers after a "MAX" overwrite.
            component.enabled = false;
            component.enabled = true;
            if (transform)
            {
                transform.gameObject.SetActive(true);
            }
            this.Ui.SetReddot(this.Armor.CurrentFragments >= this.Armor.NextLevelFragments);
        }
        else
        {
            this.Ui.FragmentsLbl.text = string.Empty;
            this.Ui.FragmentsProgress.value = 1f;
            this.Ui.AdvancedBtnLbl.text = "MAX";
            if (transform)
            {
                transform.gameObject.SetActive(false);
            }
            this.Ui.SetReddot(false);
        }
        this.Ui.FirstDetail.SetSpecialDetail(string.Empty, this.Armor.LocalizedName, string.Empty, string.Empty, this.Armor.Setting.PrefabName.Trim(), this.Armor.CurrentAdvancedLevel, string.Empty);
        this.Ui.ThirdDetail.SetDetail(this.Armor.CurrentArmorHPLevel, this.Armor.CurrentArmorHPUpgradePrice, this.Armor.CurrentArmorHP, this.Armor.NextLevelArmorHP - this.Armor.CurrentArmorHP, new CompoDetailInfo.Format("N0", string.Empty), string.Empty);
        // SkillType 2 is shown with two decimals plus a unit key. Every other type uses P0, which
        // shows 0.25 as 25 %.
        this.Ui.FourthDetail.SetDetail(this.Armor.CurrentSkillLevel, this.Armor.CurrentSkillUpgradePrice, this.Armor.CurrentSKill, this.Armor.NextLevelSkill - this.Armor.CurrentSKill, new CompoDetailInfo.Format((this.Armor.Setting.SkillType != 2) ? "P0" : "N2", (this.Armor.Setting.SkillType != 2) ? string.Empty : "armor-skill-Decelerate-Unit"), this.Armor.Setting.SkillDesc);
        this.Ui.EqipMark._TweenAlpha(this.Armor.IsEquiped, 0.25f, null);
        UIRoot.Broadcast("OnManualTrigger");
    }

    public override void ShowFragmentView()
    {
        UIManager.Instance.OpenPopPage(UIManager.Instance.FragmentViewPage);
        FragmentViewPage.Instance.ModelToView(this.Current);
    }

    public override void Upgrade(int buttonId)
    {
        // Advance spends fragments through OnAdvance. The other three params spend cash, with
        // OnUpgrade as the purchase callback.
        this._currentUpgradeParam = (ArmorModelState.ArmorParam)buttonId;
        switch (this._currentUpgradeParam)
        {
            case ArmorModelState.ArmorParam.PlayerHp:
                // Any stat at or above MaxUpgradeLevel goes to HighestLevel and nothing is
                // charged.
                if (this.Armor.CurrentPlayerHPLevel >= this.Armor.MaxUpgradeLevel)
                {
                    this.HighestLevel();
                }
                else
                {
                    GameManager.PurchaseActionWithCash(this.Armor.CurrentPlayerHPUpgradePrice, new Action(this.OnUpgrade));
                }
                break;
            case ArmorModelState.ArmorParam.ArmorHp:
                if (this.Armor.CurrentArmorHPLevel >= this.Armor.MaxUpgradeLevel)
                {
                    this.HighestLevel();
                }
                else
                {
                    GameManager.PurchaseActionWithCash(this.Armor.CurrentArmorHPUpgradePrice, new Action(this.OnUpgrade));
                }
                break;
            case ArmorModelState.ArmorParam.SpecialEffect:
                if (this.Armor.CurrentSkillLevel >= this.Armor.MaxUpgradeLevel)
                {
                    this.HighestLevel();
                }
                else
                {
                    GameManager.PurchaseActionWithCash(this.Armor.CurrentSkillUpgradePrice, new Action(this.OnUpgrade));
                }
                break;
            case ArmorModelState.ArmorParam.Advance:
                if (this.Armor.CurrentAdvancedLevel >= this.Armor.MaxAdvancedLevel)
                {
                    this.HighestLevel();
                }
                else
                {
                    this.OnAdvance();
                }
                break;
            default:
                break;
        }
    }

    protected override void OnUpgrade()
    {
        // Raises the level for the param stored by Upgrade. PlayerHp gets no detail-panel effect,
        // and Advance is not handled here.
        switch (this._currentUpgradeParam)
        {
            case ArmorModelState.ArmorParam.PlayerHp:
                this.Armor.CurrentPlayerHPLevel++;
                break;
            case ArmorModelState.ArmorParam.ArmorHp:
                UIModelState.Instance.ThirdDetail.ShowEffect();
                this.Armor.CurrentArmorHPLevel++;
                break;
            case ArmorModelState.ArmorParam.SpecialEffect:
                UIModelState.Instance.FourthDetail.ShowEffect();
                this.Armor.CurrentSkillLevel++;
                break;
        }
        // Runs Refresh before EquipNow so the page shows the new level while the equip prompt is
        // open.
        this.Refresh();
        this.EquipNow();
        ReddotManager.Instance.RefreshWarehouseDots(false);
        UIManager.Instance.WarehouseViewPage.NeedRefreshDot = true;
        this.Ui.ModelsSlider.RefreshReddot();
    }

    protected override void OnPurchase()
    {
        // Marks the armor purchased before Refresh so the lock label and upgrade controls update.
        // It also adds 1 to the main Equipment mission.
        this.Armor.IsPurchased = true;
        MissionController.Instance.Collect(MissionController.MissionGroup.Main, MissionController.MissionName.Equipment, 1, string.Empty, 0);
        this.Refresh();
        this.Ui.ModelsSlider.RefreshReddot();
        UIDropDown.ShowGetNewArmor(this.Armor);
        this.EquipNow();
        base.OnPurchase();
    }

    protected override void OnAdvance()
    {
        // Does nothing when the armor is fully advanced.
        if (this.Armor.NextLevelFragments > 0)
        {
            if (this.Armor.CurrentFragments >= this.Armor.NextLevelFragments)
            {
                UIModelState.Instance.OnAdvance();
                // The fragment cost is subtracted before the level rises. For example, 12
                // fragments with 10 needed leaves 2 and raises the advanced level by 1.
                this.Armor.CurrentFragments -= this.Armor.NextLevelFragments;
                this.Armor.CurrentAdvancedLevel++;
                ReddotManager.Instance.RefreshWarehouseDots(false);
                UIManager.Instance.WarehouseViewPage.NeedRefreshDot = true;
                this.Refresh();
                this.Ui.ModelsSlider.RefreshReddot();
            }
            else
            {
                this.NotEnoughFragment();
            }
        }
    }

    public override void Equip(bool isEquiped, AllySlot slot = AllySlot.Null)
    {
        // Acts only when the requested state differs from the current one. The database's Equip
        // then receives only the armor, not `isEquiped`.
        if (this.Armor.IsEquiped != isEquiped)
        {
            ItemsDataBase.Instance.Equip(this.Armor);
            this.Refresh();
            this.enableEquipedButton();
        }
    }

    protected virtual void EquipNow()
    {
        // Prompts only for an armor that is not equipped. OK equips it, and any other result
        // re-enables button 1.
        if (!this.Armor.IsEquiped)
        {
            UIPopup.ShowCustomized(UIPopup.Type.EquipNow, "msg-EquipNow", delegate(UIPopupResult result)
            {
                if (result == UIPopupResult.OK)
                {
                    this.Equip(true, AllySlot.Null);
                }
                else
                {
                    this.Ui.EnableButton(1);
                }
            }, null);
        }
    }

    protected override bool IsEquiped()
    {
        return this.Armor.IsEquiped;
    }

    protected override bool IsPurchased()
    {
        return this.Armor.IsPurchased;
    }

    public override void onInitialized()
    {
        // Outside play mode it returns before base initialization, so `_armors` stays unset.
        if (!Application.isPlaying)
        {
            return;
        }
        base.onInitialized();
        this._armors = ItemsDataBase.Instance.GetAllArmors();
    }

    public override void begin()
    {
        // Registers this as the active model state before choosing the starting index.
        UIModelState.Instance.CurrentModelState = this;
        // A pending special item of armor type chooses the starting armor and is then cleared, so
        // it affects only one opening. Otherwise the page opens on the equipped armor.
        if (GameManager.SpecialGun != null && GameManager.SpecialGun.Type == this.Type)
        {
            this.index = Array.IndexOf<ArmorModel>(this._armors, GameManager.SpecialGun as ArmorModel);
            GameManager.SetSpecialGun(null);
        }
        else
        {
            this.index = Array.IndexOf<ArmorModel>(this._armors, ItemsDataBase.Instance.GetEquipedArmor());
        }
        base.begin();
    }

    public override void RefreshModelView()
    {
        // Refreshes only the labels and panels; Draw is not called again.
        this.Refresh();
    }
}
