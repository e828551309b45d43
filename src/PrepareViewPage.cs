/*
 * Drives the pre-battle preparation screen. When the page is enabled it refreshes the loadout
 * slots, the stamina cost and the power comparison. It also writes a level scene name into the
 * global settings and raises the player animator's UI flag, which OnDisable clears. Starting needs
 * an equipped ally and enough stamina; StartGame then records PlayGame mission progress, installs
 * a readiness predicate and triggers game loading. The back button returns to the page named by
 * FromViewPage, and the slot clicks open the warehouse page.
 */
using System;
using LitJson;
using belranex.UI;
using UnityEngine;

public class PrepareViewPage : BasePrimaryViewPage
{
    /// <summary>
    /// Records which page opened this one. Refresh shows the Start button only for Map, and
    /// OnBtnBackClick uses it to choose the return page.
    /// </summary>
    public enum From
    {
        Map = 0, 
        Pvp, 
        Jidi, 
    }

    public PrepareWeaponItem Primary;

    public PrepareWeaponItem Secondary;

    public PrepareWeaponItem Armor;

    public AllyItem Ally;

    public PrepareItem Item;

    public UILabel CurrentPower;

    public UILabel RecommendPower;

    public GameObject StartBtn;

    public UILabel UsePower;

    /// <summary>
    /// Set this before the page is enabled, because OnEnable calls Refresh, which reads it to
    /// decide whether the Start button is visible.
    /// </summary>
    public PrepareViewPage.From FromViewPage { get; set; }

    #region NOJSON

    private void OnEnable()
    {
        // Refresh runs before the null check, so the labels update even without a
        // GlobalSettingManager; in that case the scene name and the animator flag are not set.
        this.Refresh();
        if (GlobalSettingManager.Instance == null)
        {
            return;
        }
        string str = "ZLevel.";

        GameManager.IsGameOver = false;
        // In Normal or Elite mode the scene name always ends in "0"; other modes append the level
        // Type. For example, chapter 3, number 5, type 1 gives "ZLevel.3.5.0" in Elite and
        // "ZLevel.3.5.1" otherwise.
        if ((GameManager.LevelMode & (GameManager.GameMode.Normal | GameManager.GameMode.Elite)) != 0)
        {
            GlobalSettingManager.Instance.storeLoadSceneName = str + GameManager.CurrentPlayingLevel.Chapter + "." +
                                                               GameManager.CurrentPlayingLevel.Number + "." + "0";
        }
        else
        {
            GlobalSettingManager.Instance.storeLoadSceneName = str + GameManager.CurrentPlayingLevel.Chapter + "." +
                                                               GameManager.CurrentPlayingLevel.Number + "." +
                                                               GameManager.CurrentPlayingLevel.Type;
        }
        AgentPlayer.Player.Animator.SetBool(GlobalKeys.ANIMATOR_HASH_UI_SHOW, true);
    }

    private void OnDisable()
    {
        AgentPlayer.Player.Animator.SetBool(GlobalKeys.ANIMATOR_HASH_UI_SHOW, false);
    }

    private void Refresh()
    {
        // The stamina cost is (Chapter - 1 + 6) * (Type + 1). Chapter 2, type 1 gives (1 + 6) * 2
        // = 14, shown as "-14". OnBtnStartClick charges by the same formula, so both must change
        // together.
        UsePower.text =
            "-" + ((GameManager.CurrentPlayingLevel.Chapter - 1) + 6)*(GameManager.CurrentPlayingLevel.Type + 1);
        Primary.SetValue(ItemTypes.PrimaryWeapon);
        Secondary.SetValue(ItemTypes.SecondaryWeapon);
        Armor.SetValue(ItemTypes.Armor);
        Ally.SetValue();
        Item.SetValue();
        float _currentPower = GameManager.CalcCurrentPower(GameManager.CurrentPlayingLevel.PortableArms);
        int num = GameManager.CurrentPlayingLevel.RecommendPower;
        this.CurrentPower.text = _currentPower.ToString("N0");
        // Equal power counts as enough; only a current power below the recommended value turns
        // red.
        this.CurrentPower.color = ((float) num <= _currentPower) ? Color.white : Color.red;
        this.RecommendPower.text = num.ToString("N0");
        this.StartBtn.SetActive(this.FromViewPage == PrepareViewPage.From.Map);
    }

    public void OnBtnStartClick()
    {
        // The ally check comes before the stamina charge, so no stamina is spent when the start is
        // refused.
        if (!ItemsDataBase.Instance.HasEquipedAlly())
        {
            UIPopup.ShowMessage("msg-need-ally", null, null);
            return;
        }

        int cost =
                   (((GameManager.CurrentPlayingLevel.Chapter - 1) + 6)*(GameManager.CurrentPlayingLevel.Type + 1));

        // UseStamina reports success; only then does the game start, otherwise a shortage message
        // is shown.
        if (ActionManager.Instance.UseStamina(cost))
        {
            this.StartGame();
        }
        else
        {
            UIPopup.ShowMessage("msg-stamina-not-enouth", null, null);
        }
    }

    public void CostStaminaCallback(WWW www)
    {
        // The waiting indicator ends before any checks, so it closes on errors too. A transport
        // error is logged, a status other than 1 stops silently, and success replaces the account
        // data and resets both managers before starting.
        UIManager.Instance.WaitingEnd();
        if (www.error != null)
        {
            DEBUG.Log("get group error is :" + www.error, null);
            return;
        }
        ResponseObj resp = JsonMapper.ToObject<ResponseObj>(www.text);
        if (resp.status != 1)
        {
            return;
        }
        string jsonData = resp.content;
        AccountGeneral ent = JsonMapper.ToObject<AccountGeneral>(jsonData);
        ServerData.generalInstance = ent;
        ActionManager.Instance.resetActionManager();
        GameManager.resetGameManager();
        this.StartGame();
    }

    private void StartGame()
    {
        // The mission argument is "2" for level Type 2 and "0" for any other type; one PlayGame is
        // recorded in both the Daily and the Main group.
        MissionController.Instance.Collect(MissionController.MissionGroup.Daily,
                                           MissionController.MissionName.PlayGame, 1,
                                           ((GameManager.CurrentPlayingLevel.Type != 2) ? "0" : "2"), 0);
        MissionController.Instance.Collect(MissionController.MissionGroup.Main,
                                           MissionController.MissionName.PlayGame, 1,
                                           ((GameManager.CurrentPlayingLevel.Type != 2) ? "0" : "2"), 0);
       
        // The loader can treat the game as ready only when the scene is loaded, its animation has
        // started and the weapons are ready. The predicate is set before loadGame is called.
        GlobalSettingManager.Instance.additional =
            (() => LevelManager.IsSceneDoneLoaded && LevelManager.Instance.IsSceneAnimationStart && PlayerController.WeaponsCtrl.IsReady);
        belranex.Actions.LoadManager.loadGame();
    }

    public void OnBtnBackClick()
    {
        switch (this.FromViewPage)
        {
            case PrepareViewPage.From.Map:
                UIManager.Instance.TranslatePage(this, UIManager.Instance.MapViewPage);
                break;
            case PrepareViewPage.From.Pvp:
                UIManager.Instance.TranslatePage(this, UIManager.Instance.PVPViewPage);
                break;
            case PrepareViewPage.From.Jidi:
                UIManager.Instance.TranslatePage(this, UIManager.Instance.JidiViewPage);
                break;
        }
    }

    public void OnWeaponClick(ItemTypes type)
    {
        UIManager.Instance.WarehouseViewPage.FromIndex = 0;
        UIManager.Instance.TranslatePage(this, UIManager.Instance.WarehouseViewPage);
        // SetToggle is called after the transition to the warehouse page has been requested.
        UIManager.Instance.WarehouseViewPage.SetToggle(type);
    }

    public void OnWeaponClick(ItemTypes type, int index)
    {
        // Ally slots ignore the index they were given and always open the warehouse at index 0.
        if (type == ItemTypes.Ally)
        {
            index = 0;
        }
        UIManager.Instance.WarehouseViewPage.FromIndex = 0;
        UIManager.Instance.TranslatePage(this, UIManager.Instance.WarehouseViewPage);
        UIManager.Instance.WarehouseViewPage.SetIndex = index;
        UIManager.Instance.WarehouseViewPage.SetToggle(type);
    }

    public void OnCupButtonClick()
    {
        UIManager.Instance.TranslatePage(this, UIManager.Instance.CupViewPage);
    }

    public void OnUserDetailClick()
    {
        ShowUserDetail();
    }

    public void RankInfoCallback(WWW www)
    {
        // Uses the same error handling as CostStaminaCallback, then stores the PVP rank in
        // ServerData before opening the detail popup.
        UIManager.Instance.WaitingEnd();
        if (www.error != null)
        {
            DEBUG.Log("get rank info error is :" + www.error, null);
            return;
        }
        ResponseObj resp = JsonMapper.ToObject<ResponseObj>(www.text);
        if (resp.status != 1)
        {
            return;
        }
        string jsonData = resp.content;
        PVPRank rank = JsonMapper.ToObject<PVPRank>(jsonData);
        ServerData.playerPvpRank = rank;
        ShowUserDetail();
    }

    public void ShowUserDetail()
    {
        // The local user info is filled in before the popup opens.
        UIManager.Instance.LeaderboardDetailInfo.SetLocalUserInfo();
        UIManager.Instance.OpenPopPage(UIManager.Instance.LeaderboardDetailInfo);
    }
    #endregion
}
