/*
 * Holds the warehouse model screen's widgets and routes button presses to whichever IModelState is
 * current. Model states assign CurrentModelState in their begin, and the public handlers forward
 * to it. The navigation and upgrade handlers ignore presses while the model controller is
 * animating. A tab toggle message relabels the titles, rebinds the five detail panels and swaps
 * between the primary and armor widget sets, while the refresh message asks the current state to
 * redraw. Most tab-based members expect WarehouseViewPage.Instance to be set when they run.
 */
using UnityEngine;

public class UIModelState : MonoBehaviour {
    public ModelsSlider ModelsSlider;
    public ModelController ModelController;

    public UISprite ArrowLeft;
    public UISprite ArrowRight;

    public UILabel LblName;
    public UILabel LblUnlockLevel;

    public GameObject Stars;

    public UILabel Evaluation;

    public UILabel Ammo;

    public GameObject PrimaryEuipMark;
    public GameObject ArmorEuipMark;

    public UILabel PrimaryCashPrice;
    public UILabel ArmorCashPrice;

    public Transform[] Blocks;
    public Transform[] PrimaryButtons;
    public Transform[] ArmorButtons;

    public UILabel UpgradeTitle;
    public UILabel FirstCompoTitle;
    public UILabel SecondCompoTitle;
    public UILabel SpecialCompoTitle;
    public UIProgressBar FragmentsProgress;
    public UILabel FragmentsLbl;
    public UILabel AdvancedBtnLbl;
    public GameObject FragmentReddot;
    public UILabel FragmentReddotLabel;


    /// <summary>
    /// Ally and Armor tabs use the armor price label, and every other tab uses the primary one.
    /// </summary>
    public UILabel CashPrice {
        get {
            if (WarehouseViewPage.Instance.Tab == ItemTypes.Ally || WarehouseViewPage.Instance.Tab == ItemTypes.Armor) {
                return ArmorCashPrice;
            }
            return PrimaryCashPrice;
        }
    }
    /// <summary>
    /// A missing warehouse page or a primary, secondary or item tab selects the primary equip mark,
    /// and Armor and Ally tabs get the armor one.
    /// </summary>
    public GameObject EqipMark
    {
        get
        {
            if (WarehouseViewPage.Instance == null ||
                WarehouseViewPage.Instance.Tab == ItemTypes.PrimaryWeapon ||
                WarehouseViewPage.Instance.Tab == ItemTypes.SecondaryWeapon ||
                WarehouseViewPage.Instance.Tab == ItemTypes.Item)
            {
                return PrimaryEuipMark;
            }
            return ArmorEuipMark;
        }
    }
    /// <summary>
    /// Uses the same tab split as EqipMark, so EnableButton and the equip mark always refer to the
    /// same widget set.
    /// </summary>
    public Transform[] Buttons
    {
        get
        {
            if (WarehouseViewPage.Instance == null ||
                WarehouseViewPage.Instance.Tab == ItemTypes.PrimaryWeapon ||
                WarehouseViewPage.Instance.Tab == ItemTypes.SecondaryWeapon ||
                WarehouseViewPage.Instance.Tab == ItemTypes.Item)
            {
                return PrimaryButtons;
            }
            return ArmorButtons;
        }
    }

    public UISprite[] AdvancedStars;
    public CompoController[] Compos;
    /// <summary>
    /// SetComponents rebinds these five panels from Compos on each tab change, and they stay null
    /// until the first change.
    /// </summary>
    public CompoDetailInfo FirstDetail { get; private set; }
    public CompoDetailInfo SecondDetail { get; private set; }
    public CompoDetailInfo ThirdDetail { get; private set; }
    public CompoDetailInfo FourthDetail { get; private set; }
    public CompoDetailInfo SpecialDetail { get; private set; }

    public Transform CurrentModel { get; set; }
    public Transform PreviousModel { get; set; }
    public IModelState CurrentModelState { get; set; }
    public bool OnlyRefreshData = false;
    public ParticleSystem PsGunAdvanced;
    public UIDOTweenPosition UpgradeUiDoTween;

    public static UIModelState Instance { get; private set; }

    void Awake() {
        Instance = this;
        // Each tab change relabels the titles for the new tab, points every compo at it, rebinds
        // the detail panels and shows the widget set that tab uses.
        Messenger.AddListener(WarehouseViewPage.OnUiToggleChange, () => {
            SetUpgradeTitle();
            SetFirstCompoTitle();
            SetSecondCompoTitle();
            SetSpecialCompoTitle();
            SetComponents();
            SetBeforeModelInfo();
        });
        // A refresh message only redraws once a state has registered itself.
        Messenger.AddListener(WarehouseViewPage.OnUiRefresh, () => {
            if (CurrentModelState != null) {
                CurrentModelState.RefreshModelView();
            }
        });
    }

    /// <summary>
    /// Ignored while the model is animating, like the swipe check, so no new model is requested
    /// during a transition.
    /// </summary>
    public void Next() {
        if (CurrentModelState != null && !ModelController.IsModelAnimating()) {
            CurrentModelState.Next();
        }
    }

    public void Previous() {
        if (CurrentModelState != null && !ModelController.IsModelAnimating()) {
            CurrentModelState.Previous();
        }
    }

    /// <summary>
    /// Upgrade ids 0 to 4 map to the first through fourth compos and then the special compo, and
    /// each upgrade refreshes the cups afterwards.
    /// </summary>
    public void FirstCompoUpgrade() {
        if (CurrentModelState != null && !ModelController.IsModelAnimating()) {
            CurrentModelState.Upgrade(0);
            GameManager.RefreshCups();
        }
    }

    public void SecondCompoUpgrade() {
        if (CurrentModelState != null && !ModelController.IsModelAnimating()) {
            CurrentModelState.Upgrade(1);
            GameManager.RefreshCups();
        }
    }

    public void ThirdCompoUpgrade() {
        if (CurrentModelState != null && !ModelController.IsModelAnimating()) {
            CurrentModelState.Upgrade(2);
            GameManager.RefreshCups();
        }
    }

    public void FourthCompoUpgrade() {
        if (CurrentModelState != null && !ModelController.IsModelAnimating()) {
            CurrentModelState.Upgrade(3);
            GameManager.RefreshCups();
        }
    }

    public void SpecialCompoUpgrade() {
        if (CurrentModelState != null && !ModelController.IsModelAnimating()) {
            CurrentModelState.Upgrade(4);
            GameManager.RefreshCups();
        }
    }

    /// <summary>
    /// The equip handlers pass a slot: Equip uses Null, while EquipLeft and EquipRight pick an ally
    /// slot. Unlike the upgrades, they run even during animation.
    /// </summary>
    void DoEquip(AllySlot slot = AllySlot.Null) {
        if (CurrentModelState != null) {
            CurrentModelState.Equip(true, slot);
        }
    }

    public void Equip() {
        DoEquip(AllySlot.Null);
    }

    public void EquipLeft() {
        DoEquip(AllySlot.Left);
    }

    public void EquipRight() {
        DoEquip(AllySlot.Right);
    }

    /// <summary>
    /// Unequipping is only forwarded for the ally state, and other states ignore Disequip.
    /// </summary>
    public void Disequip() {
        if (CurrentModelState is AllyModelState) {
            CurrentModelState.Equip(false, AllySlot.Null);
        }
    }

    public void PurchaseWithCoins() {
        if (CurrentModelState != null) {
            CurrentModelState.PurchaseWithCoins();
        }
    }

    public void PurchaseWithDiamonds() {
        if (CurrentModelState != null) {
            CurrentModelState.PurchaseWithDiamonds();
        }
    }

    /// <summary>
    /// Shows only the button whose index equals buttonId in the current tab's set, so 1 shows
    /// Buttons[1]. An out-of-range id such as -1 hides them all.
    /// </summary>
    public void EnableButton(int buttonId) {
        for (int i = 0; i < Buttons.Length; i++) {
            Buttons[i].gameObject.SetActive(i == buttonId);
        }
    }

    public void ShowFragmentView() {
        if (CurrentModelState != null) {
            CurrentModelState.ShowFragmentView();
        }
    }

    /// <summary>
    /// Any tab value outside the listed cases leaves the title text as it was.
    /// </summary>
    void SetUpgradeTitle() {
        if (UpgradeTitle != null) {
            switch (WarehouseViewPage.Instance.Tab) {
                case ItemTypes.PrimaryWeapon:
                case ItemTypes.SecondaryWeapon:
                    UpgradeTitle.text = Localization.Get("wh-title-WeaponUpgrade");
                    break;

                case ItemTypes.Armor:
                    UpgradeTitle.text = Localization.Get("wh-title-ArmorUpgrade");
                    break;

                case ItemTypes.Ally:
                    UpgradeTitle.text = Localization.Get("wh-title-AllyUpgrade");
                    break;
                case ItemTypes.Item:
                    UpgradeTitle.text = Localization.Get("wh-title-ItemDesc");
                    break;
            }
        }
    }

    void SetSpecialCompoTitle() {
        if (SpecialCompoTitle != null) {
            switch (WarehouseViewPage.Instance.Tab) {
                case ItemTypes.PrimaryWeapon:
                case ItemTypes.SecondaryWeapon:
                    SpecialCompoTitle.text = Localization.Get("wh-lbl-WeaponFragment");
                    break;

                case ItemTypes.Armor:
                    SpecialCompoTitle.text = Localization.Get("wh-lbl-ArmorFragment");
                    break;

                case ItemTypes.Ally:
                    SpecialCompoTitle.text = Localization.Get("wh-lbl-AllyFragment");
                    break;
                case ItemTypes.Item:
                    SpecialCompoTitle.text = Localization.Get("wh-lbl-ItemNum");
                    break;
            }
        }
    }

    /// <summary>
    /// The Item tab leaves the first title untouched, so it keeps whatever the previous tab set.
    /// </summary>
    void SetFirstCompoTitle() {
        if (FirstCompoTitle != null) {
            switch (WarehouseViewPage.Instance.Tab) {
                case ItemTypes.PrimaryWeapon:
                case ItemTypes.SecondaryWeapon:
                    FirstCompoTitle.text = Localization.Get("wh-lbl-Weapon1");
                    break;

                case ItemTypes.Armor:
                    FirstCompoTitle.text = Localization.Get("wh-lbl-Armor1");
                    break;

                case ItemTypes.Ally:
                    FirstCompoTitle.text = Localization.Get("wh-lbl-Ally1");
                    break;
                case ItemTypes.Item:
                    break;
            }
        }
    }

    /// <summary>
    /// As with the first title, the Item tab keeps the previous text here.
    /// </summary>
    void SetSecondCompoTitle() {
        if (SecondCompoTitle != null) {
            switch (WarehouseViewPage.Instance.Tab) {
                case ItemTypes.PrimaryWeapon:
                case ItemTypes.SecondaryWeapon:
                    SecondCompoTitle.text = Localization.Get("wh-lbl-Weapon2");
                    break;

                case ItemTypes.Armor:
                    SecondCompoTitle.text = Localization.Get("wh-lbl-Armor2");
                    break;

                case ItemTypes.Ally:
                    SecondCompoTitle.text = Localization.Get("wh-lbl-Ally2");
                    break;
                case ItemTypes.Item:
                    break;
            }
        }
    }

    /// <summary>
    /// The label text is "!" in both branches, and only the red dot's visibility follows show.
    /// </summary>
    public void SetReddot(bool show)
    {
        if (show)
        {
           FragmentReddot.SetActive(true);
           FragmentReddotLabel.text = "!";
        }
        else
        {
            FragmentReddot.SetActive(false);
            FragmentReddotLabel.text = "!";
        }
    }

    /// <summary>
    /// Each non-null compo is switched to the tab's integer value. The detail properties then take
    /// the first five compos by index, so Compos needs at least five entries and those five must be
    /// set.
    /// </summary>
    void SetComponents() {
        for (int i = 0; i < Compos.Length; i++) {
            if (Compos[i] != null) {
                Compos[i].SetCompo((int)WarehouseViewPage.Instance.Tab);
            }
        }
        FirstDetail = Compos[0].CompoDetail;
        SecondDetail = Compos[1].CompoDetail;
        ThirdDetail = Compos[2].CompoDetail;
        FourthDetail = Compos[3].CompoDetail;
        SpecialDetail = Compos[4].CompoDetail;
    }

    /// <summary>
    /// Weapon tabs show the extra Blocks. Armor and Ally tabs show the armor mark, the armor price
    /// and the parent of the first armor button while hiding the primary ones, and every other tab
    /// shows the primary set.
    /// </summary>
    void SetBeforeModelInfo() {
        bool primaryOrSecondary = WarehouseViewPage.Instance.Tab == ItemTypes.PrimaryWeapon || WarehouseViewPage.Instance.Tab == ItemTypes.SecondaryWeapon;
        for (int i = Blocks.Length; i-- > 0; ) {
            Blocks[i].gameObject.SetActive(primaryOrSecondary);
        }
        bool armorOrAlly = WarehouseViewPage.Instance.Tab == ItemTypes.Ally || WarehouseViewPage.Instance.Tab == ItemTypes.Armor;
        PrimaryEuipMark.SetActive(!armorOrAlly);
        PrimaryCashPrice.gameObject.SetActive(!armorOrAlly);
        PrimaryButtons[0].parent.gameObject.SetActive(!armorOrAlly);

        ArmorEuipMark.SetActive(armorOrAlly);
        ArmorCashPrice.gameObject.SetActive(armorOrAlly);
        ArmorButtons[0].parent.gameObject.SetActive(armorOrAlly);
    }

    /// <summary>
    /// Stopping before Play restarts the advance effect, including its child systems, even if it
    /// was still playing.
    /// </summary>
    public void OnAdvance()
    {
        if (PsGunAdvanced)
        {
            PsGunAdvanced.Stop();
            PsGunAdvanced.Play(true);
        }
    }

    /// <summary>
    /// Plays the upgrade tween with the false flag and passes a callback that schedules ShowBack
    /// 0.1 seconds later, which plays it with the true flag.
    /// </summary>
    public void StartUpgradeUiDoTween()
    {
        UpgradeUiDoTween.Play(false, delegate {
            Invoke("ShowBack", 0.1f);
        });
    }

    void ShowBack()
    {
        UpgradeUiDoTween.Play(true, null);
    }
}
