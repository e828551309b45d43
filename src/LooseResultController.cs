/*
 * Fills a results panel for a lost level and uploads the run, with one star per finished mission,
 * to the server. Start caches the CanvasGroup and the current level's mission list from
 * MissionManager. uploadResultData reads the first three missions, so that list must hold at least
 * three. Once the panel is fully visible and uploadSucceed is true, Update writes the experience
 * gained, the best combo, and a score of ten times that combo. uploadSucceed starts true and
 * uploadResultData does not clear it, so the fill does not wait for the reply.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class LooseResultController : MonoBehaviour
{
    public Text LevelReward;
    public Text StarReward;
    public Text Expr;
    public Text Combo;
    public Text TotalScore;
    List<Mission> currentMissions;

    CanvasGroup canvasgp;
    bool canDoTween = true;

    MapReward reward;
    bool uploadSucceed = true;

    void Start()
    {
        canDoTween = true;
        canvasgp = GetComponent<CanvasGroup>();
        currentMissions = MissionManager.Instance.CurrentLevelMission;
    }

    void Update()
    {
        // Runs once, because canDoTween is cleared the first time the CanvasGroup reaches full
        // alpha.
        if (uploadSucceed && canDoTween && canvasgp != null && canvasgp.alpha >= 1f)
        {
            canDoTween = false;

            SetResulData();
        }
    }

    void SetResulData()
    {
        // Level and star rewards are always shown as 0 on this panel.
        LevelReward.text = "0";
        StarReward.text = "0";
        // Experience gained this run, e.g. 3400 collected minus 3000 at the start shows 400.
        this.Expr.text = (DataCollector.Query(DataType.Exp).Value - GamingManager.Instance.OriginalExperience).ToString("N0");

        this.Combo.text = DataCollector.Query(DataType.LevelBestCombo).Value.ToString("N0");
        // The shown score is ten times the best combo, e.g. a combo of 12 gives 120.
        this.TotalScore.text = (DataCollector.Query(DataType.LevelBestCombo).Value * 10).ToString("N0");

    }

    public void uploadResultData()
    {
        MapUpload mapUpload = new MapUpload();

        mapUpload.groupId = ServerData.generalInstance.groupId;
        mapUpload.playerId = ServerData.generalInstance.playerId;
        mapUpload.chapter = GameManager.CurrentPlayingLevel.Chapter;
        mapUpload.mapLevel = GameManager.CurrentPlayingLevel.Number;
        mapUpload.mapType = GameManager.CurrentPlayingLevel.Type;

        // The result is always sent as 1; star starts at 0 and is raised below by finished
        // missions.
        mapUpload.result = 1;

        mapUpload.star = 0;
        mapUpload.mission = new int[3];

        ItemModel[] items = ItemsDataBase.Instance.GetAllItems();

        // Every item is scanned, so if several share the ID the last stock wins; if none matches,
        // reviveStone keeps its default.
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].ID == "Item_02")
            {
                mapUpload.reviveStone = items[i].ItemsStock;
            }
        }

        // Each finished mission adds a star and sets its flag, so star ranges from 0 to 3, e.g.
        // missions 0 and 2 done give star 2 and flags [1,0,1].
        if (currentMissions[0].IsDone())
        {
            mapUpload.star++;
            mapUpload.mission[0] = 1;
        }
        if (currentMissions[1].IsDone())
        {
            mapUpload.star++;
            mapUpload.mission[1] = 1;
        }
        if (currentMissions[2].IsDone())
        {
            mapUpload.star++;
            mapUpload.mission[2] = 1;
        }

        NetManager.Instance.uploadMapResult(mapUpload, uploadResultCallback);
    }
    public void uploadResultCallback(WWW www)
    {
        if (www.error != null) //网络有问题
        {
            DEBUG.Log("get code error is :" + www.error);
        }
        else //响应正常
        {
            ResponseObj responseObj = JsonMapper.ToObject<ResponseObj>(www.text);
            // Only status 1 changes shared ServerData, and each part is replaced only when the
            // reply carries it.
            if (responseObj.status == 1)//success
            {
                string content = responseObj.content;
                UploadResult uploadResult = JsonMapper.ToObject<UploadResult>(content);
                if (uploadResult.general != null)
                {
                    ServerData.generalInstance = uploadResult.general;
                }
                if (uploadResult.mapList != null)
                {
                    ServerData.mapInstance = uploadResult.mapList;
                }
                if (uploadResult.equipmentList != null)
                {
                    ServerData.equipmentInstance = uploadResult.equipmentList;
                    //we need recal all items upgrade setting
                    ItemsDataBase.Instance.updateItemsAdvanceLevelFromEquipment();
                }
                if (uploadResult.reward != null)
                {
                    reward = uploadResult.reward;
                }

                // Set only after a successful reply; network errors and other statuses leave the
                // flag as it was.
                uploadSucceed = true;
            }
        }
    }

    private float GetPercentOfLevelExp(float currentExp)
    {
        // Ratio of currentExp to the value CalculateExp gives for the next player level, e.g. 50
        // over 200 gives 0.25.
        return currentExp / (float)GameManager.CalculateExp(GameManager.PlayerLevel + 1);
    }
}
