/*
 * DoPVPResult reads the player's and opponent's rank data from GlobalSettingManager and computes a
 * local score for a win. It then uploads the outcome together with both ranks and the player's
 * group. UploadCallback writes the score change from the reply, sets the victory or defeat view
 * and shows the panel. The shown score comes from the server's reply, not from TotalScore.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;

/// <summary>
/// PvP match result screen; it stays hidden until the server answers the upload.
/// </summary>
public class PVPResultController : MonoBehaviour
{
	public GameObject Victory;
	public GameObject Defeat;
	public Text Result;
	public Text Score;
	public Button MenuBtn;
	public Button AgainBtn;

	private bool IsVictory;
	private int TotalScore;
	private PVPRank currentUserInfo;
	private PVPPlayer againstPlayer;

	private CanvasGroup canvasGroup;
	/// <summary>
	/// One 8-bit colour step, 1/255, so 178 * coefficient gives about 0.698 as the green channel of
	/// the orange victory colour.
	/// </summary>
	private float coefficient = 0.003921569f;

	void Awake()
	{
		canvasGroup = transform.GetChild (0).GetComponent<CanvasGroup> ();
		canvasGroup.alpha = 0;
		canvasGroup.blocksRaycasts = false;
	}

	/// <summary>
	/// 得到PVP结果
	/// </summary>
	public void DoPVPResult(bool isVictory)
	{
		currentUserInfo = GlobalSettingManager.Instance.PvpRank;
		againstPlayer = GlobalSettingManager.Instance.PvpPlayer;
		IsVictory = isVictory;

		// A win scores the group bonus formula below, truncated to int; a loss stores 0.
		TotalScore = isVictory ? (int)GetResultScore(currentUserInfo.pvpGroup, currentUserInfo.victoryScore, currentUserInfo.VictoryRate) : 0;
		PVPResult uploadInfo = new PVPResult();
		uploadInfo.playerId = currentUserInfo.playerId;
		uploadInfo.groupId = currentUserInfo.groupId;
		uploadInfo.srcId = currentUserInfo.playerId;
		uploadInfo.againstId = againstPlayer.pvpRank.playerId;
		// Victory is sent as 1 and defeat as 0.
		uploadInfo.result = isVictory ? 1 : 0;

		uploadInfo.rewards = 0;

		NetManager.Instance.uploadPvpResult(uploadInfo,(int)currentUserInfo.playerId,
			currentUserInfo.rank, againstPlayer.pvpRank.rank, currentUserInfo.pvpGroup,UploadCallback);
	}
	
	/// <summary>
	/// 上传PVP结果回调
	/// </summary>
	/// <param name="www"></param>
	private void UploadCallback(WWW www)
	{
		// On an error or a non-1 status, Score keeps its previous text, but the view below is
		// still set and shown.
		if (www.error != null) {
			DEBUG.Log ("Upload PVP Result Error :" + www.error);
		} else { 
			ResponseObj responseObj = JsonMapper.ToObject<ResponseObj>(www.text);
			if(responseObj.status==1){
				PVPRank result = JsonMapper.ToObject<PVPRank>(responseObj.content);

				// Change in rank score, e.g. a new score of 1320 minus the 1300 held before the
				// match shows 20.
				Score.text = (result.score - currentUserInfo.score).ToString("N0");
			}
		}

		Victory.SetActive(IsVictory);
		Defeat.SetActive(!IsVictory);
		
		Result.text = Localization.Format(!IsVictory ? "pvp-result-Defeat" : "pvp-result-Victory", againstPlayer.name);
		Result.color = !IsVictory ? Color.red : new Color(1, 178 * coefficient, 0);

		// Any answer shows the panel and its buttons; the score change only comes with a
		// successful reply.
		canvasGroup.alpha = 1;
		canvasGroup.blocksRaycasts = true;
	}

	/// <summary>
	/// 根据当前段位计算战斗得到的积分
	/// </summary>
	private float GetResultScore(int groupID, int victoryScore, float victoryRate)
	{
		// The group id is cast straight to the enum, so ids outside the listed cases get no bonus.
		LeaderboardPopPage.RankGroup rankGroup = (LeaderboardPopPage.RankGroup)groupID;
		switch (rankGroup)
		{
			case LeaderboardPopPage.RankGroup.Bronze:
				victoryScore += 5;
				break;
			case LeaderboardPopPage.RankGroup.Silver:
				victoryScore += 6;
				break;
			case LeaderboardPopPage.RankGroup.Gold:
				victoryScore += 7;
				break;
			case LeaderboardPopPage.RankGroup.Platina:
				victoryScore += 8;
				break;
			case LeaderboardPopPage.RankGroup.Diamond:
				victoryScore += 10;
				break;
		}
		// E.g. Gold with victoryScore 20 and rate 0.5 gives (20 + 7) * 1.5 = 40.5, which the
		// caller truncates to 40.
		return victoryScore * (1 + victoryRate);
	}
}
