/// <summary>
/// The pages UIManager names, each typed by its class and found under the manager.
/// </summary>
public partial class UIManager
{
    /// <summary>
    /// Each property calls Page&lt;T&gt;() on every read and caches nothing; the type argument, not
    /// the property name, picks the page.
    /// </summary>
    public MainPage MainPage { get { return Page<MainPage>(); } }

    public MapViewPage MapViewPage { get { return Page<MapViewPage>(); } }

    public ChallengeViewPage ChallengeViewPage { get { return Page<ChallengeViewPage>(); } }

    public CupViewPage CupViewPage { get { return Page<CupViewPage>(); } }

    public MissionViewPage MissionViewPage { get { return Page<MissionViewPage>(); } }

    public WarehouseViewPage WarehouseViewPage { get { return Page<WarehouseViewPage>(); } }

    public PrepareViewPage PrepareViewPage { get { return Page<PrepareViewPage>(); } }

    public Lottery.LotteryViewPage LotteryViewPage { get { return Page<Lottery.LotteryViewPage>(); } }

    public Lottery.LotteryRewardPage LotteryRewardPage { get { return Page<Lottery.LotteryRewardPage>(); } }

    public SweepViewPage SweepViewPage { get { return Page<SweepViewPage>(); } }

    public PVPViewPage PVPViewPage { get { return Page<PVPViewPage>(); } }

    public PVPMatchConfirmViewPage PVPMatchConfirmViewPage { get { return Page<PVPMatchConfirmViewPage>(); } }

    public PVPRecordsPopPage PVPRecordsPopPage { get { return Page<PVPRecordsPopPage>(); } }

    public PVPRedeemPopPage PVPRedeemPopPage { get { return Page<PVPRedeemPopPage>(); } }

    public PVPRulesPopPage PVPRulesPopPage { get { return Page<PVPRulesPopPage>(); } }

    public JidiViewPage JidiViewPage { get { return Page<JidiViewPage>(); } }

    public JidiDefenseViewPage JidiDefenseViewPage { get { return Page<JidiDefenseViewPage>(); } }

    public JidiUpgradeViewPage JidiUpgradeViewPage { get { return Page<JidiUpgradeViewPage>(); } }

    public JidiMatchConfirmViewPage JidiMatchConfirmViewPage { get { return Page<JidiMatchConfirmViewPage>(); } }

    public LeaderboardPopPage LeaderboardPopPage { get { return Page<LeaderboardPopPage>(); } }

    /// <summary>
    /// LeaderboardDetailInfo is served through the same Page&lt;T&gt;() lookup as the pages, though
    /// its type name does not end in Page.
    /// </summary>
    public LeaderboardDetailInfo LeaderboardDetailInfo { get { return Page<LeaderboardDetailInfo>(); } }

    public SettingViewPage SettingViewPage { get { return Page<SettingViewPage>(); } }

    /// <summary>
    /// From here several names differ from their types: FirstIAPViewPage returns FirstIAPPopup,
    /// dailyPopPage returns DailyRewardsViewPage, servenDayPopupPage returns SevenDayPopup and
    /// IapViewPage returns ShopViewPage, so look up the page class by the type.
    /// </summary>
    public FirstIAPPopup FirstIAPViewPage { get { return Page<FirstIAPPopup>(); } }

    public IAPDetailPage IapDetailPage { get { return Page<IAPDetailPage>(); } }

    public DailyRewardsViewPage dailyPopPage { get { return Page<DailyRewardsViewPage>(); } }

    public SevenDayPopup servenDayPopupPage { get { return Page<SevenDayPopup>(); } }

    public ShopViewPage IapViewPage { get { return Page<ShopViewPage>(); } }

    public FragmentViewPage FragmentViewPage { get { return Page<FragmentViewPage>(); } }

    /// <summary>
    /// Implements the partial method StartPage by handing MainPage back through the ref parameter,
    /// so the main page is the one chosen to start with; any value passed in is overwritten.
    /// </summary>
    partial void StartPage(ref BaseViewPage page)
    {
        // MainPage runs Page<MainPage>() at this moment, so whatever that returns is what the
        // caller receives.
        page = MainPage;
    }
}
