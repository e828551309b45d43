/*
 * Shows the player on the blue side against a found opponent on the red side, lets the player
 * search for another opponent, and starts the match by handing the loading scene its target scene
 * and a readiness check. ShowPlayerInfo must run before any search, because OnSearchBtnClick reads
 * the stored currentUserInfo.
 */
using Assets._Assets_.Scripts.Misc;
using LitJson;
using UnityEngine;
using System.Collections.Generic;

public class PVPMatchConfirmViewPage : BasePrimaryViewPage
{
    public UILabel BlueName;
    public UILabel BlueScore;
    public UILabel BluePower;
    public UILabel BlueRank;
    public UILabel BlueGroup;
    public UILabel RedName;
    public UILabel RedScore;
    public UILabel RedPower;
    public UILabel RedRank;
    public UILabel RedGroup;

    /// <summary>
    /// Set by ShowPlayerInfo and reused by OnSearchBtnClick for the next opponent request.
    /// </summary>
    public PVPRank currentUserInfo;

    void Start()
    {
    }

    public void ShowPlayerInfo(PVPRank CurrentUserInfo, PVPPlayer CurrentAgainst)
    {
        currentUserInfo = CurrentUserInfo;

        BlueName.text = CurrentUserInfo.playerName;
        BlueScore.text = CurrentUserInfo.score.ToString();
        BlueRank.text = CurrentUserInfo.rank.ToString();
        // The cast to RankGroup makes the concatenation use the enum member's name rather than its
        // number as the localization key; a value with no defined member still yields digits.
        BlueGroup.text = Localization.Format("pvp-group-" + (LeaderboardPopPage.RankGroup)CurrentUserInfo.pvpGroup);

        RedName.text = CurrentAgainst.name;
        RedScore.text = CurrentAgainst.pvpRank.score.ToString();
        RedRank.text = CurrentAgainst.pvpRank.rank.ToString();
        RedGroup.text = Localization.Format("pvp-group-" + (LeaderboardPopPage.RankGroup)CurrentAgainst.pvpRank.pvpGroup);
    }

    public void OnBtnBackClick()
    {
        UIManager.Instance.TranslatePage(this, UIManager.Instance.PVPViewPage);
    }

    public void OnStartBtnClick()
    {
        GlobalSettingManager.Instance.storeLoadSceneName = "PVP";
        // Stored for the loading scene; it reports ready only once a PVPManager exists and allows
        // the match to begin.
        GlobalSettingManager.Instance.additional = () =>
        {
            return PVPManager.Instance != null && PVPManager.Instance.CanBeginPVP;
        };
        Application.LoadLevelAsync("Loading");
    }

    public void OnSearchBtnClick()
    {
        // Paired with WaitingEnd at the top of GetPvpPlayerCallback, which runs whatever the
        // outcome.
        UIManager.Instance.WaitingBegin();
        NetManager.Instance.getPvpAgainstPlayers(currentUserInfo.id, currentUserInfo.score, "", currentUserInfo.pvpGroup,
            GetPvpPlayerCallback);
    }

    /*下面是servercallback*/

    public void GetPvpPlayerCallback(WWW www)
    {
        UIManager.Instance.WaitingEnd();

        if (www.error != null)
        {
            DEBUG.Log("get rank info error is :" + www.error);
        }
        else
        {
            ResponseObj result = JsonMapper.ToObject<ResponseObj>(www.text);
            if (result.status == 1)
            {
                string playerInfo = result.content;
                List<PVPPlayer> _players = JsonMapper.ToObject<List<PVPPlayer>>(playerInfo);
                // An empty result leaves the current opponent on screen and in
                // GlobalSettingManager.
                if (_players == null || _players.Count == 0)
                {
                    return;
                }
                // The first returned player becomes the global opponent before the labels are
                // redrawn.
                GlobalSettingManager.Instance.PvpPlayer = _players[0];

                ShowPlayerInfo(currentUserInfo, _players[0]);
            }
        }
    }
}
