/*
 * Shows one mission row: SetValue binds a BaseMission, and RefreshButtons and SetReward redraw the
 * buttons and reward slots whenever the bound mission changes. _currentMission is the state every
 * handler reads, so SetValue must run before any click. A Go click either opens another page or
 * starts the video or offer-wall flow, which sets needRefresh for Update to act on. Update also
 * polls the hour window of ReceiveAction missions every 30 frames. A Receive click reports to
 * MissionController, grants the rewards locally and marks the mission collected with -1; for main
 * missions it also slides the row out and back in with the next stage.
 */
using System;
using DG.Tweening;
using belranex.UI;
using UnityEngine;

public class MissionItem : MonoBehaviour
{
    /// <summary>
    /// Alternating row background: SetValue shows it only for even indices, so rows 0, 2 and 4 get
    /// it and odd rows do not.
    /// </summary>
    public UISprite Bg;

    public UISprite MissionItemBg;
    // 图标
    public UISprite MissionItemIcon;
    // 标题
    public UILabel MissionNameLabel;
    // 描述
    public UILabel MissionDetailLabel;
    // 附加描述
    public UILabel MissionExtraLabel;

    public MissionRewardItem[] RewardItems;

    // 进度组合
    public GameObject ProgressGroup;
    // 完成组合
    public GameObject CompleteGroup;

    // GO按钮
    public GameObject GoButton;
    public UILabel GoLabel;

    // 领取按钮
    public GameObject ReceiveButton;

    // 进度文字
    public UILabel ProgressLabel;

    // 可领取物品上面的红点
    public GameObject MissionReddot;
    public UILabel MissionReddotLabel;

    /// <summary>
    /// Set by RefreshButtons for ReceiveAction missions that are not yet collected. While it is
    /// true, Update rechecks the hour window, and it turns false once the window opens.
    /// </summary>
    private bool _needCheckTime;

    /// <summary>
    /// Mission currently bound to the row; RefreshMission and RefreshNextMission swap it in place.
    /// </summary>
    private BaseMission _currentMission;

    /// <summary>
    /// Start and end hour of the receive window, parsed from ExtraParam written as "start-end". The
    /// window includes the start hour and excludes the end hour.
    /// </summary>
    private readonly int[] _receiveTime = new int[2];

    /// <summary>
    /// Set by a video or offer-wall Go click so that Update re-reads the mission once, then
    /// cleared.
    /// </summary>
    private bool needRefresh;

    /// <summary>
    /// index only picks the background stripe through index % 2. The icon is set only here, while
    /// the texts, buttons and rewards are also set again by the refresh methods.
    /// </summary>
    public void SetValue(int index, BaseMission missionModel)
    {
        _currentMission = missionModel;
        // Reset so a reused row does not keep a time check from its previous mission;
        // RefreshButtons sets it again when the new mission needs it.
        _needCheckTime = false;
        var idx = index % 2;

        if (idx == 0)
        {
            Bg.gameObject.SetActive(true);
        }
        else
        {
            Bg.gameObject.SetActive(false);
        }

        MissionItemIcon.spriteName = missionModel.MissionIcon;
        MissionNameLabel.text = missionModel.GetMissionTitle();
        MissionDetailLabel.text = missionModel.GetMissionDesc();
        MissionExtraLabel.text = missionModel.GetExtraString();

        RefreshButtons();
        SetReward(missionModel);
    }

    public void RefreshButtons()
    {
        // The Video mission gets a watch label on the Go button; every other mission gets the
        // generic go label.
        if (_currentMission.MissionName.Equals("Video"))
        {
            GoLabel.text = Localization.Get("btn-video-watch");
        }
        else
        {
            GoLabel.text = Localization.Get("btn-map-go");
        }
        // A CurrentComplete of -1 marks a mission as collected; OnReceiveClick writes that value.
        // Only the completed group is shown, and the progress group with its buttons is hidden.
        if (_currentMission.CurrentComplete == -1)
        {
            CompleteGroup.SetActive(true);
            ProgressGroup.SetActive(false);
        }
        else
        {
            CompleteGroup.SetActive(false);
            ProgressGroup.SetActive(true);
            //文字
            if (_currentMission.IsComplete())
            {
                GoButton.SetActive(false);
                ReceiveButton.SetActive(true);
                MissionReddot.SetActive(true);

                MissionReddotLabel.text = "!";
            }
            else
            {
                GoButton.SetActive(true);
                ReceiveButton.SetActive(false);
            }

            // A CompleteTag of zero means there is no numeric target, so the progress label is
            // hidden. Otherwise it shows current/target with thousands grouping, e.g. 1,500/3,000.
            if (_currentMission.CompleteTag != 0)
            {
                ProgressLabel.gameObject.SetActive(true);
                ProgressLabel.text = _currentMission.CurrentComplete.ToString("N0") + "/" +
                                     _currentMission.CompleteTag.ToString("N0");
            }
            else
            {
                ProgressLabel.gameObject.SetActive(false);
            }
        }
        // Runs after the general branch and overrides it for ReceiveAction missions. Instead of
        // progress, both buttons hide and the label shows the coming-soon text until Update finds
        // the current hour inside the window.
        if (_currentMission.MissionName.StartsWith("ReceiveAction"))
        {
            if (_currentMission.CurrentComplete != -1)
            {
                _needCheckTime = true;
                // ExtraParam must hold two integers joined by '-', such as "12-14". A value
                // without '-' or with non-numeric parts throws here.
                var t = _currentMission.ExtraParam.Split("-".ToCharArray());
                _receiveTime[0] = int.Parse(t[0]);
                _receiveTime[1] = int.Parse(t[1]);
                GoButton.SetActive(false);
                ReceiveButton.SetActive(false);
                ProgressLabel.gameObject.SetActive(true);
                ProgressLabel.text = Localization.Get("msg-commingsoon");
            }
            else
            {
                // A collected ReceiveAction mission shows the completed group and stops the time
                // check.
                _needCheckTime = false;
                CompleteGroup.SetActive(true);
                ProgressGroup.SetActive(false);
            }
        }
    }

    public void SetReward(BaseMission mission)
    {
        // All slots are enabled first and then filled in a fixed order: RewardCoin, RewardDiamond,
        // RewardExpr, RewardAction. Each positive amount takes the next free slot, and leftover
        // slots are hidden. With only coin 100 and exp 50, slot 0 shows coin, slot 1 shows exp,
        // and slots 2 onward are hidden.
        for (int i = 0; i < RewardItems.Length; i++)
        {
            RewardItems[i].RewardGroup.SetActive(true);
        }
        int index = 0;
        if (mission.RewardCoin > 0)
        {
            RewardItems[index++].setValue("coin", mission.RewardCoin);
        }
        if (mission.RewardDiamond > 0)
        {
            RewardItems[index++].setValue("gems", mission.RewardDiamond);
        }
        if (mission.RewardExpr > 0)
        {
            RewardItems[index++].setValue("exp_10", mission.RewardExpr);
        }
        if (mission.RewardAction > 0)
        {
            RewardItems[index++].setValue("power", mission.RewardAction);
        }
        for (int i = index; i < RewardItems.Length; i++)
        {
            RewardItems[i].RewardGroup.SetActive(false);
        }
    }

    void Update()
    {
        // Work runs only on frames whose count is a multiple of 30, which also delays the
        // needRefresh check below by up to 29 frames.
        if (Time.frameCount % 30 != 0) return;
        if (_needCheckTime)
        {
            var time = NetworkTime.UtcNow;
            // Without a network time, the label keeps its current text and the check repeats on a
            // later pass.
            if (time.HasValue)
            {
                var now = NetworkTime.UtcNow.Value;
                // Shifts the UTC hour forward by eight and wraps past midnight: UTC 3 becomes 11,
                // and UTC 18 becomes 2.
                int hour = now.Hour + 8 >= 24 ? now.Hour - 16 : now.Hour + 8;
                // With the window "12-14", hour 13 shows Receive and stops the checks. Hour 10
                // shows two hours left. Hour 14 or later shows the expired text, and the checks
                // continue.
                if (hour >= _receiveTime[0] && hour < _receiveTime[1])
                {
                    ProgressLabel.text = Localization.Get("mission-daily-timereceive");
                    GoButton.SetActive(false);
                    ReceiveButton.SetActive(true);
                    MissionReddot.SetActive(true);
                    MissionReddotLabel.text = "!";
                    _needCheckTime = false;
                }
                else if (hour < _receiveTime[0])
                {
                    ProgressLabel.text = Localization.Format("mission-daily-timeleft",
                        (_receiveTime[0] - hour).ToString());
                }
                else
                {
                    ProgressLabel.text = Localization.Get("mission-daily-timeexpire");
                }
            }
        }
        // The refresh runs only when both needRefresh and the controller's DailyProgressUpdated
        // are true. Only the local flag is cleared afterwards.
        if(needRefresh && MissionController.Instance.DailyProgressUpdated)
        {
            RefreshMission();
            needRefresh = false;
        }
    }

    /// <summary>
    /// Routes by mission name. Video and the offer wall start an external flow and arm needRefresh;
    /// the other listed names move from the mission page to another page. Names not listed do
    /// nothing.
    /// </summary>
    public void OnGoClick()
    {
        switch (_currentMission.MissionName)
        {
            case "Video":
                // needRefresh is armed only when ShowRewardVideo returns true; otherwise a message
                // popup opens with an empty callback.
                if(PluginController.Instance.ShowRewardVideo(1))
                {
                    needRefresh = true;
                }
                else
                {
                    UIPopup.ShowMessage(Localization.Get("msg-Video-Not-Loaded"), (popupResult =>
                    {

                    }), null);
                }
                break;
            case "Tapjoy":
                // Armed before the wall opens and without any result check, unlike the Video case.
                needRefresh = true;
                PluginController.Instance.ShowOfferWall();
                break;
            case "UpgradeEquipment":
                UIManager.Instance.TranslatePage(UIManager.Instance.MissionViewPage, UIManager.Instance.WarehouseViewPage);
                // The warehouse tab is chosen after the page change: weapon missions open the
                // primary weapon tab, Equipment opens the armor tab, and Ally opens the ally tab.
                UIManager.Instance.WarehouseViewPage.SetToggle(ItemTypes.PrimaryWeapon);
                break;
            case "Iap":
                UIManager.Instance.TranslatePage(UIManager.Instance.MissionViewPage, UIManager.Instance.IapViewPage);
                break;
            case "PlayGame":
                // ExtraParam "0" and "1" select Normal mode and "2" selects Dungeon. Any other
                // value keeps the current mode before the map opens.
                if (_currentMission.ExtraParam.Equals("0"))
                {
                    GameManager.LevelMode = GameManager.GameMode.Normal;
                }
                else if (_currentMission.ExtraParam.Equals("1"))
                {
                    GameManager.LevelMode = GameManager.GameMode.Normal;
                }
                else if (_currentMission.ExtraParam.Equals("2"))
                {
                    GameManager.LevelMode = GameManager.GameMode.Dungeon;
                }
                UIManager.Instance.TranslatePage(UIManager.Instance.MissionViewPage, UIManager.Instance.MapViewPage);
                break;
            case "SpendAction":
                UIManager.Instance.TranslatePage(UIManager.Instance.MissionViewPage, UIManager.Instance.MapViewPage);
                break;
            case "LuckyDraw":
                UIManager.Instance.TranslatePage(UIManager.Instance.MissionViewPage, UIManager.Instance.LotteryViewPage);
                break;
            case "UseItems":
                UIManager.Instance.TranslatePage(UIManager.Instance.MissionViewPage, UIManager.Instance.MapViewPage);
                break;
            case "Level":
                UIManager.Instance.TranslatePage(UIManager.Instance.MissionViewPage, UIManager.Instance.MapViewPage);
                break;
            case "Weapon":
                UIManager.Instance.TranslatePage(UIManager.Instance.MissionViewPage, UIManager.Instance.WarehouseViewPage);
                UIManager.Instance.WarehouseViewPage.SetToggle(ItemTypes.PrimaryWeapon);
                break;
            case "Equipment":
                UIManager.Instance.TranslatePage(UIManager.Instance.MissionViewPage, UIManager.Instance.WarehouseViewPage);
                UIManager.Instance.WarehouseViewPage.SetToggle(ItemTypes.Armor);
                break;
            case "Ally":
                UIManager.Instance.TranslatePage(UIManager.Instance.MissionViewPage, UIManager.Instance.WarehouseViewPage);
                UIManager.Instance.WarehouseViewPage.SetToggle(ItemTypes.Ally);
                break;
            case "KillEnemy":
                UIManager.Instance.TranslatePage(UIManager.Instance.MissionViewPage, UIManager.Instance.MapViewPage);
                break;
            case "SaveHostage":
                UIManager.Instance.TranslatePage(UIManager.Instance.MissionViewPage, UIManager.Instance.MapViewPage);
                break;
            case "UseItem":
                UIManager.Instance.TranslatePage(UIManager.Instance.MissionViewPage, UIManager.Instance.MapViewPage);
                break;
            case "UnlockLevel":
                UIManager.Instance.TranslatePage(UIManager.Instance.MissionViewPage, UIManager.Instance.MapViewPage);
                break;

            case "Star":
                UIManager.Instance.TranslatePage(UIManager.Instance.MissionViewPage, UIManager.Instance.MapViewPage);
                break;


        }
    }

    /// <summary>
    /// Each case reports collection to MissionController with the enum member matching the name,
    /// the mission type cast to a group, -1, ExtraParam and the stage; UpgradeEquipment passes an
    /// empty string in place of ExtraParam. Names missing from the switch, including the two test
    /// names below, skip the report.
    /// </summary>
    public void OnReceiveClick()
    {
        switch (_currentMission.MissionName)
        {
            case "UpgradeEquipment":
                MissionController.Instance.Collect((MissionController.MissionGroup)_currentMission.MissionType,
                    MissionController.MissionName.UpgradeEquipment,
                    -1, string.Empty, _currentMission.MissionStage);
                break;
            case "Iap":
                MissionController.Instance.Collect((MissionController.MissionGroup)_currentMission.MissionType,
                    MissionController.MissionName.Iap,
                    -1, _currentMission.ExtraParam, _currentMission.MissionStage);
                break;
            case "PlayGame":
                MissionController.Instance.Collect((MissionController.MissionGroup)_currentMission.MissionType,
                    MissionController.MissionName.PlayGame,
                    -1, _currentMission.ExtraParam, _currentMission.MissionStage);
                break;
            case "SpendAction":
                MissionController.Instance.Collect((MissionController.MissionGroup)_currentMission.MissionType,
                    MissionController.MissionName.SpendAction,
                    -1, _currentMission.ExtraParam, _currentMission.MissionStage);
                break;
            case "LuckyDraw":
                MissionController.Instance.Collect((MissionController.MissionGroup)_currentMission.MissionType,
                    MissionController.MissionName.LuckyDraw,
                    -1, _currentMission.ExtraParam, _currentMission.MissionStage);
                break;
            case "UseItems":
                MissionController.Instance.Collect((MissionController.MissionGroup)_currentMission.MissionType,
                    MissionController.MissionName.UseItems,
                    -1, _currentMission.ExtraParam, _currentMission.MissionStage);
                break;
            case "ReceiveAction1":
                MissionController.Instance.Collect((MissionController.MissionGroup)_currentMission.MissionType,
                    MissionController.MissionName.ReceiveAction1,
                    -1, _currentMission.ExtraParam, _currentMission.MissionStage);
                break;
            case "ReceiveAction2":
                MissionController.Instance.Collect((MissionController.MissionGroup)_currentMission.MissionType,
                    MissionController.MissionName.ReceiveAction2,
                    -1, _currentMission.ExtraParam, _currentMission.MissionStage);
                break;
            case "ReceiveAction3":
                MissionController.Instance.Collect((MissionController.MissionGroup)_currentMission.MissionType,
                    MissionController.MissionName.ReceiveAction3,
                    -1, _currentMission.ExtraParam, _currentMission.MissionStage);
                break;
            case "FreeDiamonds":
                MissionController.Instance.Collect((MissionController.MissionGroup)_currentMission.MissionType,
                    MissionController.MissionName.FreeDiamonds,
                    -1, _currentMission.ExtraParam, _currentMission.MissionStage);
                break;
            case "Level":
                MissionController.Instance.Collect((MissionController.MissionGroup)_currentMission.MissionType,
                    MissionController.MissionName.Level,
                    -1, _currentMission.ExtraParam, _currentMission.MissionStage);
                break;
            case "Weapon":
                MissionController.Instance.Collect((MissionController.MissionGroup)_currentMission.MissionType,
                    MissionController.MissionName.Weapon,
                    -1, _currentMission.ExtraParam, _currentMission.MissionStage);
                break;
            case "Equipment":
                MissionController.Instance.Collect((MissionController.MissionGroup)_currentMission.MissionType,
                    MissionController.MissionName.Equipment,
                    -1, _currentMission.ExtraParam, _currentMission.MissionStage);
                break;
            case "Ally":
                MissionController.Instance.Collect((MissionController.MissionGroup)_currentMission.MissionType,
                    MissionController.MissionName.Ally,
                    -1, _currentMission.ExtraParam, _currentMission.MissionStage);
                break;
            case "KillEnemy":
                MissionController.Instance.Collect((MissionController.MissionGroup)_currentMission.MissionType,
                    MissionController.MissionName.KillEnemy,
                    -1, _currentMission.ExtraParam, _currentMission.MissionStage);
                break;
            case "SaveHostage":
                MissionController.Instance.Collect((MissionController.MissionGroup)_currentMission.MissionType,
                    MissionController.MissionName.SaveHostage, -1, _currentMission.ExtraParam, _currentMission.MissionStage);
                break;
            case "UseItem":
                MissionController.Instance.Collect((MissionController.MissionGroup)_currentMission.MissionType,
                    MissionController.MissionName.UseItem,
                    -1, _currentMission.ExtraParam, _currentMission.MissionStage);
                break;
            case "UnlockLevel":
                MissionController.Instance.Collect((MissionController.MissionGroup)_currentMission.MissionType,
                    MissionController.MissionName.UnlockLevel,
                    -1, _currentMission.ExtraParam, _currentMission.MissionStage);
                break;
            case "Star":
                MissionController.Instance.Collect((MissionController.MissionGroup)_currentMission.MissionType,
                    MissionController.MissionName.Star, -1, _currentMission.ExtraParam, _currentMission.MissionStage);
                break;
            case "Video":
                MissionController.Instance.Collect((MissionController.MissionGroup)_currentMission.MissionType,
                    MissionController.MissionName.Video, -1, _currentMission.ExtraParam, _currentMission.MissionStage);
                break;
            case "Tapjoy":
                MissionController.Instance.Collect((MissionController.MissionGroup)_currentMission.MissionType,
                    MissionController.MissionName.Tapjoy, -1, _currentMission.ExtraParam, _currentMission.MissionStage);
                break;

        }

        // Rewards are granted locally after the report, one call per positive amount; zero or
        // negative amounts are skipped.
        if (_currentMission.RewardAction > 0)
        {
            ActionManager.Instance.Add(_currentMission.RewardAction);
        }
        if (_currentMission.RewardCoin > 0)
        {
            GameManager.PlusOrMinusPlayerCash(_currentMission.RewardCoin);
        }
        if (_currentMission.RewardDiamond > 0)
        {
            GameManager.PlusOrMinusPlayerDiamond(_currentMission.RewardDiamond);
        }
        if (_currentMission.RewardExpr > 0)
        {
            GameManager.PlusPlayerExp(_currentMission.RewardExpr, () =>
            {
                DEBUG.Log("Plus play exp");
            });
        }
        // FreeDiamonds adds ExtraParam, parsed as an integer, as diamonds on top of RewardDiamond.
        if (_currentMission.MissionName.Equals("FreeDiamonds"))
        {
            int delta = int.Parse(_currentMission.ExtraParam);
            GameManager.PlusOrMinusPlayerDiamond(delta);
        }
        else if(_currentMission.MissionName.Equals("TestDiamonds"))//内测用
        {
            int delta = int.Parse(_currentMission.ExtraParam);
            GameManager.PlusOrMinusPlayerDiamond(delta);
            return;
        }
        else if (_currentMission.MissionName.Equals("TestAction"))//内测用
        {
            int delta = int.Parse(_currentMission.ExtraParam);
            ActionManager.Instance.Add(delta);
            return;
        }

        // Writing -1 makes RefreshButtons show the completed group, and the mission page is
        // flagged to refresh its dots.
        _currentMission.CurrentComplete = -1;
        RefreshButtons();
        UIManager.Instance.MissionViewPage.NeedRefreshDot = true;
        // Only main missions animate: the row slides to local x -1000 over 0.6 s, then
        // CompleteLeaveEffect swaps in the next stage and slides the row back.
        if (_currentMission.MissionType == BaseMission.MissionTypes.Main)
        {
            transform.DOLocalMoveX(-1000, 0.6f).OnComplete(CompleteLeaveEffect);
        }
    }

    /// <summary>
    /// The next-stage swap runs while the row is off screen, so the row slides back in with the new
    /// content.
    /// </summary>
    public void CompleteLeaveEffect()
    {
        RefreshNextMission();
        transform.DOLocalMoveX(0, 0.6f);
    }

    /// <summary>
    /// Asks for the mission that follows the current name, stage and ExtraParam. If there is none,
    /// the row keeps the collected mission and its completed group.
    /// </summary>
    public void RefreshNextMission()
    {
        var newmission = MissionController.Instance.GetNextStageMission(_currentMission.MissionName, _currentMission.MissionStage, _currentMission.ExtraParam);
        if (newmission != null)
        {
            _currentMission = newmission;
            MissionNameLabel.text = newmission.GetMissionTitle();
            MissionDetailLabel.text = newmission.GetMissionDesc();
            MissionExtraLabel.text = newmission.GetExtraString();
            RefreshButtons();
            SetReward(newmission);
        }
    }

    /// <summary>
    /// Re-reads the same mission: main missions by name and stage, others through the daily lookup
    /// by name. A null result leaves the row unchanged.
    /// </summary>
    public void RefreshMission()
    {
        BaseMission newmission = null;
        if (_currentMission.MissionType == BaseMission.MissionTypes.Main)
        {
            newmission = MissionController.Instance.GetMainMission(_currentMission.MissionName,
                _currentMission.MissionStage);
        }
        else
        {
            newmission = MissionController.Instance.GetDailyMission(_currentMission.MissionName);
        }
        
        if(newmission != null)
        {
            _currentMission = newmission;
            MissionNameLabel.text = newmission.GetMissionTitle();
            MissionDetailLabel.text = newmission.GetMissionDesc();
            MissionExtraLabel.text = newmission.GetExtraString();
            RefreshButtons();
            SetReward(newmission);
        }
    }
}
