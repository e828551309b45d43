/*
 * Shows a month-long grid of daily rewards and grants the reward for the current slot once per
 * network day. Its persistent state lives in xDataPrefs under one tag: the last claim time, the
 * claim count for this month (ReceiveDays), a month counter (MonthRecord) and the stored month and
 * day. showDailyItems clears the grid and spawns one pooled item per DailyRewardInfo entry, and
 * AddDailyItem marks each item as claimed, today's, or later by comparing its index with
 * ReceiveDays. Update polls every 30 frames to rebuild the grid when the day rolls over and to
 * show the countdown, and OnReceive confirms network time before it advances the counters and
 * credits the reward.
 */
using System;
using UnityEngine;

public class DailyRewardsViewPage : BaseViewPage
{
    /// <summary>
    /// Every persisted key below is stored under this one tag, so all of this page's values share
    /// one xDataPrefs group.
    /// </summary>
    private const string DailyTag = "DailyRewards";

    /// <summary>
    /// Time of the latest confirmed claim; IsNewDay and the month reset in AddDailyItem both
    /// compare against it.
    /// </summary>
    static DateTime ReceiveTime
    {
        get { return xDataPrefs.Get<DateTime>(DailyTag, "ReceiveTime"); }
        set { xDataPrefs.Set(DailyTag, "ReceiveTime", value); }
    }

    /// <summary>
    /// Rises by one for each month change AddDailyItem sees; it is passed to each item and picks
    /// the fragment pool in OnReceive.
    /// </summary>
    int MonthRecord
    {
        get { return xDataPrefs.Get<int>(DailyTag, "MonthRecord"); }
        set { xDataPrefs.Set(DailyTag, "MonthRecord", value); }
    }

    DateTime CurrentMonth
    {
        get { return xDataPrefs.Get<DateTime>(DailyTag, "CurrentMonth"); }
        set { xDataPrefs.Set(DailyTag, "CurrentMonth", value); }
    }

    /// <summary>
    /// The setter clamps to 0–31, so writing 32 stores 31; the value is also the grid index of
    /// today's slot.
    /// </summary>
    int ReceiveDays
    {
        get { return xDataPrefs.Get<int>(DailyTag, "ReceiveDays"); }
        set { xDataPrefs.Set(DailyTag, "ReceiveDays", Mathf.Clamp(value,0,31)); }
    }

    /// <summary>
    /// Network time of the last day-change rebuild, which lets RefreshNewToday fire once per day
    /// rather than on every poll.
    /// </summary>
    static DateTime TodayTime
    {
        get { return xDataPrefs.Get<DateTime>(DailyTag, "TodayTime"); }
        set { xDataPrefs.Set(DailyTag, "TodayTime", value); }
    }

    //是否能领取日常奖励
    public static bool IsNewDay
    {
        get
        {
            return NetworkTime.IsNewDay(ReceiveTime);
        }
    }

    //是不是已经从0点算起
    static bool IsNewToday
    {
        get
        {
            // Needs a new day since both the last claim and the last rebuild; once RefreshNewToday
            // stores TodayTime this turns false until the next day.
            return IsNewDay && NetworkTime.IsNewDay(TodayTime);
        }
    }

    public UIGrid dailyRewardGrid;
    public UIScrollView scrollView;
    DailyRewardItem todayReward;
    GameDataEditor.GDEDailyRewardData todayData;
    public GameObject DescPop;
    public GameObject ReceivePopup;
    public UILabel RightDesc, RightContent, TimeLabel;

    bool isStarted = false;
    bool doing = false;
    public DailyRewardItem ReceiveDailyRewardItem;

    [ContextMenu("show")]
    public void showDailyItems()
    {
        //Note:
        //可以通用的DailyReward界面，需要避免多个DailyReward链接到同一个网络时间验证
        //ReceiveTime记录了已经领取的最晚时间
        //DailyReward存储了每日奖励根据天数增加的表
        //ReceiveDays会记录领取的次数，会跟本月经过的天数相匹配

        if (isStarted)
            return;
        // isStarted turns repeated calls into no-ops until InitDays clears it, and doing blocks
        // re-entry while a build is running.
        if (doing)
            return;
        doing = true;

        // Items come from a pool, so the old ones are despawned before the rebuild; entry i of
        // DailyRewardInfo becomes grid index i.
        RemoveAllDailyItems();
        var RewardInfo = ItemsDataBase.Instance.DailyRewardInfo;
        for (int i = 0; i < RewardInfo.Count; i++)
            AddDailyItem(i, RewardInfo[i]);

        // Layout and scroll are reset only after all items are added, so the grid is arranged once
        // and the view starts at the first item.
        dailyRewardGrid.Reposition();
        scrollView.ResetPosition();

        isStarted = true;
        doing = false;
    }

    //先把每日项目删除干净
    void RemoveAllDailyItems()
    {

        // The outer loop repeats until the grid is empty, so any children the inner pass misses
        // after a detach are caught on a later pass.
        while (dailyRewardGrid.transform.childCount > 0)
        {
            //一次只能移除一个，不知道为什么
            foreach (Transform child in dailyRewardGrid.transform)
            {
                child.SetParent(null);
                UIPrefabPoolManager.Despawn(child.gameObject);
            }
        }
    }

    //添加Index个月内日常奖励
    void AddDailyItem(int index, GameDataEditor.GDEDailyRewardData data)
    {
        // The pooled object is reparented and reset to the local origin with unit scale, so no
        // transform from its earlier use carries over.
        var daily = UIPrefabPoolManager.Spawn("DayRewardItem");

        var itemInfo = daily.GetComponent<DailyRewardItem>();

        daily.transform.SetParent(dailyRewardGrid.transform);
        daily.transform.localPosition = Vector3.zero;
        daily.transform.localScale = Vector3.one;
        daily.SetActive(true);

        // Without network time the else branch shows the item with no tags, no red dot and no
        // click handler.
        var TimeOption = NetworkTime.UtcNow;
        if (TimeOption != null)
        {
            DateTime utcNow = NetworkTime.UtcNow.Value;
            //上一次领取的时候如果时间不是这个月，那么会重置每日领取为0
            if (ReceiveTime.Year != utcNow.Year
                || ReceiveTime.Month != utcNow.Month)
                ReceiveDays = 0;

            //记录下来了本月的日期，只有在月份不符合时修改月份，让月份永远持有原来的月份信息
            if (CurrentMonth.Year != utcNow.Year
                || CurrentMonth.Month != utcNow.Month)
            {
                // On a month change this runs only for the first item, because CurrentMonth is
                // updated at once and later items see a match; MonthRecord goes, for example, from
                // 3 to 4 once per rebuild.
                MonthRecord += 1;
                CurrentMonth = utcNow;
            }

            itemInfo.SetValue(data, MonthRecord);
            itemInfo.DailyReddot.SetActive(false);
            // With ReceiveDays 4, indices 0–3 get the claimed tag, index 4 is today's slot, and
            // indices 5 and up stay plain.
            if (index < ReceiveDays)
            {
                itemInfo.receiveTag.SetActive(true);
                itemInfo.selectTag.SetActive(false);
            }
            else if (index == ReceiveDays)
            {
                todayReward = itemInfo;
                todayData = data;
                itemInfo.receiveTag.SetActive(false);

                // Only a claimable slot gets the red dot and a click that opens the receive popup;
                // otherwise it shows the select tag.
                bool IsNew = IsNewDay;

                itemInfo.selectTag.SetActive(!IsNew);
                if (IsNew)
                {
                    itemInfo.DailyReddot.SetActive(true);
                    itemInfo.onClick = OpenReceivePopup;
                }
            }
            else if (index > ReceiveDays)
            {
                itemInfo.receiveTag.SetActive(false);
                itemInfo.selectTag.SetActive(false);
            }
        }
        else
        {
            itemInfo.SetValue(data, MonthRecord);
            itemInfo.DailyReddot.SetActive(false);
            itemInfo.receiveTag.SetActive(false);
            itemInfo.selectTag.SetActive(false);

        }

    }



    public void OpenDesc()
    {
        DescPop.gameObject.SetActive(true);
        RightDesc.text = Localization.Format("lb-vip-right", new object[] { 0 });
        RightContent.text = Localization.Format("lb-vip-right", new object[] { 0 });
    }

    public void CloseDesc()
    {
        DescPop.gameObject.SetActive(false);
    }

    public void OpenReceivePopup(DailyRewardItem reward)
    {
        ReceivePopup.gameObject.SetActive(true);
        // The popup's item is filled with the clicked reward's data and month value.
        ReceiveDailyRewardItem.SetValue(reward.Data, reward.Month);
    }

    public void CloseReceivePop()
    {
        ReceivePopup.gameObject.SetActive(false);
    }

    public void OnCloseBtnClick()
    {
        UIManager.Instance.ClosePopPage(this);
    }

    void Update()
    {
        // Does nothing until the grid is built and a today's slot has been assigned.
        if (!isStarted || !todayReward)
            return;
        // The check runs on every 30th frame instead of every frame.
        if ((Time.frameCount % 30) == 0)
        {
            RefreshNewToday();

            if (NetworkTime.UtcNow != null)
            {
                bool isNew = IsNewDay;
                todayReward.selectTag.gameObject.SetActive(isNew);
                todayReward.DailyReddot.SetActive(isNew);
                if (IsNewDay)
                {
                    TimeLabel.gameObject.SetActive(false);
                }
                else
                {
                    TimeLabel.gameObject.SetActive(true);
                    // Counts down to the next midnight of the network date, so at 21:15:30 the
                    // rest is 2:44:30, shown as "02:44" with seconds dropped.
                    var restTime = NetworkTime.UtcNow.Value.Date.AddDays(1) - NetworkTime.UtcNow.Value;
                    TimeLabel.text = restTime.Hours.ToString("00") + ":" + restTime.Minutes.ToString("00");
                }
            }
        }
    }

    void RefreshNewToday()
    {
        if (IsNewToday)
        {
            // TodayTime is stored first so the next poll sees IsNewToday as false; InitDays then
            // rebuilds the grid for the new day.
            TodayTime = NetworkTime.UtcNow.Value;
            InitDays();//能刷新说明时间到后一天
        }
    }

    public void InitDays()
    {
        // Clearing isStarted lets showDailyItems get past its guard.
        isStarted = false;
        showDailyItems();
    }

    public void OnReceive()
    {
        // doing blocks a second claim while the network check is pending; the callback resets it
        // whether or not time was obtained.
        if (!doing && IsNewDay)
        {
            doing = true;
            // A null time means the network time could not be fetched, and nothing is granted.
            NetworkTime.Run(datetime => {
                if (datetime != null)
                {


                    // The multiplier is 2 when the entry has a DoubleVIP threshold above 0 that
                    // the player's VIP level meets; for example, DoubleVIP 3, VIP 5 and
                    // RewardAmount 100 give 200.
                    int multi = 1;
                    if (todayData.DoubleVIP > 0
                        && GameManager.VIP >= todayData.DoubleVIP)
                        multi = 2;

                    // Storing the confirmed time makes IsNewDay false until the next day, and the
                    // ReceiveDays increment moves today's slot one index on.
                    ReceiveTime = datetime.Value;
                    ReceiveDays += 1;

                    todayReward.selectTag.SetActive(false);
                    todayReward.receiveTag.SetActive(true);
                    if (todayData.ItemKey.Equals("Fragment"))
                    {

                        // Fragment rewards rotate by month through the pool the calendar shows
                        // (1 to 14, as DailyRewardItem). Item types 0 and 1 both credit guns.
                        int month = MonthRecord % 14 + 1;
                        // For example, MonthRecord 13 gives month 14 and MonthRecord 15 gives
                        // month 2.
                        var monthData = ItemsDataBase.Instance.GetMonthRewardByMonthId(month);
                        if (monthData.ItemType == 0)
                            ItemsDataBase.Instance.GetGunByID(monthData.ItemKey).CurrentFragments += todayData.RewardAmount * multi;
                        else if (monthData.ItemType == 1)
                            ItemsDataBase.Instance.GetGunByID(monthData.ItemKey).CurrentFragments += todayData.RewardAmount * multi;
                        else if (monthData.ItemType == 3)
                            ItemsDataBase.Instance.GetAllyByID(monthData.ItemKey).CurrentFragments += todayData.RewardAmount * multi;
                        else if (monthData.ItemType == 2)
                            ItemsDataBase.Instance.GetArmorByID(monthData.ItemKey).CurrentFragments += todayData.RewardAmount * multi;

                    }
                    else if (todayData.ItemKey.Equals("Coin"))
                    {
                        GameManager.PlusOrMinusPlayerCash(todayData.RewardAmount * multi);
                    }
                    else if (todayData.ItemKey.Equals("Diamond"))
                    {
                        GameManager.PlusOrMinusPlayerDiamond(todayData.RewardAmount * multi);
                    }
                    else
                    {
                        // Any other key is looked up by the entry's ItemName, not its ItemKey, and
                        // added to that item's stock.
                        ItemsDataBase.Instance.GetItem(todayData.ItemName).ItemsStock += todayData.RewardAmount * multi;
                    }
                    // Clearing the click handler stops the claimed item from reopening the popup.
                    todayReward.onClick = null;
                    CloseReceivePop();
                    // Flags the daily red dot for ReddotManager to recompute.
                    ReddotManager.Instance.NeedRefreshDailyDot = true;
                }
                doing = false;
            });

        }
    }

}
