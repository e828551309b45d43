/*
 * Main PVP page: loads the player's rank once and shows score, wins, win rate, rank, group and
 * coins. It also opens the leaderboard, redeem, rules and records pop-ups. A match click asks the
 * server for opponents. On success, the rank and first opponent are stored in GlobalSettingManager
 * and the page switches to the match confirm page, filled with the same data.
 */
using Assets._Assets_.Scripts.Misc;
using UnityEngine;
using System.Collections.Generic;
using LitJson;


public class PVPViewPage : BasePrimaryViewPage
{
    public UILabel Group;
    public List<UISprite> Stars;
    public UILabel Score;
    public UILabel Wins;
    public UILabel Rate;
    public UILabel Rank;

    public UILabel PVPCoins;
    /// <summary>
    /// Set only by RankInfoCallback after a reply with status 1.
    /// </summary>
    public PVPRank CurrentUserInfo { get; private set;}

    void Start()
    {
        // The rank data loads once, in Start. Until the reply arrives, CurrentUserInfo is null and
        // OnMatchClick and OnLeaderboardClick do nothing.
        NetManager.Instance.getUserPvpRank(RankInfoCallback);
    }

    public void OnBtnBackClick()
    {
        UIManager.Instance.TranslatePage(this, UIManager.Instance.MainPage);
    }

    public void OnLeaderboardClick()
    {
        if (CurrentUserInfo == null)
        {
            return;
        }
        UIManager.Instance.OpenPopPage(UIManager.Instance.LeaderboardPopPage);
    }

    /// <summary>
    /// Unlike match and leaderboard, this and the next two pop-ups open even before rank data
    /// arrives.
    /// </summary>
    public void OnRedeemClick()
    {
        UIManager.Instance.OpenPopPage(UIManager.Instance.PVPRedeemPopPage);
    }

    public void OnRulesClick()
    {
        UIManager.Instance.OpenPopPage(UIManager.Instance.PVPRulesPopPage);
    }

    public void OnRecordsClick()
    {
        UIManager.Instance.OpenPopPage(UIManager.Instance.PVPRecordsPopPage);
    }

    public void OnMatchClick()
    {
        if (CurrentUserInfo == null)
        {
            return;
        }
        // The waiting indicator opened here is closed at the top of GetPvpPlayerCallback, whatever
        // the result.
        UIManager.Instance.WaitingBegin();
        NetManager.Instance.getPvpAgainstPlayers(CurrentUserInfo.id, CurrentUserInfo.score, string.Empty,
            CurrentUserInfo.pvpGroup,
            GetPvpPlayerCallback);
    }

    public void OnPrepareClick()
    {
        // The origin is set before TranslatePage, so it is already in place during the switch.
        UIManager.Instance.PrepareViewPage.FromViewPage = PrepareViewPage.From.Pvp;
        UIManager.Instance.TranslatePage(this, UIManager.Instance.PrepareViewPage);
    }

    #region ServerCallback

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
                // When no opponent is returned, the page stays as it is and shows no message.
                if (_players == null || _players.Count == 0)
                {
                    return;
                }

                GlobalSettingManager.Instance.PvpRank = CurrentUserInfo;
                GlobalSettingManager.Instance.PvpPlayer = _players[0];

                // The switch happens first, then ShowPlayerInfo fills the confirm page and stores
                // the user info that its own search button needs.
                UIManager.Instance.TranslatePage(this, UIManager.Instance.PVPMatchConfirmViewPage);
                UIManager.Instance.PVPMatchConfirmViewPage.ShowPlayerInfo(CurrentUserInfo, _players[0]);
            }
        }
    }

    public void RankInfoCallback(WWW www)
    {
        if (www.error != null)
        {
            DEBUG.Log("get rank info error is :" + www.error);
        }
        else
        {
            ResponseObj result = JsonMapper.ToObject<ResponseObj>(www.text);
            if (result.status == 1)
            {
                string rankInfoStr = result.content;
                // A network error or a status other than 1 leaves CurrentUserInfo unchanged.
                CurrentUserInfo = JsonMapper.ToObject<PVPRank>(rankInfoStr);
                refreshView();
            }
        }
    }
    #endregion

    public void refreshView()
    {
        if (CurrentUserInfo != null)
        {
            Score.text = CurrentUserInfo.score.ToString();
            Wins.text = CurrentUserInfo.win.ToString();
            // Two decimals plus a percent sign: a VictoryRate of 62.5 shows "62.50%".
            Rate.text = CurrentUserInfo.VictoryRate.ToString("F2") + "%";
            Rank.text = CurrentUserInfo.rank.ToString();
            // Coins come from ServerData.generalInstance, not from the rank reply.
            PVPCoins.text = ServerData.generalInstance.pvpCoins.ToString();

           Group.text =Localization.Format("pvp-group-" + (LeaderboardPopPage.RankGroup)CurrentUserInfo.pvpGroup);
        }
    }
}
