/*
 * Seven-day sign-in popup. Progress is kept in xDataPrefs under "SignInRewards": a claim count
 * from 0 to 7, the last claim time and a per-day TodayTime marker. showSignInItems rebuilds the
 * grid from the reward list, showing earlier entries as claimed, the entry at the count as today's
 * and later ones as pending. Every 30 frames Update rolls the day over and shows a countdown to
 * the next UTC midnight. OnReceive obtains a time and calls ReceiveTodayReward, which grants
 * coins, diamonds and items, stamps the claim time and raises the count.
 */
using System;
using System.Collections.Generic;
using GameDataEditor;
using LitJson;
using UnityEngine;

public class SevenDayPopup : BaseViewPage
{
    private const string SignInTag = "SignInRewards";

    public UIGrid SignInGrid;
    public UIScrollView scrollView;
    public UILabel TimeLabel;

    private bool isStarted;
    /// <summary>
    /// True while the grid is being rebuilt or a network time request is pending; OnReceive ignores
    /// clicks until it clears.
    /// </summary>
    private bool doing;

    private SignInItemInfo today;
    private GDESevenDayRewardData todayData;

    private Dictionary<int, SignInItemInfo> days;


    public static bool IsAlive
    {
        // Becomes false once seven claims are recorded.
        get { return SignInCount < 7; }
    }

    private static DateTime ReceiveTime
    {
        get { return xDataPrefs.Get<DateTime>(SignInTag, "ReceiveTime"); }
        set { xDataPrefs.Set(SignInTag, "ReceiveTime", value); }
    }

    private static int SignInCount
    {
        get { return xDataPrefs.Get<int>(SignInTag, "SignInCount"); }
        // The setter clamps to 0..7, so increments past 7 leave the count at 7.
        set { xDataPrefs.Set(SignInTag, "SignInCount", Mathf.Clamp(value, 0, 7)); }
    }

    public static bool IsNewDay
    {
        // Passes the stored last-claim time to NetworkTime.IsNewDay; a claim is offered while this
        // is true.
        get { return NetworkTime.IsNewDay(ReceiveTime); }
    }

    private static bool IsNewToday
    {
        // Requires both the last-claim time and the TodayTime marker to count as a new day.
        // Stamping TodayTime makes the daily rebuild in RefreshNewToday happen once.
        get { return IsNewDay && NetworkTime.IsNewDay(TodayTime); }
    }

    private static DateTime TodayTime
    {
        get { return xDataPrefs.Get<DateTime>(SignInTag, "TodayTime"); }
        set { xDataPrefs.Set(SignInTag, "TodayTime", value); }
    }

    #region NOJSON

    public void showSignInItems()
    {
        // Once built, the grid is not rebuilt again; InitDays clears isStarted to force a rebuild.
        if (isStarted) return;
        if (doing) return;
        doing = true;
        if (IsNewToday)
            TodayTime = NetworkTime.UtcNow.Value;
        RemoveAllSignInItems();

        // After seven claims, once a new day arrives the grid is left empty and isStarted stays
        // false, so Update does nothing.
        if (IsNewDay && SignInCount >= 7)
        {
            doing = false;
            return;
        }

        List<GDESevenDayRewardData> signin = ItemsDataBase.Instance.SevenDayRewardInfo;


        for (int i = 0; i < signin.Count; i++)
        {
            AddSignInItem(i, signin[i]);
        }
        SignInGrid.Reposition();
        scrollView.ResetPosition();
        isStarted = true;
        doing = false;
    }

    private void RemoveAllSignInItems()
    {
        // The outer loop repeats until no children remain, since detaching children while
        // enumerating the same transform may leave some behind.
        while (SignInGrid.transform.childCount > 0)
        {
            foreach (Transform child in SignInGrid.transform)
            {
                child.SetParent(null);
                child.gameObject.SetActive(false);
                UIPrefabPoolManager.Despawn(child.gameObject);
            }
        }
    }

    private void AddSignInItem(int index, GDESevenDayRewardData data)
    {
        GameObject go = UIPrefabPoolManager.Spawn("SignInItem");
        SignInItemInfo signInItemInfo = go.GetComponent<SignInItemInfo>();
        go.name = "SignInItem" + index;
        go.transform.SetParent(SignInGrid.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.SetActive(true);
        signInItemInfo.setValue(index, data);
        // Every item's button calls OnReceive, which always claims today's entry no matter which
        // item was clicked.
        EventDelegate.Add(signInItemInfo.GetButton.onClick,
            delegate { OnReceive(); });


        // With SignInCount 2, items 0 and 1 show Got. Item 2 is today and shows Get when IsNewDay,
        // otherwise Getting. Items 3 and later show Getting.
        if (index == SignInCount)
        {
            today = signInItemInfo;
            todayData = data;
            bool show = IsNewDay;
            signInItemInfo.GetButton.gameObject.SetActive(show);
            signInItemInfo.GettingBtn.gameObject.SetActive(!show);
        }
        else
        {
            signInItemInfo.GotBtn.gameObject.SetActive(index < SignInCount);
            signInItemInfo.GettingBtn.gameObject.SetActive(index > SignInCount);
        }


    }


    /// <summary>
    /// Refreshes the new today.
    /// </summary>
    private void RefreshNewToday()
    {
        if (IsNewToday)
        {
            TodayTime = NetworkTime.UtcNow.Value;
            InitDays();
        }
    }

    public void InitDays()
    {
        isStarted = false;
        showSignInItems();
    }

    private void Update()
    {
        // Unity's bool conversion of the component means nothing runs until a grid has been built
        // with a today entry.
        if (!isStarted || !today) return;

        if (IsAlive && Time.frameCount%30 == 0)
        {
            RefreshNewToday();

            DateTime? datetime = NetworkTime.UtcNow;
            if (datetime.HasValue)
            {
                today.GetButton.gameObject.SetActive(IsNewDay);
                if (IsNewDay)
                {
                    TimeLabel.gameObject.SetActive(false);
                }
                else
                {
                    TimeLabel.gameObject.SetActive(true);
                    // Counts down to the next UTC midnight. At 21:15 the span is 2:45, shown as
                    // "02:45"; the span is always under a day, so Hours is enough.
                    TimeSpan span = (NetworkTime.UtcNow.Value.Date.AddDays(1d) - NetworkTime.UtcNow.Value);
                    TimeLabel.text = span.Hours.ToString("00") + ":" + span.Minutes.ToString("00");
                }
            }
            else if (GameManager.IsGuiding && SignInCount == 0)
            {
                TimeLabel.gameObject.SetActive(false);
                today.GetButton.gameObject.SetActive(true);
            }
        }
    }

    #endregion

    /// <summary>
    /// Raises the back button BTN click event.
    /// </summary>
    public void OnBtnBackClick()
    {
        RemoveAllSignInItems();
        MaskEnd();
    }

    /// <summary>
    /// Raises the special right click event.
    /// </summary>
    public void OnSpecialRightClick()
    {
        UIManager.Instance.TranslatePage(this, UIManager.Instance.IapDetailPage);
    }

    /// <summary>
    /// Masks the end.
    /// </summary>
    private void MaskEnd()
    {
        UIManager.Instance.SetMaskClickFalse();
    }

    public void OnCloseBtnClick()
    {
        UIManager.Instance.ClosePopPage(this);
    }


    public void OnReceive()
    {
        if (!doing)
        {
            if (IsNewDay)
            {
                doing = true;
                // The claim uses the time passed to the callback. If that time is missing, nothing
                // is granted, but doing is still reset.
                NetworkTime.Run(delegate(DateTime? adatetime)
                {
                    if (adatetime.HasValue)
                    {
                        ReceiveTodayReward(adatetime.Value);
                    }
                    doing = false;
                });
            }
            else if (GameManager.IsGuiding && SignInCount == 0)
            {
                // A guided first claim uses the device's UTC clock instead of network time.
                ReceiveTodayReward(DateTime.UtcNow);
                doing = false;
            }
        }
    }

    private void ReceiveTodayReward(DateTime receiveTime)
    {
        GameManager.PlusOrMinusPlayerCash(todayData.Coins);
        GameManager.PlusOrMinusPlayerDiamond(todayData.Diamonds);

        // ItemType 0 or 1 is a gun, 2 armor, 3 an ally and 4 a stocked item found by name. With an
        // amount of 1, an unowned item is granted and its mission recorded, while an owned one
        // gives 5 fragments instead. Any other amount adds that many fragments.
        if (todayData.ItemType == 0 || todayData.ItemType == 1)
        {
            var gun = ItemsDataBase.Instance.GetGunByID(todayData.ItemKey);
            if (todayData.ItemAmount == 1)
            {
                if (gun.IsPurchased)
                {
                    gun.CurrentFragments += 5;
                }
                else
                {
                    gun.IsPurchased = true;
                    MissionController.Instance.Collect(MissionController.MissionGroup.Main,
                                                       MissionController.MissionName.Weapon, 1, string.Empty, 0);
                }
            }
            else
            {
                gun.CurrentFragments += todayData.ItemAmount;
            }
        }
        else if (todayData.ItemType == 3)
        {
            var ally = ItemsDataBase.Instance.GetAllyByID(todayData.ItemKey);
            if (todayData.ItemAmount == 1)
            {
                if (ally.IsPurchased)
                {
                    ally.CurrentFragments += 5;
                }
                else
                {
                    ally.IsPurchased = true;
                    MissionController.Instance.Collect(MissionController.MissionGroup.Main,
                                                       MissionController.MissionName.Ally, 1, string.Empty, 0);
                }
            }
            else
            {
                ally.CurrentFragments += todayData.ItemAmount;
            }
        }
        else if (todayData.ItemType == 2)
        {
            var armor = ItemsDataBase.Instance.GetArmorByID(todayData.ItemKey);
            if (todayData.ItemAmount == 1)
            {
                if (armor.IsPurchased)
                {
                    armor.CurrentFragments += 5;
                }
                else
                {
                    armor.IsPurchased = true;
                    MissionController.Instance.Collect(MissionController.MissionGroup.Main,
                                                       MissionController.MissionName.Equipment, 1, string.Empty, 0);
                }
            }
            else
            {
                armor.CurrentFragments += todayData.ItemAmount;
            }
        }
        else if (todayData.ItemType == 4)
        {
            ItemsDataBase.Instance.GetItem(todayData.ItemName).ItemsStock += todayData.ItemAmount;
        }

        // The button states switch to claimed before the time is stored; SignInCount++ goes
        // through the clamping setter, and the red dot is flagged for refresh.
        today.GetButton.gameObject.SetActive(false);
        today.GotBtn.gameObject.SetActive(true);
        ReceiveTime = receiveTime;
        SignInCount++;
        ReddotManager.Instance.NeedRefreshSevenDayDot = true;
    }
}
