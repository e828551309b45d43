/*
 * Runs the warehouse page. It keeps a static Instance, tracks which item tab is open, and
 * broadcasts Messenger events when the tab changes or the model view needs a refresh. Red-dot
 * counts for the four equipment tabs are refreshed on show if ReddotManager is ready; otherwise
 * Update retries every 30th frame until it is. The page reopens the fragment popup when it was
 * flagged as open, sets AllyUIPoseBehaviour's warehouse flag while visible, and on back returns to
 * the page chosen by FromIndex.
 */
using UnityEngine;

public class WarehouseViewPage : BasePrimaryViewPage
{
    /// <summary>
    /// Event names that other code can subscribe to through Messenger.
    /// </summary>
    public static string OnUiRefresh = "OnWarehouseUIRefresh";
    public static string OnUiToggleChange = "OnWarehouseToggleChange";
    public static WarehouseViewPage Instance { get; private set; }

    public int FromIndex { get; set; }
    /// <summary>
    /// Writing this also pushes the value to ModelStateManager, so the two stay in step.
    /// </summary>
    public int SetIndex
    {
        get { return _setIndex; }
        set
        {
            _setIndex = value;
            ModelStateManager.Instance.SetIndex = _setIndex;
        }
    }
    public ItemTypes Tab
    {
        get { return _tab; }
        // Every assignment broadcasts OnUiToggleChange, even when the tab does not change.
        private set
        {
            _tab = value;
            Messenger.Broadcast(OnUiToggleChange);
        }
    }
    /// <summary>
    /// Stays true until a refresh succeeds, and is set again each time the page is shown.
    /// </summary>
    public bool NeedRefreshDot = true;
    public GameObject PrimaryReddot;
    public UILabel PrimaryReddotLabel;
    public GameObject SecondaryReddot;
    public UILabel SecondaryReddotLabel;
    public GameObject AllyReddot;
    public UILabel AllyReddotLabel;
    public GameObject ArmorReddot;
    public UILabel ArmorReddotLabel;

    /// <summary>
    /// Starts at -1, the same value OnBtnBackClick restores.
    /// </summary>
    private int _setIndex = -1;
    public bool IsShowingFragmentView = false;

    public UIToggle[] UiToggles;
    private ItemTypes _tab;

    private void Awake()
    {
        // Instance points to the most recently awakened page.
        Instance = this;
    }

    private void Update()
    {
        // Polling on every 30th frame (30, 60, 90, …) limits the checks while waiting for the dot
        // manager to be ready.
        if (Time.frameCount%30 == 0 && NeedRefreshDot)
        {
            if (ReddotManager.Instance.IsReady)
            {
                RefreshDot();
                NeedRefreshDot = false;
            }
        }
    }

    public override void OnShow()
    {
		base.OnShow();
        NeedRefreshDot = true;
        // Set while the page is visible and cleared in OnHide.
        AllyUIPoseBehaviour.IsWarehousePage = true;
        if (ReddotManager.Instance.IsReady)
        {
            RefreshDot();
            NeedRefreshDot = false;
        }
        // Reopens the fragment popup when IsShowingFragmentView is set.
        if (IsShowingFragmentView) UIManager.Instance.OpenPopPage(UIManager.Instance.FragmentViewPage);
    }

    public override void OnHide()
    {
		AllyUIPoseBehaviour.IsWarehousePage = false;
        base.OnHide();
    }
    
    public void RefreshModelView()
    {
        Messenger.Broadcast(OnUiRefresh);
    }

    public void RefreshDot()
    {
        var aaa = ReddotManager.Instance.CheckAllDotByType(ItemTypes.PrimaryWeapon);
        // A dot shows only for a non-zero count, and its label shows that count.
        PrimaryReddot.SetActive(!(aaa == 0));
        PrimaryReddotLabel.text = aaa.ToString();

        var bbb = ReddotManager.Instance.CheckAllDotByType(ItemTypes.SecondaryWeapon);
        SecondaryReddot.SetActive(!(bbb == 0));
        SecondaryReddotLabel.text = bbb.ToString();

        var ccc = ReddotManager.Instance.CheckAllDotByType(ItemTypes.Ally);
        AllyReddot.SetActive(!(ccc == 0));
        AllyReddotLabel.text = ccc.ToString();

        var ddd = ReddotManager.Instance.CheckAllDotByType(ItemTypes.Armor);
        ArmorReddot.SetActive(!(ddd == 0));
        ArmorReddotLabel.text = ddd.ToString();
    }

    public void SetToggle(ItemTypes type)
    {
        // UiToggles is indexed by the ItemTypes value, so its order must match the enum. NGUI's
        // UIToggle does not notify when the value is unchanged, so a toggle that is already on has
        // Tab set here directly to still broadcast the change.
        if (UiToggles[(int) type].value == true)
        {
            Tab = type;
        }
        UiToggles[(int) type].value = true;
    }

    public void OnToggle()
    {
        // Only the toggle that turns on sets Tab; the one turning off is ignored. Matching is by
        // GameObject name against the toggle stored at each type's index.
        if (UIToggle.current.value)
        {
            if (UiToggles[(int) ItemTypes.PrimaryWeapon].name.Equals(UIToggle.current.name))
            {
                Tab = ItemTypes.PrimaryWeapon;
            }
            else if (UiToggles[(int) ItemTypes.SecondaryWeapon].name.Equals(UIToggle.current.name))
            {
                Tab = ItemTypes.SecondaryWeapon;
            }
            else if (UiToggles[(int) ItemTypes.Armor].name.Equals(UIToggle.current.name))
            {
                Tab = ItemTypes.Armor;
            }
            else if (UiToggles[(int) ItemTypes.Ally].name.Equals(UIToggle.current.name))
            {
                Tab = ItemTypes.Ally;
            }
            else if (UiToggles[(int) ItemTypes.Item].name.Equals(UIToggle.current.name))
            {
                Tab = ItemTypes.Item;
            }
        }
    }

    /// <summary>
    /// FromIndex picks the return page: 0 prepare, 1 main, 2 challenge. Any other value leaves the
    /// page in place. The set index is reset, in ModelStateManager too.
    /// </summary>
    public void OnBtnBackClick()
    {
        switch (FromIndex)
        {
            case 0:
                UIManager.Instance.TranslatePage(this, UIManager.Instance.PrepareViewPage);
                break;
            case 1:
                UIManager.Instance.TranslatePage(this, UIManager.Instance.MainPage);
                break;
            case 2:
                UIManager.Instance.TranslatePage(this, UIManager.Instance.ChallengeViewPage);
                break;
        }
        SetIndex = -1;
    }
}
