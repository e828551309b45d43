/*
 * Drives a gun showcase screen for one item type: it holds that type's guns, draws the selected
 * gun's prefab under the model root, and fills the UI with its stats, upgrade buttons, fragment
 * progress and equip mark. onInitialized loads the gun list, and begin picks the starting index (a
 * pending special gun first, else the equipped gun) before the base class shows the gun through
 * Current. Upgrade stores the chosen stat in _currentUpgradeParam and hands a cash purchase to the
 * game manager with OnUpgrade as its callback, which reads that field to raise the right level.
 * After an upgrade or a purchase, Refresh redraws the UI and EquipNow offers to equip the gun.
 */
using UnityEngine;
using DG.Tweening;
using belranex.UI;
using System;
using System.Collections.Generic;
using System.Linq;

public abstract class AbstractGunModelState : AbstractModelState
{
    /// <summary>
    /// Upgrade casts a button id straight to this enum, so the member order must match the button
    /// ids: Damage is 0 and Advance is 4.
    /// </summary>
    public enum WeaponParam
    {
        Damage,
        CriticalRating,
        Spread,
        ReloadDuration,
        Advance,
    }

    /// <summary>
    /// Set by Refresh: true when the player's level is below the gun's unlock level and the gun is
    /// not purchased.
    /// </summary>
    private bool _isLocked;
    /// <summary>
    /// Downward shift added to the drawn model after Draw places it at the parent's origin.
    /// </summary>
    private readonly Vector3 _offset = new Vector3(0, -30f, 0);
    /// <summary>
    /// Filled only by onInitialized while the application is playing; Current and Amount index it
    /// directly and need it set first.
    /// </summary>
    private GunModel[] _guns;
    /// <summary>
    /// Shared between Upgrade and OnUpgrade: Upgrade stores the choice before starting a purchase,
    /// and the purchase callback uses whatever value is stored when it runs.
    /// </summary>
    private WeaponParam _currentUpgradeParam;

    protected AbstractGunModelState()
    {
    }

    /// <summary>
    /// Cast of Current; it is null if the current item is not a GunModel.
    /// </summary>
    private GunModel Gun
    {
        get
        {
            return Current as GunModel;
        }
    }

    /// <summary>
    /// Count of guns offered for browsing. Example: 10 primary guns with the promotion gun not yet
    /// bought gives 9. Only the primary and secondary types get a deduction; other types return the
    /// full array length.
    /// </summary>
    protected override int Amount
    {
        get
        {
            int amount = _guns.Length;

            switch (Type)
            {
                case ItemTypes.PrimaryWeapon:
                    {
                        // Looks up the gun tied to a sale promotion; while it exists and is
                        // unbought, it is not counted.
                        GunModel gunModel = ItemsDataBase.Instance.GetGunByPName(SaleManager.GetPName(SaleManager.Promotion.GoldAK47));
                        if (gunModel != null && !gunModel.IsPurchased)
                        {
                            amount -= 1;
                        }
                    }
                    break;

                case ItemTypes.SecondaryWeapon:
                    {
                        GunModel gunModel = ItemsDataBase.Instance.GetGunByPName(SaleManager.GetPName(SaleManager.Promotion.GoldAWP));
                        if (gunModel != null && !gunModel.IsPurchased)
                        {
                            amount -= 1;
                        }
                    }
                    break;
            }

            return amount;
        }
    }

    protected override BaseItemModel Current
    {
        get
        {
            // The index is kept by the base class and is not bounds-checked here.
            return _guns[this.index];
        }
    }

    protected override void Draw()
    {
        // Loads the prefab from the gun's setting path; if none is found, CurrentModel is null and
        // placement is skipped.
        GameObject goModel = Resources.Load<GameObject>(this.Gun.Setting.PrefabPath);
        this.CurrentModel = goModel == null ? null : GameObjectUtils.Instantiate(goModel).transform;

        if (this.CurrentModel != null)
        {
            Transform trans = this.CurrentModel.transform;

            trans.SetParent(this.GoModel.transform);
            trans.localScale = Vector3.one * this.Gun.Scale;
            trans.localPosition = Vector3.zero;
            // Resetting to zero before adding the offset keeps the model exactly 30 units below
            // the parent's origin each time it is drawn.
            trans.localPosition += this._offset;

            // Expects the prefab to have at least one child; that first child is centred and
            // turned to (0, -90, 0) degrees.
            Transform skin = trans.GetChild(0);
            skin.localPosition = Vector3.zero;
            skin.localRotation = Quaternion.Euler(Vector3.down * 90);
        }
    }

    protected override void OnShow()
    {
        // Puts the model on the UI model layer before the base class shows it.
        if(this.CurrentModel)
            Layer.Set(this.CurrentModel.gameObject, UIMapState.UIModelLayer, true);
        base.OnShow();
    }

    protected override void OnHide()
    {
        base.OnHide();

        // Each reference is checked before fading the unlock badge and equip mark out.
        if(this.Ui.LblUnlockLevel)
            this.Ui.LblUnlockLevel.parent._TweenAlpha(false, 0.25f);
        if(this.Ui.EqipMark)
            this.Ui.EqipMark._TweenAlpha(false, 0.25f);
    }

    protected override void Refresh()
    {
        base.Refresh();

        // Example: player level 5, unlock level 8, not purchased gives locked; a purchased gun is
        // never locked whatever the level.
        _isLocked = GameManager.PlayerLevel < Gun.UnlockLevel && !Gun.IsPurchased;

        this.Ui.LblUnlockLevel.text = Localization.Format("lb-Lv", Gun.UnlockLevel);
        this.Ui.LblUnlockLevel.parent._TweenAlpha(_isLocked, 0.25f);

        if (_isLocked || !Gun.IsPurchased)
        {
            this.Ui.FirstDetail.UpgradeBtn._TweenAlpha(false, 0.25f);
            this.Ui.FirstDetail.UpgradeValueLbl._TweenAlpha(false, 0.25f);
            this.Ui.SecondDetail.UpgradeBtn._TweenAlpha(false, 0.25f);
            this.Ui.SecondDetail.UpgradeValueLbl._TweenAlpha(false, 0.25f);
            this.Ui.ThirdDetail.UpgradeBtn._TweenAlpha(false, 0.25f);
            this.Ui.ThirdDetail.UpgradeValueLbl._TweenAlpha(false, 0.25f);
            this.Ui.FourthDetail.UpgradeBtn._TweenAlpha(false, 0.25f);
            this.Ui.FourthDetail.UpgradeValueLbl._TweenAlpha(false, 0.25f);
        }
        else
        {
            this.Ui.FirstDetail.UpgradeBtn._TweenAlpha(true, 0.25f);
            this.Ui.FirstDetail.UpgradeValueLbl._TweenAlpha(true, 0.25f);
            this.Ui.SecondDetail.UpgradeBtn._TweenAlpha(true, 0.25f);
            this.Ui.SecondDetail.UpgradeValueLbl._TweenAlpha(true, 0.25f);
            this.Ui.ThirdDetail.UpgradeBtn._TweenAlpha(true, 0.25f);
            this.Ui.ThirdDetail.UpgradeValueLbl._TweenAlpha(true, 0.25f);
            this.Ui.FourthDetail.UpgradeBtn._TweenAlpha(true, 0.25f);
            this.Ui.FourthDetail.UpgradeValueLbl._TweenAlpha(true, 0.25f);

            // A red dot shows only while a stat is still at level 1 and the player is above level
            // 1. Example: damage level 1 with player level 3 shows the dot; damage level 2 does
            // not.
            this.Ui.FirstDetail.SetReddot((Gun.CurrentDamageLevel == 1) && (Gun.CurrentDamageLevel < GameManager.PlayerLevel));
            this.Ui.SecondDetail.SetReddot((Gun.CurrentCriticalRatingLevel == 1) && (Gun.CurrentCriticalRatingLevel < GameManager.PlayerLevel));
            this.Ui.ThirdDetail.SetReddot((Gun.CurrentSpreadLevel == 1) && (Gun.CurrentSpreadLevel < GameManager.PlayerLevel));
            this.Ui.FourthDetail.SetReddot((Gun.CurrentReloadDurationLevel == 1) && (Gun.CurrentReloadDurationLevel < GameManager.PlayerLevel));
        }

        // N0 formats with group separators and no decimals.
        this.Ui.Evaluation.text = Gun.DPS.ToString("N0");
        this.Ui.Evaluation.parent._TweenAlpha(true, 0.25f);

        this.Ui.Ammo.text = Gun.Ammo.ToString("N0");
        this.Ui.Ammo.parent._TweenAlpha(true, 0.25f);

        this.Ui.Stars._TweenAlpha(true, 0.25f);
        // Lights stars below the advanced level: level 2 lights stars 0 and 1 and hides the rest.
        for (int i = 0; i < this.Ui.AdvancedStars.Length; i++)
        {
            this.Ui.AdvancedStars[i].alpha = (i < Gun.CurrentAdvancedLevel) ? 1 : 0;
        }

        // Button under the fragment bar; it may be missing, so each use is null-checked.
        Transform trans = this.Ui.FragmentsProgress.transform.FindChild("Button");
        // A NextLevelFragments of zero or less means fully advanced: full bar, empty count, MAX
        // label and hidden button.
        if (Gun.NextLevelFragments > 0)
        {
            this.Ui.FragmentsLbl.text = Gun.CurrentFragments + "/" + Gun.NextLevelFragments;
            // The float casts avoid integer division: 3 of 10 fragments gives 0.3.
            this.Ui.FragmentsProgress.value = (float)Gun.CurrentFragments / (float)(Gun.NextLevelFragments);

            UILocalize uilocalize = this.Ui.AdvancedBtnLbl.GetComponent<UILocalize>();
            // Toggling the UILocalize component re-applies its localized text, replacing a MAX
            // left by a previously shown gun.
            uilocalize.enabled = false;
            uilocalize.enabled = true;
            if (trans) trans.gameObject.SetActive(true);
            this.Ui.SetReddot(Gun.CurrentFragments >= Gun.NextLevelFragments);
        }
        else
        {
            this.Ui.FragmentsLbl.text = string.Empty;
            this.Ui.FragmentsProgress.value = 1;
            this.Ui.AdvancedBtnLbl.text = "MAX";
            if (trans) trans.gameObject.SetActive(false);
            this.Ui.SetReddot(false);
        }
        this.Ui.FirstDetail.SetDetail(Gun.CurrentDamageLevel, Gun.CurrentDamageUpgradePrice, Gun.CurrentDamage, Gun.NextLevelDamage - Gun.CurrentDamage, new CompoDetailInfo.Format("N0", string.Empty), string.Empty);
        this.Ui.SecondDetail.SetDetail(Gun.CurrentCriticalRatingLevel, Gun.CurrentCriticalRatingUpgradePrice, Gun.CurrentCriticalRating, Gun.NextLevelCriticalRating - Gun.CurrentCriticalRating, new CompoDetailInfo.Format("P0", string.Empty), string.Empty);
        // Spread is shown inverted as 100 divided by spread, so a smaller spread reads as a larger
        // number. Example: spread 5 shows 20, next level spread 4 shows 25, so the gain shown is
        // 5.
        this.Ui.ThirdDetail.SetDetail(Gun.CurrentSpreadLevel, Gun.CurrentSpreadUpgradePrice, 100f / Gun.CurrentSpread, 100f / Gun.NextLevelSpread - 100f / Gun.CurrentSpread, new CompoDetailInfo.Format("N0", string.Empty), string.Empty);
        this.Ui.FourthDetail.SetDetail(Gun.CurrentReloadDurationLevel, Gun.CurrentReloadDurationUpgradePrice, Gun.CurrentReloadDuration, Gun.NextLevelReloadDuration - Gun.CurrentReloadDuration, new CompoDetailInfo.Format("F2", "armor-skill-Decelerate-Unit"), string.Empty);

        this.Ui.EqipMark._TweenAlpha(Gun.IsEquiped, 0.25f);

        // Sends OnManualTrigger to the UI objects after all labels are set.
        UIRoot.Broadcast("OnManualTrigger");
    }

    public override void ShowFragmentView()
    {
        // The popup is opened before its detail components are filled; slots 0 to 3 follow the
        // Damage, CriticalRating, Spread, ReloadDuration order, and spread and reload show no
        // gain.
        UIManager.Instance.OpenPopPage(UIManager.Instance.FragmentViewPage);

        FragmentViewPage.Instance.ModelToView(Current);
        FragmentViewPage.Instance.DetailCompos[0].CompoDetail.SetDetail(0, 0, Gun.CurrentDamage, Gun.NextAdvanceLevelDamage - this.Gun.CurrentDamage, new CompoDetailInfo.Format(), string.Empty);
        FragmentViewPage.Instance.DetailCompos[1].CompoDetail.SetDetail(0, 0, Gun.CurrentCriticalRating, Gun.NextAdvanceLevelCriticalRating - this.Gun.CurrentCriticalRating, new CompoDetailInfo.Format("P2", string.Empty), string.Empty);
        FragmentViewPage.Instance.DetailCompos[2].CompoDetail.SetDetail(0, 0, 100f / Gun.CurrentSpread, 0, new CompoDetailInfo.Format(), string.Empty);
        FragmentViewPage.Instance.DetailCompos[3].CompoDetail.SetDetail(0, 0, Gun.CurrentReloadDuration, 0, new CompoDetailInfo.Format("F2", "armor-skill-Decelerate-Unit"), string.Empty);
    }

    private void RefreshWeaponDetails()
    {
        float minDamage = 0;
        float maxDamage = 0;
        float minCriticalRating = 0;
        float maxCriticalRating = 0;
        float minSpread = 0;
        float maxSpread = 0;
        float minReloadDuration = 0;
        float maxReloadDuration = 0;

        GameManager.MaxMinValueOfWeapon(Gun.Type, ref minDamage, ref maxDamage, ref minCriticalRating, ref maxCriticalRating, ref minSpread, ref maxSpread, ref minReloadDuration, ref maxReloadDuration);
    }

    private void RefreshAllyAdd()
    {
        AllyModel[] m = ItemsDataBase.Instance.GetEquipedAllies();

        List<string> s = m.Where(ally => ally != null).Select(ally => ally.EName).ToList();

        for (int i = 0; i < s.Count; i++)
        {
            if (i == 0) { }
            if (i == 1) { }
        }
    }

    public override void Upgrade(int buttonId)
    {
        // The cast is stored even for ids outside 0 to 4, which match no case below and start
        // nothing.
        _currentUpgradeParam = (WeaponParam)buttonId;

        switch (_currentUpgradeParam)
        {
            case WeaponParam.Damage:
                // At MaxUpgradeLevel no purchase starts; HighestLevel is called instead.
                if (Gun.CurrentDamageLevel < Gun.MaxUpgradeLevel)
                    GameManager.PurchaseActionWithCash(Gun.CurrentDamageUpgradePrice, OnUpgrade);
                else
                    HighestLevel();
                break;

            case WeaponParam.CriticalRating:
                if (Gun.CurrentCriticalRatingLevel < Gun.MaxUpgradeLevel)
                    GameManager.PurchaseActionWithCash(Gun.CurrentCriticalRatingUpgradePrice, OnUpgrade);
                else
                    HighestLevel();
                break;

            case WeaponParam.Spread:
                if (Gun.CurrentSpreadLevel < Gun.MaxUpgradeLevel)
                    GameManager.PurchaseActionWithCash(Gun.CurrentSpreadUpgradePrice, OnUpgrade);
                else
                    HighestLevel();
                break;

            case WeaponParam.ReloadDuration:
                if (Gun.CurrentReloadDurationLevel < Gun.MaxUpgradeLevel)
                    GameManager.PurchaseActionWithCash(Gun.CurrentReloadDurationUpgradePrice, OnUpgrade);
                else
                    HighestLevel();
                break;

            case WeaponParam.Advance:
                // Advancing costs no cash; it goes straight to OnAdvance, which spends fragments.
                if (Gun.CurrentAdvancedLevel < Gun.MaxAdvancedLevel)
                    OnAdvance();
                else
                    HighestLevel();
                break;
        }
    }

    protected override void OnUpgrade()
    {
        // Advance has no case here because it is handled by OnAdvance rather than by a purchase
        // callback.
        switch (_currentUpgradeParam)
		{
			case WeaponParam.Damage:
                UIModelState.Instance.FirstDetail.ShowEffect();
	            Gun.CurrentDamageLevel += 1;
	            break;

			case WeaponParam.CriticalRating:
                UIModelState.Instance.SecondDetail.ShowEffect();
	            Gun.CurrentCriticalRatingLevel += 1;
	            break;

			case WeaponParam.Spread:
                UIModelState.Instance.ThirdDetail.ShowEffect();
	            Gun.CurrentSpreadLevel += 1;
	            break;

			case WeaponParam.ReloadDuration:
                UIModelState.Instance.FourthDetail.ShowEffect();
	            Gun.CurrentReloadDurationLevel += 1;
	            break;
		}

        // Refresh runs after the level rises so the new values show; EquipNow then prompts only if
        // the gun is not equipped.
        Refresh();
        EquipNow();

        MissionController.Instance.Collect(MissionController.MissionGroup.Daily, MissionController.MissionName.UpgradeEquipment, 1);
        Ui.ModelsSlider.RefreshReddot();
    }

    protected override void OnPurchase()
    {
        // Marked purchased before Refresh so the unlock badge and upgrade controls update.
        Gun.IsPurchased = true;
        MissionController.Instance.Collect(MissionController.MissionGroup.Main, MissionController.MissionName.Weapon, 1);
        Refresh();
        Ui.ModelsSlider.RefreshReddot();
        UIDropDown.ShowGetNewWeapon(Gun);
        EquipNow();
        base.OnPurchase();
    }

    protected override void OnAdvance()
    {
        // With no further advance level this does nothing and shows no message.
        if (Gun.NextLevelFragments > 0)
        {
            if (Gun.CurrentFragments >= Gun.NextLevelFragments)
            {
                // Success
                UIModelState.Instance.OnAdvance();

                // Extra fragments carry over: 12 held with 10 needed leaves 2. The cost is read
                // before the level rises.
                Gun.CurrentFragments -= Gun.NextLevelFragments;
                Gun.CurrentAdvancedLevel += 1;

                MissionController.Instance.Collect(MissionController.MissionGroup.Daily, MissionController.MissionName.UpgradeEquipment, 1);

                Refresh();
                Ui.ModelsSlider.RefreshReddot();
            }
            else
            {
                NotEnoughFragment();
            }
        }
    }

    public override void Equip(bool isEquiped, AllySlot slot = AllySlot.Null)
    {
        // Acts only when the requested state differs from the gun's current one, then redraws and
        // re-enables the equip button.
        if(Gun.IsEquiped != isEquiped)
        {
            ItemsDataBase.Instance.Equip(Gun);
            Refresh();
            enableEquipedButton();
        }
    }

    protected virtual void EquipNow()
    {
        if (!Gun.IsEquiped)
        {
            // Cancelling re-enables button 1 instead of equipping.
            UIPopup.ShowCustomized(UIPopup.Type.EquipNow, "msg-EquipNow", (result) => 
                {
                    if(result == UIPopupResult.OK)
                        Equip(true);
                    else
                        Ui.EnableButton(1);
                });
        }
    }

    protected override bool IsEquiped()
    {
        return Gun.IsEquiped;
    }

    protected override bool IsPurchased()
    {
        return Gun.IsPurchased;
    }

    public override void onInitialized()
    {
        // Outside play mode both the base setup and the gun list are skipped.
        if (Application.isPlaying)
        {
            base.onInitialized();     
            this._guns = ItemsDataBase.Instance.GetAllGunsByTypeAndShowcase(Type);
        }
    }

    public override void begin()
    {
        if (GameManager.SpecialGun != null && GameManager.SpecialGun.Type == this.Type)
        {
            // The special gun is cleared after use so it sets the start index only once; IndexOf
            // gives -1 if it is not in the list.
            this.index = Array.IndexOf(this._guns, GameManager.SpecialGun);
            GameManager.SetSpecialGun(null);
        }
        else
        {
            // The equipped-guns array is indexed by the item type's integer value.
            this.index = Array.IndexOf(this._guns, ItemsDataBase.Instance.GetEquipedGuns()[(int)this.Type]);
        }

        // The index is set before the base begin runs so it shows the chosen gun.
        base.begin();
    }

    public override void RefreshModelView()
    {
        // Redraws the current gun's UI on request from outside.
        Refresh();
    }
}
