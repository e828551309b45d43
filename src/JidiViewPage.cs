/*
 * Drives the jidi page. When enabled, it asks the server for the player's jidi list. SetValue then
 * picks the entry to show, sets three background sprites from its jidiTempId, fills the crystal
 * labels and requests the player's PVP rank. The rank reply fills CurrentUserInfo, which the
 * attack button needs before it can search for opponents. Button handlers pass CurrentJidiData or
 * JidiList to other pages through UIManager. Each NetManager callback parses a ResponseObj and
 * acts only when status is 1.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets._Assets_.Scripts.Server;
using LitJson;

public class JidiViewPage : BasePrimaryViewPage
{
    /// <summary>
    /// Set by SetValue from the server reply; GetJidiCrystalCallback updates only the resetTime of
    /// the matching entry in place.
    /// </summary>
    public List<JidiServerData> JidiList;
    /// <summary>
    /// The entry the page displays; after collecting crystal it is replaced by the object parsed
    /// from the reply.
    /// </summary>
    public JidiServerData CurrentJidiData;
    public UISprite YuanBg;
    public UISprite JinBg;
    public UISprite NumberBg;

    public UILabel DefendPowerLabel;
    public UILabel DefendersLabel;
    public UILabel TotalCrystalLabel;
    public UILabel CrystalPerHourLabel;
    public UILabel CrystalSlotPercentLabel;


    /// <summary>
    /// Null until RankInfoCallback parses a successful reply; OnAttackButtonClick will not search
    /// while it is null.
    /// </summary>
    public PVPRank CurrentUserInfo { get; private set; }


    public void OnEnable()
    {
        // The waiting indicator is closed in jidiDataCallback on both the error and success paths.
        UIManager.Instance.WaitingBegin();
        NetManager.Instance.getUserJidiData(jidiDataCallback);
    }

    public void SetValue(List<JidiServerData> jidiList)
    {
        JidiList = jidiList;
        //检查是否有激活的
        JidiServerData persudo = null;
        foreach (var item in JidiList)
        {
            // The first enabled entry wins and ends the loop, so a jidiTempId 1 entry is used only
            // as a fallback when no enabled entry is found.
            if (item.model.enabled)
            {
                CurrentJidiData = item;
                CurrentJidiData.model.purchased = true;
                break;
            }
            if (item.model.jidiTempId == 1)
                persudo = item;
        }
        // The fallback entry is marked purchased and enabled only locally; nothing is sent to the
        // server here.
        if (CurrentJidiData == null)
        {
            CurrentJidiData = persudo;
            CurrentJidiData.model.purchased = true;
            CurrentJidiData.model.enabled = true;
        }
        int currentId = CurrentJidiData.model.jidiTempId;
        // Sprite names append the template id, e.g. id 2 gives jidi_yuan_base2, jidi_jin_base2 and
        // jidi_2.
        YuanBg.spriteName = "jidi_yuan_base" + currentId;
        JinBg.spriteName = "jidi_jin_base" + currentId;
        NumberBg.spriteName = "jidi_" + currentId;

        refreshCrystalView();
        // The rank is fetched after each list load, so CurrentUserInfo is requested again whenever
        // the page reloads.
        NetManager.Instance.getUserPvpRank(RankInfoCallback);
    }

    public void refreshCrystalView()
    {
        int currentId = CurrentJidiData.model.jidiTempId;

        TotalCrystalLabel.text = GameManager.PlayerCrystal.ToString();
        // The level row is matched on both the template id and crystalSpeedLevelId; Find returns
        // null when no row matches.
        GameDataEditor.GDEJidiLevelInfoData model = ItemsDataBase.Instance.AllJidiLevelInfo.Find(d => d.JidiId == currentId && d.JidiLevel == CurrentJidiData.model.crystalSpeedLevelId);
        CrystalPerHourLabel.text = model.CrystalSpeed.ToString();


        // Milliseconds since the Unix epoch: ticks are 100 ns each, so dividing by 10000 gives ms,
        // the same unit resetTime is parsed in.
        long ticks = System.DateTime.UtcNow.Ticks;
        long ticks_1970 = new System.DateTime(1970, 1, 1, 0, 0, 0).Ticks;
        long ticks_subtraction = ticks - ticks_1970;
        long ticks_milli = ticks_subtraction / 10000;
        long resetTime = long.Parse(CurrentJidiData.model.resetTime);
        // Whole hours since resetTime, truncated by integer division by 3600000 ms, e.g. 2.9 hours
        // counts as 2.
        int hours = (int)((ticks_milli - resetTime) / 3600000);
        // Shows produced minus lost over the slot limit, e.g. speed 10, 5 hours and crystalLose 12
        // give "38/limit"; the produced figure is not capped here.
        CrystalSlotPercentLabel.text = (model.CrystalSpeed * hours - CurrentJidiData.model.crystalLose) + "/" + model.CrystalSlotLimit;


    }

    public void OnPrepareClick()
    {
        // Tags the prepare page with From.Jidi before switching to it.
        UIManager.Instance.PrepareViewPage.FromViewPage = PrepareViewPage.From.Jidi;
        UIManager.Instance.TranslatePage(this, UIManager.Instance.PrepareViewPage);
    }

    public void OnBackButtonClick()
    {
        UIManager.Instance.TranslatePage(this, UIManager.Instance.MainPage);
    }


    public void OnGetCrystalButtonClick()
    {
        UIManager.Instance.WaitingBegin();
        NetManager.Instance.getJidiDataCrystal(CurrentJidiData, GetJidiCrystalCallback);
    }

    public void OnLevelUpJidiClick()
    {
        UIManager.Instance.JidiUpgradeViewPage.SetValue(JidiList, CurrentJidiData);
        UIManager.Instance.TranslatePage(this, UIManager.Instance.JidiUpgradeViewPage);
    }
    public void OnDefendButtonClick()
    {
        UIManager.Instance.JidiDefenseViewPage.SetValue(CurrentJidiData);
        UIManager.Instance.TranslatePage(this, UIManager.Instance.JidiDefenseViewPage);
    }

    public void OnAttackButtonClick()
    {
        // Match settings are cleared first, so an earlier match setup is dropped even when the
        // search below is skipped.
        GlobalSettingManager.Instance.PvpPlayer = null;
        GlobalSettingManager.Instance.JidiAgainst = null;
        GlobalSettingManager.Instance.storeLoadSceneName = null;
        GlobalSettingManager.Instance.additional = null;

        // The rank reply may not have arrived yet; in that case the click only logs.
        if (CurrentUserInfo == null)
        {
            DEBUG.Log("rank info not ready");
            return;
        }
        NetManager.Instance.getJidiAgainstPlayers(CurrentUserInfo.id, CurrentUserInfo.score, string.Empty, CurrentUserInfo.pvpGroup, GetJidiPlayerCallback);
    }

    public void RankInfoCallback(WWW www)
    {
        if (www.error != null)
        {
            DEBUG.Log("get rank info error is :" + www.error);
            return;
        }

        // No WaitingEnd here, because this request runs without the waiting indicator; on failure
        // it only logs.
        ResponseObj responseObj = JsonMapper.ToObject<ResponseObj>(www.text);
        if (responseObj.status == 1)
        {
            string str = responseObj.content;
            CurrentUserInfo = JsonMapper.ToObject<PVPRank>(str);
        }
    }

    public void jidiDataCallback(WWW www)
    {
        UIManager.Instance.WaitingEnd();
        if (www.error != null)
        {
            DEBUG.Log("get jidi error is :" + www.error);
            return;
        }

        ResponseObj responseObj = JsonMapper.ToObject<ResponseObj>(www.text);
        if (responseObj.status == 1)
        {
            string str = responseObj.content;
            List<JidiServerData> jidiList = JsonMapper.ToObject<List<JidiServerData>>(str);
            // SetValue is called on the page held by UIManager, not necessarily on this instance.
            UIManager.Instance.JidiViewPage.SetValue(jidiList);
        }

    }


    public void GetJidiPlayerCallback(WWW www)
    {
        UIManager.Instance.WaitingEnd();
        if (www.error != null)
        {
            DEBUG.Log("get rank info error is :" + www.error);
            return;
        }

        ResponseObj responseObj = JsonMapper.ToObject<ResponseObj>(www.text);
        if (responseObj.status == 1)
        {
            string str = responseObj.content;
            List<JidiServerData> jidiAgainsts = JsonMapper.ToObject<List<JidiServerData>>(str);
            // With no opponent returned, the request is not sent again; the player may press attack again.
            if (jidiAgainsts == null || jidiAgainsts.Count < 1)
            {
                DEBUG.Log("no against!!!!!!!!!!!!!!!!!");
                return;
            }
            // Only the first opponent is used. The scene name and the additional check are stored
            // globally, and the check returns true once a JidiManager exists with CanBeginJidi
            // set.
            GlobalSettingManager.Instance.JidiAgainst = jidiAgainsts[0];
            GlobalSettingManager.Instance.storeLoadSceneName = "jidimoshi1";
            GlobalSettingManager.Instance.additional = delegate ()
            {
                return JidiManager.Instance != null && JidiManager.Instance.CanBeginJidi;
            };
            UIManager.Instance.JidiMatchConfirmViewPage.ShowPlayerInfo(CurrentUserInfo, jidiAgainsts[0].playerInfo);
            UIManager.Instance.TranslatePage(this, UIManager.Instance.JidiMatchConfirmViewPage);
        }
    }
    public void GetJidiCrystalCallback(WWW www)
    {
        UIManager.Instance.WaitingEnd();
        if (www.error != null)
        {
            DEBUG.Log("get rank info error is :" + www.error);
            return;
        }

        ResponseObj responseObj = JsonMapper.ToObject<ResponseObj>(www.text);
        if (responseObj.status == 1)
        {
            string str = responseObj.content;
            JidiServerData jidiServerData = JsonMapper.ToObject<JidiServerData>(str);

            // The page now points at the parsed object. The list entry with the same model.id
            // keeps its own object and receives only the new resetTime, so the hour count restarts
            // from it.
            CurrentJidiData = jidiServerData;
            foreach (var item in JidiList)
            {
                if (item.model.id == jidiServerData.model.id)
                {
                    item.model.resetTime = jidiServerData.model.resetTime;
                    break;
                }
            }
            // Labels are refreshed only when the reply carries newGeneral, after
            // ServerData.generalInstance is replaced and GameManager is reset.
            if (jidiServerData.newGeneral != null)
            {
                ServerData.generalInstance = jidiServerData.newGeneral;
                GameManager.resetGameManager();
                refreshCrystalView();
            }
        }
    }


}
