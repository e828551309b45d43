/*
 * Shows the local player (blue) against an opponent (red) and can ask the server for a new
 * opponent. ShowPlayerInfo stores the player record that OnSearchBtnClick later sends, so it must
 * run first. A successful search stores the first returned base in
 * GlobalSettingManager.Instance.JidiAgainst and redraws the red side. Start loads the "Loading"
 * scene asynchronously.
 */
using Assets._Assets_.Scripts.Server;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class JidiMatchConfirmViewPage : BasePrimaryViewPage
{
    //blue
    public UILabel BlueName;
    public UILabel BlueScore;
    public UILabel BluePower;
    public UILabel BlueRank;
    public UILabel BlueGroup;
    //red
    public UILabel RedName;
    public UILabel RedScore;
    public UILabel RedPower;
    public UILabel RedRank;
    public UILabel RedGroup;

    public PVPRank currentUserInfo;

	// Use this for initialization
	void Start () {
	
	}
	
	public void ShowPlayerInfo(PVPRank CurrentUserInfo, PVPPlayer CurrentAgainst)
    {
        currentUserInfo = CurrentUserInfo;
        BlueName.text = CurrentUserInfo.playerName;
        BlueScore.text = CurrentUserInfo.score.ToString();
        BlueRank.text = CurrentUserInfo.rank.ToString();
        // Casting the group number to LeaderboardPopPage.RankGroup puts the enum member name into
        // the key. A number with no named member stays as digits.
        BlueGroup.text = Localization.Format("pvp-group-" + (LeaderboardPopPage.RankGroup)CurrentUserInfo.pvpGroup);

        RedName.text = CurrentAgainst.name;
        RedScore.text = CurrentAgainst.pvpRank.score.ToString();
        RedRank.text = CurrentAgainst.pvpRank.rank.ToString();
        RedGroup.text = Localization.Format("pvp-group-" + (LeaderboardPopPage.RankGroup)CurrentAgainst.pvpRank.pvpGroup);
    }

    public void OnBtnBackClick()
    {
        UIManager.Instance.TranslatePage(this, UIManager.Instance.JidiViewPage);
    }
    public void OnStartBtnClick()
    {
        Application.LoadLevelAsync("Loading");
    }

    public void OnSearchBtnClick()
    {
        // WaitingBegin is paired with the WaitingEnd at the top of GetPvpPlayerCallback, which
        // runs on both error and success.
        UIManager.Instance.WaitingBegin();
        NetManager.Instance.getJidiAgainstPlayers(currentUserInfo.id, currentUserInfo.score, string.Empty, currentUserInfo.pvpGroup, GetPvpPlayerCallback);
    }

    public void GetPvpPlayerCallback(WWW www)
    {
        UIManager.Instance.WaitingEnd();
        if (www.error != null)
        {
            DEBUG.Log("get rank info error is :" + www.error, null);
        }
        else
        {
            ResponseObj responseObj = JsonMapper.ToObject<ResponseObj>(www.text);
            // Only status 1 replaces the opponent. The first base returned becomes the raid target
            // and its owner is shown.
            if (responseObj.status == 1)
            {
                string dataHex = responseObj.content;
                List<JidiServerData> tmp = JsonMapper.ToObject<List<JidiServerData>>(dataHex);
                // A null or empty list leaves both the shown opponent and JidiAgainst unchanged.
                if (tmp == null || tmp.Count == 0)
                {
                    return;
                }
                GlobalSettingManager.Instance.JidiAgainst = tmp[0];
                ShowPlayerInfo(currentUserInfo, tmp[0].playerInfo);
            }
        }
    }
}
