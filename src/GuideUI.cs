/*
 * Drives a numbered tutorial overlay. Each guide step number kept in GameManager maps to an action
 * that aims the overlay button at a real UI control, skips ahead, hides the overlay or ends the
 * guide. On start the step table is built and a saved step is moved back to the start of its
 * segment or on to the next one. A "Guide_Step" broadcast then runs the current step. A click on
 * the overlay calls the target control's own handler, adds one to the step number and broadcasts
 * again, so the tutorial moves forward one message at a time. Steps whose controls are built later
 * retry through short Invoke calls until the control exists.
 */
using System;
using System.Collections.Generic;
using GameDataEditor;
using UnityEngine;

public class GuideUI : MonoBehaviour
{
    public GuideTip Tip;
    public GuideUIButton GuideButton;
    public GameObject BG;

    /// <summary>
    /// The control the overlay points at. While it is null a click does nothing and Update stops
    /// moving the overlay.
    /// </summary>
    private GameObject _currentButton;

    /// <summary>
    /// Handler of the target control. It runs when the overlay is clicked, because the overlay
    /// takes the touch itself.
    /// </summary>
    private Action _onGuideClick;

    public GameObject MainMapButton;
    public GameObject LevelList;
    public GameObject MapStartButton;
    public GameObject PrepareStartButton;
    public GameObject SevenDayLoginButton;

    public GameObject SevenDayList;
    public GameObject SevenCloseButton;

    public GameObject MainWarehouseButton;
    public UIModelState WareUIModelState;
    public GameObject WareAdvanceButton;
    public GameObject WareFirstUpgradeButton;
    public GameObject BackButton;

    public GameObject MainMissionButton;
    public GameObject MissionList;
    public PrepareWeaponItem PrepareSecondaryWeapon;

    public GameObject MainLotteryButton;
    public GameObject LotteryGoldOneButton;
    public GameObject LotteryRewardOKButton;

    public GameObject Ally2Button;
    public GameObject WareItemNext;
    public GameObject EquipAllyRightButton;

    /// <summary>
    /// Maps a guide step number to the action that sets that step up. Steps with no entry fall
    /// through to DefaultGuide in OnGuideStep.
    /// </summary>
    private Dictionary<int, Action> _guideActionDic;

    public void Start()
    {
        // The table must exist before InitGuideStepNumber runs, because that method replaces some
        // entries with PassStep.
        InitGuideActionDic();
        InitGuideStepNumber();
        Messenger.AddListener("Guide_Step", OnGuideStep);
        // Broadcasting right after subscribing runs OnGuideStep for the restored step without
        // waiting for another sender.
        Messenger.Broadcast("Guide_Step");
    }

    /// <summary>
    /// Turns a saved step into a segment start (1, 8, 11, 15, 22, 25, 35 or 39) or into -2. Steps
    /// near the end of a segment move forward and the others move back; for example 10 becomes 11
    /// while 9 becomes 8.
    /// </summary>
    private void InitGuideStepNumber()
    {
        int guidestepNumber = GameManager.GuideStepNumber;
        // Values outside 1–48 become -2, which the table maps to EndGuide.
        if (guidestepNumber < 1 || guidestepNumber > 48)
        {
            int badstep = -2;
            GameManager.GuideStepNumber = badstep;
            guidestepNumber = badstep;
            return;
        }
        switch (guidestepNumber)
        {
            case 1:
            case 8:
            case 11:
            case 15:
            case 22:
            case 25:
            case 35:
            case 39:
                return;
        }
        // For steps 2–7 the level data decides: if the type-0, chapter-1 level numbered 1 has
        // stars, the guide goes on to 8, otherwise the first segment restarts at 1.
        if (guidestepNumber < 8)
        {
            if (HasCompleted(1))
            {
                GameManager.GuideStepNumber = 8;
            }
            else
            {
                GameManager.GuideStepNumber = 1;
            }
        }
        else if (guidestepNumber < 11)
        {
            if (guidestepNumber>9)
            {
                GameManager.GuideStepNumber = 11;
            }
            else
            {
                GameManager.GuideStepNumber = 8;
            }
        }
        else if(guidestepNumber < 15)
        {
            if (guidestepNumber>13)
            {
                GameManager.GuideStepNumber = 15;
            }
            else
            {
                GameManager.GuideStepNumber = 11;
            }
        }
        else if (guidestepNumber < 22)
        {
            // Steps 16–21 go to 22 only when the chapter-1 level numbered 2 has stars; otherwise
            // they restart at 15.
            if (HasCompleted(2))
            {
                GameManager.GuideStepNumber = 22;
            }
            else
            {
                GameManager.GuideStepNumber = 15;
            }
        }
        else if (guidestepNumber < 25)
        {
            if (guidestepNumber>23)
            {
                GameManager.GuideStepNumber = 25;
            }
            else
            {
                GameManager.GuideStepNumber = 22;
            }
        }
        else if (guidestepNumber < 35)
        {
            // Steps 30–34 go to 35 when level 3 has stars, while steps 26–29 restart at 25.
            if (guidestepNumber > 29)
            {
                if (HasCompleted(3))
                {
                    GameManager.GuideStepNumber = 35;
                }
                else
                {
                    // When 30–34 restart at 25, steps 28–30 become PassStep. The replay then goes
                    // from the map start button (27) straight to the prepare start button (31).
                    GameManager.GuideStepNumber = 25;
                    _guideActionDic[28] = PassStep;
                    _guideActionDic[29] = PassStep;
                    _guideActionDic[30] = PassStep;
                }
            }
            else
            {
                GameManager.GuideStepNumber = 25;
            }
        }
        else if (guidestepNumber < 39)
        {
            if (guidestepNumber>36)
            {
                GameManager.GuideStepNumber = 39;
            }
            else
            {
                GameManager.GuideStepNumber = 35;
            }
        }
        else if (guidestepNumber < 50)
        {
            // All of 40–48 restart at 39. Steps 42–46 are PassStep entries, so after step 41 the
            // guide runs on to the prepare start button at 47.
            if (guidestepNumber>45)
            {
                GameManager.GuideStepNumber = 39;
                _guideActionDic[42] = PassStep;
                _guideActionDic[43] = PassStep;
                _guideActionDic[44] = PassStep;
                _guideActionDic[45] = PassStep;
                _guideActionDic[46] = PassStep;
            }
            else
            {
                GameManager.GuideStepNumber = 39;
            }
        }
        else
        {
            GameManager.GuideStepNumber = -2;
        }
    }

    /// <summary>
    /// Returns true when any MapLevel record is a type-0, chapter-1 level with the given number and
    /// at least one star. It checks every key without stopping early and returns false when there
    /// are no matches.
    /// </summary>
    private bool HasCompleted(int level)
    {
        bool result = false;
        List<string> keys;
        GDEDataManager.GetAllDataKeysBySchema("MapLevel", out keys);

        keys.ForEach(delegate(string key)
        {
            GDEMapLevelData data;
            GDEDataManager.DataDictionary.TryGetCustom(key, out data);
            if (data.Type == 0 && data.Chapter == 1 && data.Stars>0 && data.Number==level)
            {
                result = true;
            }
        });
        return result;
    }

    private void InitGuideActionDic()
    {
        _guideActionDic = new Dictionary<int, Action>();

        // -2 is the value InitGuideStepNumber writes for an out-of-range step.
        _guideActionDic.Add(-2, EndGuide);

        // Step numbers form segments, and each segment begins at a value InitGuideStepNumber can
        // resume at. Numbers with no entry (5–7, 19–21, 32–34, 48) make OnGuideStep hide the
        // overlay.
        _guideActionDic.Add(1, GuideClickMainMapButton);
        _guideActionDic.Add(2, GuidSelectLevel0);
        _guideActionDic.Add(3, GuideClickMapStartButton);
        _guideActionDic.Add(4, GuideClickPrepareStartButton);

        _guideActionDic.Add(8, GuideClickLogin7Button);
        _guideActionDic.Add(9, GuideGetSevenDayReward);
        _guideActionDic.Add(10, GuideCloseSevenButton);

        _guideActionDic.Add(11, GuideClickWarehouseButton);
        _guideActionDic.Add(12, GuideWareAdvanceWeaponButton);
        _guideActionDic.Add(13, GuideWareFirstUpgradeWeaponButton);
        _guideActionDic.Add(14, GuideBackButton);

        _guideActionDic.Add(15, GuideClickMainMapButton);
        _guideActionDic.Add(16, GuidSelectLevel1);
        _guideActionDic.Add(17, GuideClickMapStartButton);
        _guideActionDic.Add(18, GuideClickPrepareStartButton);

        _guideActionDic.Add(22, GuideClickMissionButton);
        _guideActionDic.Add(23, GuideMissionUpgradeWeapon);
        _guideActionDic.Add(24, GuideBackButton);

        _guideActionDic.Add(25, GuideClickMainMapButton);
        _guideActionDic.Add(26, GuidSelectLevel2);
        _guideActionDic.Add(27, GuideClickMapStartButton);
        _guideActionDic.Add(28, GuideClickPrepareSecondaryWeapon);
        _guideActionDic.Add(29, GuideWareFirstUpgradeWeaponButton);
        _guideActionDic.Add(30, GuideBackButton);
        _guideActionDic.Add(31, GuideClickPrepareStartButton);

        _guideActionDic.Add(35, GuideLottery);
        _guideActionDic.Add(36, GuideLotteryGoldOne);
        _guideActionDic.Add(37, GuideRewardLottery);
        _guideActionDic.Add(38, GuideBackButton);

        _guideActionDic.Add(39, GuideClickMainMapButton);
        _guideActionDic.Add(40, GuidSelectLevel3);
        _guideActionDic.Add(41, GuideClickMapStartButton);
        // PassStep entries move on without a click, so a run of them is passed one broadcast after
        // another.
        _guideActionDic.Add(42, PassStep);
        _guideActionDic.Add(43, PassStep);
        _guideActionDic.Add(44, PassStep);
        _guideActionDic.Add(45, PassStep);
        _guideActionDic.Add(46, PassStep);

        _guideActionDic.Add(47, GuideClickPrepareStartButton);
        _guideActionDic.Add(49, EndGuide);
    }

    /// <summary>
    /// Shows the dimming background, then runs the action for the current step. While the
    /// GuideButton reference is null it tries again after 0.01 seconds instead.
    /// </summary>
    public void OnGuideStep()
    {
        BG.SetActive(true);
        if (GuideButton != null)
        {
            GuideButton.gameObject.SetActive(true);
            if (_guideActionDic.ContainsKey(GameManager.GuideStepNumber))
            {
                _guideActionDic[GameManager.GuideStepNumber]();
            }
            else
            {
                DefaultGuide();
            }
        }
        else
        {
            Invoke("OnGuideStep", 0.01f);
        }
    }

    /// <summary>
    /// Ignores clicks while no target is set. The target is cleared before the step number goes up
    /// and is broadcast, because the broadcast sets up the next step's target and clearing it later
    /// would wipe that target.
    /// </summary>
    public void OnGuideButtonClick()
    {
        if (_currentButton != null && _onGuideClick != null)
        {
            _onGuideClick();
            _currentButton = null;
            _onGuideClick = null;

            GameManager.GuideStepNumber++;
            Messenger.Broadcast("Guide_Step");
        }
    }

    /// <summary>
    /// Sets up a step: stores the target and its handler, moves the overlay onto the target and
    /// passes the tip on. A null tip is passed for steps that show no text.
    /// </summary>
    private void SetGuideButton(GameObject targetButton, Action targetAction, string tip = null)
    {
        _currentButton = targetButton;
        _onGuideClick = targetAction;
        GuideButton.SetTargetPosition(_currentButton);

        Tip.SetValue(tip);
    }

    /// <summary>
    /// Moves the overlay every frame while a target is set, so it follows controls that move after
    /// the step starts.
    /// </summary>
    void Update()
    {
        if (_currentButton != null)
        {
            GuideButton.SetTargetPosition(_currentButton);
        }
    }

    /// <summary>
    /// Hides the overlay and turns off clicks. It runs for step numbers that have no entry.
    /// </summary>
    private void DefaultGuide()
    {
        GuideButton.gameObject.SetActive(false);
        BG.SetActive(false);
        Tip.SetValue(null);
        _currentButton = null;
        _onGuideClick = null;
    }

    /// <summary>
    /// Moves to the next step and broadcasts it without waiting for a click.
    /// </summary>
    private void PassStep()
    {
        GameManager.GuideStepNumber++;
        Messenger.Broadcast("Guide_Step");
    }

    /// <summary>
    /// Deactivates the whole guide object, which also stops Update.
    /// </summary>
    private void EndGuide()
    {
        gameObject.SetActive(false);
    }


    private void GuideClickMainMapButton()
    {
        SetGuideButton(MainMapButton, UIManager.Instance.MainPage.OnFirstBtnClick,
            Localization.Get("guide-tips-begin-game"));
    }

    /// <summary>
    /// The short delay lets the level list fill in before it is searched.
    /// </summary>
    private void GuidSelectLevel0()
    {
        Invoke("SelectLevel0", 0.01f);
    }

    /// <summary>
    /// Retries every 0.01 seconds until a direct child named level0 exists, then aims at that
    /// child's MapLevelItem click handler.
    /// </summary>
    private void SelectLevel0()
    {
        MapLevelItem button = null;
        foreach (Transform child in LevelList.transform)
        {
            if (child.name.Equals("level0"))
            {
                button = child.GetComponent<MapLevelItem>();
                SetGuideButton(button.gameObject, button.OnLevelClick,
                    Localization.Get("guide-tips-choose-level"));
                break;
            }
        }
        if (button == null)
        {
            Invoke("SelectLevel0", 0.01f);
        }
    }

    private void GuidSelectLevel1()
    {
        Invoke("SelectLevel1", 0.01f);
    }

    private void SelectLevel1()
    {
        MapLevelItem button = null;
        foreach (Transform child in LevelList.transform)
        {
            if (child.name.Equals("level1"))
            {
                button = child.GetComponent<MapLevelItem>();
                SetGuideButton(button.gameObject, button.OnLevelClick,
                    Localization.Get("guide-tips-choose-level"));
                break;
            }
        }
        if (button == null)
        {
            Invoke("SelectLevel1", 0.01f);
        }
    }
    private void GuidSelectLevel2()
    {
        Invoke("SelectLevel2", 0.01f);
    }

    /// <summary>
    /// Uses the same retry as SelectLevel0, but looks the child up with FindChildByName and skips
    /// null results.
    /// </summary>
    private void SelectLevel2()
    {
        Transform child = LevelList.transform.FindChildByName("level2");
        if (child != null)
        {
            MapLevelItem button = child.GetComponent<MapLevelItem>();
            SetGuideButton(button.gameObject, button.OnLevelClick, Localization.Get("guide-tips-choose-level"));
        }
        else
        {
            Invoke("SelectLevel2", 0.01f);
        }
    }
    private void GuidSelectLevel3()
    {
        Invoke("SelectLevel3", 0.01f);
    }

    private void SelectLevel3()
    {
        Transform child = LevelList.transform.FindChildByName("level3");
        if (child != null)
        {
            MapLevelItem button = child.GetComponent<MapLevelItem>();
            SetGuideButton(button.gameObject, button.OnLevelClick, Localization.Get("guide-tips-choose-level"));
        }
        else
        {
            Invoke("SelectLevel3", 0.01f);
        }
    }

    private void GuideClickMapStartButton()
    {
        SetGuideButton(MapStartButton, UIManager.Instance.MapViewPage.OnBtnGoOnClick,
            Localization.Get("guide-tips-map-start"));
    }

    private void GuideClickPrepareStartButton()
    {
        SetGuideButton(PrepareStartButton, GuideClickPrepareStartButton1,
            Localization.Get("guide-tips-prepare-start"));
    }
    /// <summary>
    /// Runs in place of the plain start handler. Stamina is raised by the gap to the maximum (at 3
    /// of 10 it adds 7) and every item's stock is set to 1 before the start handler is called.
    /// </summary>
    private void GuideClickPrepareStartButton1()
    {
        //全部补满体力
        ActionManager.Instance.Add(ActionManager.CurrentMaxStamina - ActionManager.Instance.Stamina);
        //全部补满武器库存
        foreach (ItemModel item in ItemsDataBase.Instance.GetAllItems())
        {
            item.ItemsStock = 1;
        }
        UIManager.Instance.PrepareViewPage.OnBtnStartClick();
    }

    private void GuideClickLogin7Button()
    {
        SetGuideButton(SevenDayLoginButton, UIManager.Instance.MainPage.OnSevenDaySignInClick,
            Localization.Get("guide-tips-main-login7"));
    }

    private void GuideGetSevenDayReward()
    {
        Invoke("GuideGetSevenDayReward1", 0.01f);
    }

    /// <summary>
    /// Retries until the first sign-in item exists. The overlay sits on that item's button, but the
    /// click runs the popup's OnReceive.
    /// </summary>
    private void GuideGetSevenDayReward1()
    {
        SignInItemInfo button = null;
        foreach (Transform child in SevenDayList.transform)
        {
            if (child.name.Equals("SignInItem0"))
            {
                button = child.GetComponent<SignInItemInfo>();
                SetGuideButton(button.GetButton.gameObject, UIManager.Instance.servenDayPopupPage.OnReceive,
                    Localization.Get("guide-tips-get-reward"));
                break;
            }
        }
        if (button == null)
        {
            Invoke("GuideGetSevenDayReward1", 0.01f);
        }
    }

    private void GuideCloseSevenButton()
    {
        SetGuideButton(SevenCloseButton, UIManager.Instance.servenDayPopupPage.OnCloseBtnClick, null);
    }

    private void GuideClickWarehouseButton()
    {
        SetGuideButton(MainWarehouseButton, UIManager.Instance.MainPage.OnWeaponClick,
            Localization.Get("guide-tips-goto-warehouse"));
    }

    private void GuideWareAdvanceWeaponButton()
    {
        SetGuideButton(WareAdvanceButton, WareUIModelState.SpecialCompoUpgrade,
            Localization.Get("guide-tips-advance-weapon"));
    }
    private void GuideWareFirstUpgradeWeaponButton()
    {
        SetGuideButton(WareFirstUpgradeButton, WareUIModelState.FirstCompoUpgrade,
            Localization.Get("guide-tips-upgrade-weapon"));
    }

    private void GuideWareFirstUpgradeAllyButton()
    {
        SetGuideButton(WareFirstUpgradeButton, WareUIModelState.FirstCompoUpgrade,
            Localization.Get("guide-tips-upgrade-ally"));
    }

    /// <summary>
    /// The back step shows no tip.
    /// </summary>
    private void GuideBackButton()
    {
        SetGuideButton(BackButton, UIManager.Instance.BackPage);
    }

    private void GuideClickMissionButton()
    {
        SetGuideButton(MainMissionButton, UIManager.Instance.MainPage.OnBtnMissionClick,
            Localization.Get("guide-tips-daily-mission"));
    }

    private void GuideMissionUpgradeWeapon()
    {
        Invoke("GuideMissionUpgradeWeapon1", 0.01f);
    }

    /// <summary>
    /// Retries until the mission list has mission0, then aims at that mission's receive button.
    /// </summary>
    private void GuideMissionUpgradeWeapon1()
    {
        Transform child = MissionList.transform.FindChildByName("mission0");
        if (child != null)
        {
            MissionItem mission = child.GetComponent<MissionItem>();
            SetGuideButton(mission.ReceiveButton, mission.OnReceiveClick, Localization.Get("guide-tips-get-reward"));
        }
        else
        {
            Invoke("GuideMissionUpgradeWeapon1", 0.01f);
        }
    }

    private void GuideClickPrepareSecondaryWeapon()
    {
        SetGuideButton(PrepareSecondaryWeapon.gameObject, PrepareSecondaryWeapon.OnItemClick,
            Localization.Get("guide-tips-prepare-sniper"));
    }

    private void GuideLottery()
    {
        SetGuideButton(MainLotteryButton, UIManager.Instance.MainPage.OnLotteryClick,
            Localization.Get("guide-tips-goto-lottery"));
    }

    private void GuideLotteryGoldOne()
    {
        SetGuideButton(LotteryGoldOneButton, UIManager.Instance.LotteryViewPage.BuyOneGold,
            Localization.Get("guide-tips-lottery-goldone"));
    }

    private void GuideRewardLottery()
    {
        SetGuideButton(LotteryRewardOKButton, UIManager.Instance.LotteryRewardPage.Close);
    }

    private void GuideWareEquipAlly()
    {
        SetGuideButton(Ally2Button, GuideWareEquipAlly1,
            Localization.Get("guide-tips-prepare-ally"));
    }

    private void GuideWareEquipAlly1()
    {
        UIManager.Instance.PrepareViewPage.OnWeaponClick(ItemTypes.Ally, -1);
    }

    private void GuideSelectAllyNext()
    {
        SetGuideButton(WareItemNext, WareUIModelState.Next);
    }

    /// <summary>
    /// If Ally_02 is already equipped (IdxEquiped is not 0), the click is turned off and 2 is added
    /// to the step number before broadcasting, which skips this step and the one after it.
    /// </summary>
    private void GuideEquipAllyRight()
    {
        AllyModel ally = ItemsDataBase.Instance.GetAllyByID("Ally_02");
        if (ally.IdxEquiped == 0)
        {
            SetGuideButton(EquipAllyRightButton, WareUIModelState.EquipRight,
                Localization.Get("guide-tips-equip-ally2"));
        }
        else
        {
            _currentButton = null;
            _onGuideClick = null;
            GameManager.GuideStepNumber += 2;
            Messenger.Broadcast("Guide_Step");
        }
    }
}
