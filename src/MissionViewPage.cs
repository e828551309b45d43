/*
 * Shows a two-tab mission list, daily and main, each in its own scroll view and grid, and keeps
 * the tab badges in step with ReddotManager. Each assignment to Tab calls RefreshMissions, which
 * either rebuilds that tab's grid from MissionController's map or just refreshes the items it
 * built before. Tab is set from SetToggle on show or from OnToggle on a click. Built items come
 * from UIPrefabPoolManager and are kept in one cache per tab, keyed by display order, so a rebuild
 * clears the cache and despawns the old objects first. Badge counts are drawn once ReddotManager
 * is ready, either in OnShow or later from Update.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MissionViewPage : BasePrimaryViewPage
{
    /// <summary>
    /// Set on every show; while true, Update keeps checking and draws the badges once ReddotManager
    /// is ready.
    /// </summary>
    public bool NeedRefreshDot = true;
    public UIToggle[] UiToggles;
    public UIGrid DailyMissionGrid;
    public UIScrollView DailyScrollView;
    public UIGrid MainMissionGrid;
    public UIScrollView MainScrollView;
    public GameObject DailyReddot;
    public UILabel DailyReddotLabel;
    public GameObject MainReddot;
    public UILabel MainReddotLabel;
    /// <summary>
    /// While false, the next RefreshMissions for that tab does a full rebuild instead of a refresh.
    /// </summary>
    private bool _isDailyInit;
    private bool _isMainInit;
    /// <summary>
    /// None only until the first OnShow, which then picks Daily.
    /// </summary>
    private BaseMission.MissionTypes _tab = BaseMission.MissionTypes.None;
    /// <summary>
    /// Keys are the display index from AddMissionItem (0, 1, 2... within one build); Dictionary.Add
    /// throws on a repeated key, so RefreshMissions clears this before each rebuild.
    /// </summary>
    private readonly Dictionary<int, MissionItem> _cachedDailyMissionItem = new Dictionary<int, MissionItem>();
    private readonly Dictionary<int, MissionItem> _cachedMainMissionItem = new Dictionary<int, MissionItem>();

    public BaseMission.MissionTypes Tab
    {
        get { return _tab; }
        // Every assignment reloads or refreshes the list, even when the value is unchanged;
        // OnToggle compares first to avoid that.
        private set
        {
            _tab = value;
            RefreshMissions();
        }
    }

    public override void OnShow()
    {
        base.OnShow();

        // Reopening the page keeps the last tab; only a page that has never been shown falls back
        // to Daily.
        SetToggle((BaseMission.MissionTypes) (Tab != BaseMission.MissionTypes.None ? Tab : BaseMission.MissionTypes.Daily));

        NeedRefreshDot = true;

        if (ReddotManager.Instance.IsReady)
        {
            RefreshDot();
            NeedRefreshDot = false;
        }
    }

    public void RefreshDot()
    {
        // The two counts feed the daily and main badges; a zero count hides the badge, but its
        // label is still written.
        var dailyCount = ReddotManager.Instance.CheckMissionReddot(1);
        var mainCount = ReddotManager.Instance.CheckMissionReddot(2);

        DailyReddot.SetActive(dailyCount != 0);
        DailyReddotLabel.text = dailyCount.ToString();

        MainReddot.SetActive(mainCount != 0);
        MainReddotLabel.text = mainCount.ToString();
    }

    void Update()
    {
        // Checks only on every 30th frame, so a deferred badge update can lag by up to 29 frames.
        if (Time.frameCount % 30 == 0)
        {
            if (NeedRefreshDot && ReddotManager.Instance.IsReady)
            {
                RefreshDot();
                NeedRefreshDot = false;
            }
        }
    }

    /// <summary>
    /// 清除当前任务栏
    /// </summary>
    public void RemoveAllMissions(UIGrid missionGrid)
    {
        // Children are detached inside the loop; the outer while repeats until the grid reports no
        // children left.
        while (missionGrid.transform.childCount > 0)
        {
            foreach (Transform resultItem in missionGrid.transform)
            {
                resultItem.SetParent(null);
                UIPrefabPoolManager.Despawn(resultItem.gameObject);
            }
        }
    }

    public void RefreshMissions()
    {
        if (Tab == BaseMission.MissionTypes.Daily)
        {
            DailyScrollView.gameObject.SetActive(true);
            MainScrollView.gameObject.SetActive(false);
            // The flag is cleared after a rebuild, so later visits to the tab only refresh the
            // existing items until MissionController sets it again.
            if (!_isDailyInit || MissionController.Instance.DailyProgressUpdated)
            {
                _cachedDailyMissionItem.Clear();
                RemoveAllMissions(DailyMissionGrid);
                InitDailyMission();
                // Reposition runs after all the spawns so the grid lays out the new children, then
                // the scroll view is put back to its start.
                DailyMissionGrid.Reposition();
                DailyScrollView.ResetPosition();
                _isDailyInit = true;
                MissionController.Instance.DailyProgressUpdated = false;
            }
            else
            {
                UpdateDailyMission();
            }
        }
        else
        {
            DailyScrollView.gameObject.SetActive(false);
            MainScrollView.gameObject.SetActive(true);

            if (!_isMainInit || MissionController.Instance.MainProgressUpdated)
            {
                _cachedMainMissionItem.Clear();
                RemoveAllMissions(MainMissionGrid);
                InitMainMission();
                MainMissionGrid.Reposition();
                MainScrollView.ResetPosition();
                _isMainInit = true;
                MissionController.Instance.MainProgressUpdated = false;
            }
            else
            {
                UpdateMainMission();
            }
        }
    }

    /// <summary>
    /// Builds the daily list in two passes so that ready entries come first. The first pass adds
    /// unlocked completed missions and claim windows that are open now, collecting the rest; the
    /// second adds only the collected entries that are unlocked. index runs across both passes, so
    /// each item gets a unique cache key and name.
    /// </summary>
    public void InitDailyMission()
    {
        var dic = MissionController.Instance.DailyMissionMap;

        int index = 0;

        List<DailyMissionModel> unCompletedList = new List<DailyMissionModel>();

        foreach (var entry in dic)
        {
            // Entries with these two names never appear in the list.
            if (entry.Value.MissionName.Equals("TestDiamonds") || entry.Value.MissionName.Equals("TestAction"))
            {
                continue;
            }

            // Time-window entries whose CurrentComplete is -1 skip this branch and take the normal
            // unlock and complete test below.
            if (entry.Value.MissionName.StartsWith("ReceiveAction") && entry.Value.CurrentComplete != -1)
            {
                int[] time = new int[2];
                // ExtraParam holds "start-end" hours; int.Parse throws FormatException if either
                // part is not an integer, and indexing throws if there is no dash.
                string[] strTime = entry.Value.ExtraParam.Split("-".ToCharArray());
                time[0] = int.Parse(strTime[0]);
                time[1] = int.Parse(strTime[1]);

                if (NetworkTime.UtcNow != null)
                {
                    DateTime data = NetworkTime.UtcNow.Value;
                    // Shifts UTC to UTC+8 and wraps past midnight: at 17:xx UTC the sum is 25, so
                    // curhour is 17 - 16 = 1.
                    int curhour = data.Hour + 8 >= 24 ? data.Hour - 16 : data.Hour + 8;

                    // The window includes its start and excludes its end. With ExtraParam "12-14",
                    // hours 12 and 13 list the entry in the first group and hours before 12 defer
                    // it to the second pass. At hour 14 or later it is dropped.
                    if (curhour >= time[0] && curhour < time[1])
                    {
                        AddMissionItem(index++, entry.Value, DailyMissionGrid);
                    }
                    else if (curhour < time[0])
                    {
                        unCompletedList.Add(entry.Value);
                    }
                }
                else
                {
                    // Without network time the window cannot be checked, so the entry is deferred
                    // rather than dropped.
                    unCompletedList.Add(entry.Value);
                }

                continue;
            }

            if (entry.Value.IsUnlock() && entry.Value.IsComplete())
            {
                AddMissionItem(index++, entry.Value, DailyMissionGrid);
            }
            else
            {
                unCompletedList.Add(entry.Value);
            }
        }

        // Deferred entries that are still locked are dropped here.
        for (int i = 0; i < unCompletedList.Count; i++)
        {
            if (unCompletedList[i].IsUnlock())
            {
                AddMissionItem(index++, unCompletedList[i], DailyMissionGrid);
            }
        }
    }

    /// <summary>
    /// Each cached item redraws itself from its mission; nothing is respawned.
    /// </summary>
    public void UpdateDailyMission()
    {
        foreach (var entry in _cachedDailyMissionItem)
        {
            entry.Value.RefreshMission();
        }
    }

    /// <summary>
    /// Two passes over the same map put unlocked completed missions before unlocked incomplete
    /// ones, each group in the map's enumeration order; locked missions never appear.
    /// </summary>
    public void InitMainMission()
    {
        var dic = MissionController.Instance.MainMissionMap;

        int index = 0;
        foreach (var entry in dic)
        {
            if (entry.Value.IsUnlock() && entry.Value.IsComplete())
            {
                AddMissionItem(index++, entry.Value, MainMissionGrid);
            }
        }

        foreach (var entry in dic)
        {
            if (entry.Value.IsUnlock() && !entry.Value.IsComplete())
            {
                AddMissionItem(index++, entry.Value, MainMissionGrid);
            }
        }
    }

    public void UpdateMainMission()
    {
        foreach (var entry in _cachedMainMissionItem)
        {
            entry.Value.RefreshMission();
        }
    }

    /// <summary>
    /// Spawns a pooled item, names it "mission" plus its index and parents it to the grid at zero
    /// offset and unit scale. The grid is not repositioned here, so callers call Reposition after
    /// their batch.
    /// </summary>
    private void AddMissionItem(int index, BaseMission mission, UIGrid missionGrid)
    {
        GameObject resultItem = UIPrefabPoolManager.Spawn("MissionItem");
        MissionItem resultItemItem = resultItem.GetComponent<MissionItem>();
        resultItem.name = "mission" + index;
        resultItem.transform.SetParent(missionGrid.transform);
        resultItem.transform.localPosition = Vector3.zero;
        resultItem.transform.localScale = Vector3.one;
        resultItemItem.SetValue(index, mission);

        // The cache is chosen by the mission's own type, not by the grid passed in: Main goes to
        // the main cache and every other type to the daily one.
        if (mission.MissionType == BaseMission.MissionTypes.Main)
        {
            _cachedMainMissionItem.Add(index, resultItemItem);
        }
        else
        {
            _cachedDailyMissionItem.Add(index, resultItemItem);
        }
    }

    /// <summary>
    /// Acts only when a toggle is switched on. It matches that toggle to a tab by comparing
    /// GameObject names with UiToggles[0] (daily) and UiToggles[1] (main).
    /// </summary>
    public void OnToggle()
    {
        if (UIToggle.current.value)
        {
            if (UiToggles[0].gameObject.name.Equals(UIToggle.current.gameObject.name))
            {
                if (Tab != BaseMission.MissionTypes.Daily)
                {
                    Tab = BaseMission.MissionTypes.Daily;
                }
            }
            else if (UiToggles[1].gameObject.name.Equals(UIToggle.current.gameObject.name))
            {
                if (Tab != BaseMission.MissionTypes.Main)
                {
                    Tab = BaseMission.MissionTypes.Main;
                }
            }
        }
    }

    public void SetToggle(BaseMission.MissionTypes type)
    {
        // UiToggles is indexed by the enum's numeric value, so the array order must follow
        // MissionTypes. If the toggle is already on, Tab is set here so the list still refreshes.
        // Otherwise the assignment below turns it on, and the tab changes through OnToggle if that
        // handler is bound to it.
        if (UiToggles[(int) type].value)
        {
            Tab = type;
        }

        UiToggles[(int) type].value = true;
    }

    public void OnBtnBackClick()
    {
        UIManager.Instance.TranslatePage(this, UIManager.Instance.MainPage);
    }

    void OnEnable()
    {
        // Any tab other than Daily, including None, selects the main cache; the shown tab's cached
        // items get blank name and detail labels each time the object is enabled.
        var items = Tab != BaseMission.MissionTypes.Daily ? _cachedMainMissionItem : _cachedDailyMissionItem;
        foreach (var entry in items)
        {
            entry.Value.MissionNameLabel.text = string.Empty;
            entry.Value.MissionDetailLabel.text = string.Empty;
        }
    }
}
