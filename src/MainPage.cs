/*
 * Drives the main menu. Buttons set GameManager.LevelMode or open pages and popups through
 * UIManager, and a polling Update keeps the mission, warehouse, seven-day, daily, first-pay and
 * lottery indicators in step with ReddotManager and GameManager. Start fills the ranking grid with
 * 20 placeholder rows and requests the ranking list, whose callback replaces them with parsed
 * entries. The lottery indicator comes from two Record instances that read the same stored
 * counters as LotteryViewPage.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using LitJson;
using Lottery;
using UnityEngine;

public class MainPage : BasePrimaryViewPage
{
    public GameObject RankGroup;
    public GameObject RankContent;
    public UIGrid RankingGrid;
    public GameObject FirstBtn;
    public GameObject SecondBtn;
    public GameObject ThirdBtn;
    public GameObject FirstPayReddot;
    public GameObject FirstPayPS;
    public GameObject MissionReddot;
    public UILabel MissionReddotLabel;
    public GameObject WarehouseReddot;
    public UILabel WarehouseReddotLabel;
    public GameObject LotteryReddot;
    public UILabel LotteryReddotLabel;
    public GameObject SevenDayButton;
    public GameObject SevenDayReddot;
    public GameObject DailyReddot;
    public UILabel CupLabel;

    public GameObject AddDayButton;

    private bool _rankShow;

    /// <summary>
    /// Set on each OnShow and cleared once RefreshDot has run while ReddotManager is ready. If the
    /// page is shown before ReddotManager is ready, Update fills in the counts later.
    /// </summary>
    private bool _needRefreshDot = true;

    private LotteryViewPage.Record _silver;
    private LotteryViewPage.Record _gold;

    /// <summary>
    /// Static, so the launch interstitial is considered at most once per process, on the first
    /// OnShow of any MainPage.
    /// </summary>
    private static bool _hasShowLauchAd = false;

	// Use this for initialization
    // ReSharper disable once UnusedMember.Local
	private void Start () {
        // These records share their xDataPrefs keys with the lottery page, so draws made there
        // show up here at the next check.
        _silver = new LotteryViewPage.Record(LotteryViewPage.Type.Silver);
        _gold = new LotteryViewPage.Record(LotteryViewPage.Type.Gold);

        if (RankContent)
        {
            RankContent.SetActive(false);
        }
        // Placeholder rows fill the grid until RankingListCallback replaces them; if the request
        // fails, they stay.
        CreateEmptyRanking();
        NetManager.Instance.getRankingList(RankingListCallback);
        AddDayButton.SetActive(false);
        // ReSharper disable once UnusedVariable
        var init = ItemsDataBase.Instance;

        SevenDayButton.SetActive(SevenDayPopup.IsAlive);
    }

    public override void OnShow()
    {
        base.OnShow();
        _needRefreshDot = true;
        if (ReddotManager.Instance.IsReady)
        {
            RefreshDot();
            _needRefreshDot = false;
        }

        SevenDayReddot.SetActive(ReddotManager.Instance.SevenDayShowDot);
        DailyReddot.SetActive(ReddotManager.Instance.DailyShowDot);
        CupLabel.text = "+" + GameManager.GetCupDamage() + "%";

        // The flag is set even when guiding or removed ads skip the ad, so later shows never retry
        // it.
        if (!_hasShowLauchAd)
        {
            if (!GameManager.IsGuiding && !GameManager.RemoveAds)
			{
				PluginController.Instance.ShowInterstitial(true);
			}

            _hasShowLauchAd = true;
        }
        //首付特效
        FirstPayPS.SetActive(GameManager.FirstPayTag != -1);
    }

    public override void OnHide()
    {
        base.OnHide();
        FirstPayPS.SetActive(false);
    }

    /// <summary>
    /// Badge counts come from ReddotManager, queried with 0 for missions and Undefine for the
    /// warehouse. Each dot is hidden when its count is 0, but its label is still written.
    /// </summary>
    public void RefreshDot()
    {
        var missionCount = ReddotManager.Instance.CheckMissionReddot(0);
        MissionReddot.SetActive(missionCount != 0);
        MissionReddotLabel.text = missionCount.ToString();
        var warehouseCount = ReddotManager.Instance.CheckWarehouseReddot(ItemTypes.Undefine);
        WarehouseReddot.SetActive(warehouseCount != 0);
        WarehouseReddotLabel.text = warehouseCount.ToString();
    }

    /// <summary>
    /// Counts free lottery draws, from 0 to 2. IsFree is called without a label, so it changes no
    /// lottery-page UI, but it still runs the Record's day-reset check.
    /// </summary>
    private void RefreshLotteryReddot()
    {
        var silverFree = _silver.IsFree();
        var goldFree = _gold.IsFree();
        var count = 0;
        if (silverFree) { count++; }
        if (goldFree) { count++; }

        if (0 < count)
        {
            LotteryReddot.SetActive(true);
            LotteryReddotLabel.text = count.ToString();
        }
        else
        {
            LotteryReddot.SetActive(false);
        }
    }

    /// <summary>
    /// Indicator work is spread over frames: the red-dot flags every 30th frame, and the lottery
    /// and first-pay state every 60th. The seven-day and daily flags are cleared once applied, so
    /// ReddotManager must set them again to ask for another update.
    /// </summary>
    private void Update()
    {
        if (Time.frameCount % 30 == 0)
        {
            if (_needRefreshDot && ReddotManager.Instance.IsReady)
            {
                RefreshDot();
                _needRefreshDot = false;
            }

            if (ReddotManager.Instance.NeedRefreshSevenDayDot)
            {
                SevenDayReddot.SetActive(ReddotManager.Instance.SevenDayShowDot);
                ReddotManager.Instance.NeedRefreshSevenDayDot = false;
            }

            if (ReddotManager.Instance.NeedRefreshDailyDot)
            {
                DailyReddot.SetActive(ReddotManager.Instance.DailyShowDot);
                ReddotManager.Instance.NeedRefreshDailyDot = false;
            }
        }

        if (Time.frameCount % 60 == 0)
        {
            RefreshLotteryReddot();
            FirstPayReddot.SetActive(GameManager.FirstPayTag == 1);
            // Here the first-pay effect also needs CanTransPage, unlike in OnShow.
            FirstPayPS.SetActive(GameManager.FirstPayTag != -1 && CanTransPage);
        }
    }

    public void OnAddDayClick()
    {
        GameManager.ExtraDayCount ++;
    }

    public void OnUserDetailClick()
    {
        ShowUserDetail();
    }

    /// <summary>
    /// Sets the warehouse FromIndex before switching to that page, and selects the primary weapon
    /// tab after the switch.
    /// </summary>
    public void OnWeaponClick()
    {
        var gun = ItemsDataBase.Instance.GetEquipedGuns()[0];
        UIManager.Instance.WarehouseViewPage.FromIndex = 1;
        UIManager.Instance.TranslatePage(this,UIManager.Instance.WarehouseViewPage);
        UIManager.Instance.WarehouseViewPage.SetToggle(ItemTypes.PrimaryWeapon);
    }


    public void OnBtnMissionClick()
    {
        var gun = ItemsDataBase.Instance.GetEquipedGuns()[0];
        UIManager.Instance.WarehouseViewPage.FromIndex = 1;
        UIManager.Instance.TranslatePage(this,UIManager.Instance.MissionViewPage);
        
    }


    public void OnFirstIapClick()
    {
        UIManager.Instance.FirstIAPViewPage.SetView(true);
        UIManager.Instance.OpenPopPage(UIManager.Instance.FirstIAPViewPage);
    }

    /// <summary>
    /// A challenge level left as the current level is cleared before the map opens in normal mode.
    /// </summary>
    public void OnFirstBtnClick()
    {
	    GameManager.LevelMode = GameManager.GameMode.Normal;
	    if (GameManager.CurrentPlayingLevel != null && GameManager.CurrentPlayingLevel.Type == (int) GameManager.GameMode.Challenge)
	    {
		    GameManager.CurrentPlayingLevel = null;
	    }
        UIManager.Instance.TranslatePage(this, UIManager.Instance.MapViewPage);
    }

    public void OnSecondBtnClick()
    {
		GameManager.LevelMode = GameManager.GameMode.Dungeon;
		UIManager.Instance.TranslatePage(this, UIManager.Instance.MapViewPage);
    }

    public void OnThirdBtnClick()
    {
		GameManager.LevelMode = GameManager.GameMode.Challenge;
		UIManager.Instance.TranslatePage(this, UIManager.Instance.ChallengeViewPage);
    }

    public void OnFourthBtnClick()
    {
		GameManager.LevelMode = GameManager.GameMode.Endless;
		UIManager.Instance.TranslatePage(this, UIManager.Instance.MapViewPage);
	}

    public void OnDailyRewardClick()
    {
        UIManager.Instance.OpenPopPage(UIManager.Instance.dailyPopPage);
        UIManager.Instance.dailyPopPage.showDailyItems();
    }

    public void OnSevenDaySignInClick()
    {
        UIManager.Instance.OpenPopPage(UIManager.Instance.servenDayPopupPage);
        UIManager.Instance.servenDayPopupPage.showSignInItems();
    }

    public void OnCupButtonClick()
    {
        UIManager.Instance.TranslatePage(this, UIManager.Instance.CupViewPage);
    }

    /// <summary>
    /// Toggles the ranking panel. It moves the group 0.8 units right or back left, switches the
    /// panel alpha between 0.99 and 1, and shows or hides the content; _rankShow records which side
    /// the group is on.
    /// </summary>
    public void OnShowRankingClick()
    {
        if (_rankShow)
        {
            RankGroup.transform.Translate(Vector3.left * 4 / 5);
            GetComponent<UIPanel>().alpha = 1f;
            RankContent.SetActive(false);
            _rankShow = false;
        }
        else
        {
            RankGroup.transform.Translate(Vector3.right * 4 / 5);
            GetComponent<UIPanel>().alpha = 0.99f;

            RankContent.SetActive(true);
            _rankShow = true;
        }
    }

    /// <summary>
    /// Network errors are only logged. The body is a ResponseObj whose content, when status is 1,
    /// is a second JSON string holding the ranking array; any other status leaves the grid as it
    /// is.
    /// </summary>
    public void RankingListCallback(WWW www)
    {
        if (www.error != null)
        {
            DEBUG.Log("get group error is :" + www.error);

        }
        else
        {
            var jsonData = www.text;

            var obj = JsonMapper.ToObject<ResponseObj>(jsonData);

            if (obj.status == 1)
            {
                var strdata = obj.content;
                var rankinglist = JsonMapper.ToObject<List<Ranking>>(strdata);

                UpdateRanking(rankinglist);
            }
        }
    }

    /// <summary>
    /// Destroys every existing row, starting from the last child, then adds one row per entry.
    /// Labels are written on the loaded RankItem resource before each AddChild, so each new row
    /// carries its own entry's values. An entry is skipped if the resource fails to load.
    /// </summary>
    public void UpdateRanking(List<Ranking> list)
    {
        DEBUG.Log("ranking count:" + list.Count);

        if (RankingGrid != null)
        {
            var gridTrans = RankingGrid.transform;
            for (var c = gridTrans.childCount - 1; c >= 0; c--)
            {
                NGUITools.Destroy(gridTrans.GetChild(c).gameObject);
            }
        }

        var count = list.Count;
        for (var i = 0; i < count; i++)
        {
            var one = list[i];

            var itemObj = Resources.Load("RankItem") as GameObject;
            if (!itemObj)
            {
                continue;
            }
            var nameLabel = itemObj.transform.Find("UserInfo/NameLabel").gameObject.GetComponent<UILabel>();
            var levelLabel = itemObj.transform.Find("UserInfo/LevelLabel").gameObject.GetComponent<UILabel>();
            var rankLabel = itemObj.transform.Find("UserInfo/RankLabel").gameObject.GetComponent<UILabel>();

            nameLabel.text = one.playerName;
            levelLabel.text = Localization.Format("lb-Lv", one.LV);
            rankLabel.text = Localization.Format("lb-Rank", one.rank);

            if (RankingGrid != null)
            {
                NGUITools.AddChild(RankingGrid.gameObject, itemObj);
            }
        }

        if (RankingGrid != null)
        {
            RankingGrid.repositionNow = true;
            RankingGrid.Reposition();
        }
    }

    public void CreateEmptyRanking()
    {
        if (RankingGrid)
        {
            for (var i = 0; i < 20; i++)
            {
                var itemObj = Resources.Load("RankItem") as GameObject;
                NGUITools.AddChild(RankingGrid.gameObject, itemObj);
            }

            RankingGrid.repositionNow = true;
            RankingGrid.Reposition();
        }
    }

    /// <summary>
    /// The waiting indicator is ended first, on every path. A status of 1 stores the parsed PVPRank
    /// in ServerData.playerPvpRank before the detail popup opens.
    /// </summary>
    public void RankInfoCallback(WWW www)
    {
       
        UIManager.Instance.WaitingEnd();

        if (www.error != null)
        {
            DEBUG.Log("get rank info error is :" + www.error);
        }
        else
        {
            var jsonData = www.text;

            var obj = JsonMapper.ToObject<ResponseObj>(jsonData);
            if (obj.status == 1)
            {
                var strdata = obj.content;
                var info = JsonMapper.ToObject<PVPRank>(strdata);
                ServerData.playerPvpRank = info;
                
                ShowUserDetail();
            }
        }
    }

    public void ShowUserDetail()
    {
        UIManager.Instance.LeaderboardDetailInfo.SetLocalUserInfo();
        UIManager.Instance.OpenPopPage(UIManager.Instance.LeaderboardDetailInfo);
    }

    public void OnLotteryClick()
    {
        UIManager.Instance.TranslatePage(this, UIManager.Instance.LotteryViewPage);
    }
}
