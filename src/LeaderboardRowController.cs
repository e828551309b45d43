/*
 * Fills one leaderboard row's rank, portrait fields, score and name from a PVPRank record, and
 * opens the leaderboard detail popup when the row is clicked. A static flag shared by every row
 * blocks further clicks until the popup reports that it is shown. The click handler subscribes
 * itself to the page-state event for that one notification, then unsubscribes and passes the row's
 * rank text and record to the detail page.
 */
using UnityEngine;

public class LeaderboardRowController : MonoBehaviour {
    public UILabel Rank;
    public UISprite Portrait;
    public UILabel Name;
    public UILabel Score;
    /// <summary>
    /// Static, so a click on any row blocks all rows; it is set back to true in Start and when the
    /// detail page reports it is shown.
    /// </summary>
    private static bool canClickRow;
    /// <summary>
    /// Converts 0–255 channel values to Unity's 0–1 colour range, e.g. 177 * coefficient ≈ 0.694.
    /// </summary>
    private float coefficient = (float)1 / 255;
    private PVPRank rankInfo;
    
	void Start () {
        canClickRow = true;
	}

    public void SetRowValue(bool isShowRank, PVPRank info)
    {
        rankInfo = info;
        // Ranks 1 to 3 get font size 32 and a white-topped gradient. Any other rank gets size 24
        // and the number with group separators, e.g. 1234 becomes "1,234" in an English culture.
        switch(info.rank)
        {
            case 1:
                Rank.text = "1st";
                Rank.fontSize = 32;
                Rank.gradientTop = Color.white;
                Rank.gradientBottom = Color.red;
                Rank.applyGradient = true;
                break;
            case 2:
                Rank.text = "2nd";
                Rank.fontSize = 32;
                Rank.applyGradient = true;
                Rank.gradientTop = Color.white;
                Rank.gradientBottom = Color.green;
                break;
            case 3:
                Rank.text = "3rd";
                Rank.fontSize = 32;
                Rank.applyGradient = true;
                Rank.gradientTop = Color.white;
                Rank.gradientBottom = new Color(177 * coefficient, 107 * coefficient, 1, 1);
                break;
            default:
                Rank.text = info.rank.ToString("N0");
                Rank.fontSize = 24;
                break;
        }

        Score.text = info.score.ToString("N0");

        // Runs after the switch, so the rank styling stays but the text becomes "--".
        if (!isShowRank)
        {
            Rank.text = "--";
        }

        // A null or empty name leaves the label's previous text in place.
        if (!string.IsNullOrEmpty(info.playerName))
        {
            Name.text = info.playerName;
        }
    }

    public void OnClick()
    {
        if (canClickRow)
        {
            canClickRow = false;
            BaseViewPage.OnUIStateChanged += OnStateChange;
            UIManager.Instance.OpenPopPage(UIManager.Instance.LeaderboardDetailInfo);
        }
    }

    /// <summary>
    /// Hide notifications are ignored. The first shown notification after the click re-enables
    /// clicks, unsubscribes, and sends the detail page the rank label text (possibly "--") and the
    /// stored record.
    /// </summary>
    private void OnStateChange(bool isShow, BaseViewPage view)
    {
        if (isShow)
        {
            canClickRow = true;
            BaseViewPage.OnUIStateChanged -= OnStateChange;
            UIManager.Instance.LeaderboardDetailInfo.SetDetailInfo(UIManager.Instance.LeaderboardPopPage.CurrentSelectGroup, Rank.text, rankInfo);
        }
    }
}
