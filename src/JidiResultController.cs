/*
 * Shows the result of a Jidi battle against another player and reports it to the server. Awake
 * hides the panel and reads the opponent's player info and Jidi model from GlobalSettingManager,
 * so those must be set before this object wakes. DoPVPResult shows the victory or defeat view at
 * once and uploads the outcome with the target Jidi id. UploadCallback redraws the same view on a
 * status-1 reply, writes the crystal count and may replace the general data.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;

public class JidiResultController : MonoBehaviour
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

    private JidiServerDataModel againstJidi;

    void Awake()
    {
        // The CanvasGroup sits on the first child; hiding it and blocking raycasts keeps the panel
        // invisible and unclickable until a result arrives.
        canvasGroup = transform.GetChild(0).GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;

        againstPlayer = GlobalSettingManager.Instance.JidiAgainst.playerInfo;
        againstJidi = GlobalSettingManager.Instance.JidiAgainst.model;
    }

    /// <summary>
    /// 得到PVP结果
    /// </summary>
    public void DoPVPResult(bool isVictory)
    {
        IsVictory = isVictory;
        Victory.SetActive(IsVictory);
        Defeat.SetActive(!IsVictory);
        Result.text = Localization.Format(!IsVictory ? "pvp-result-Defeat" : "pvp-result-Victory", againstPlayer.name);
        Result.color = !IsVictory ? Color.red : new Color(1, 178 * coefficient, 0);

        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;

        JidiUploadModel uploadInfo = new JidiUploadModel();

        // Victory is sent as 1 and defeat as 0.
        uploadInfo.result = isVictory ? 1 : 0;
        uploadInfo.targetJidiId = againstJidi.id;

        NetManager.Instance.uploadJidiResult(uploadInfo, UploadCallback);
    }

    /// <summary>
    /// 上传PVP结果回调
    /// </summary>
    /// <param name="www"></param>
    private void UploadCallback(WWW www)
    {
        // On a network error only the log is written, so the view from DoPVPResult stays and Score
        // is left unchanged.
        if (www.error != null)
        {
            DEBUG.Log("Upload PVP Result Error :" + www.error);
        }
        else
        {
            ResponseObj responseObj = JsonMapper.ToObject<ResponseObj>(www.text);
            if (responseObj.status == 1)
            {
                JidiUploadResult uploadResult = JsonMapper.ToObject<JidiUploadResult>(responseObj.content);

                Victory.SetActive(IsVictory);
                Defeat.SetActive(!IsVictory);
                Result.text = Localization.Format(!IsVictory ? "pvp-result-Defeat" : "pvp-result-Victory", againstPlayer.name);
                Result.color = !IsVictory ? Color.red : new Color(1, 178 * coefficient, 0);

                // The crystal value from the reply is shown with group separators, e.g. 12345 as
                // 12,345 in a culture that uses commas.
                Score.text = uploadResult.crystal.ToString("N0");

                canvasGroup.alpha = 1;
                canvasGroup.blocksRaycasts = true;

                // A new general replaces the shared player data, and GameManager is then reset.
                if (uploadResult.newGeneral != null)
                {
                    ServerData.generalInstance = uploadResult.newGeneral;
                    GameManager.resetGameManager();
                }
            }
        }
    }
}
