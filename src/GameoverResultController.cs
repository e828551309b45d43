/*
 * Fills a game-over result panel once it has fully faded in and any pending map-result upload has
 * answered. uploadResultData clears uploadSucceed and sends the run to the server through
 * NetManager. uploadResultCallback stores the returned player, map, equipment and reward data and
 * sets the flag back whether the request worked or not. Update then writes the score earned this
 * run and passes the stored reward to DropResultController, using canDoTween so this happens once
 * per instance.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;
using DG.Tweening;

public class GameoverResultController : GameResultController
{
    public Text EnemiesKilled;
    public Text Combo;
    public Text Expr;
    public Text RewardCoin;
    public Text TotalScore;

    CanvasGroup canvasgp;
    /// <summary>
    /// Start sets this to true and the first fill in Update clears it, so the panel is written only
    /// once.
    /// </summary>
    bool canDoTween = true;

    MapReward reward;
    /// <summary>
    /// Starts true so the panel can fill without any upload; uploadResultData sets it false until
    /// the callback runs.
    /// </summary>
    bool uploadSucceed = true;

	void Start () 
    {
        canDoTween = true;
        canvasgp = GetComponent<CanvasGroup>();
	}
	
	void Update () 
    {
        // The alpha check holds the fill until the CanvasGroup is fully visible; if this object
        // has no CanvasGroup, the panel is never filled.
        if (uploadSucceed && canDoTween && canvasgp != null && canvasgp.alpha >= 1f)
        {
            canDoTween = false;

            SetResulData();
            SetRewardData();
        }
	}

    void SetResulData()
    {
        Data score = DataCollector.Query(DataType.Score);
        // Score gained this run is the collected total minus the value GamingManager kept at the
        // start, e.g. 1500 - 1200 gives 300.
        var totalScore = score.Value - GamingManager.Instance.OriginalTotalScore;

        this.TotalScore.text = totalScore.ToString();
    }

    void SetRewardData()
    {
        // reward is null here only when the upload failed or the server sent none.
        this.DropResultController.SetValue(reward);
    }

    public void uploadResultData()
    {
        uploadSucceed = false;
        MapUpload mapUpload = new MapUpload();

        mapUpload.groupId = ServerData.generalInstance.groupId;
        mapUpload.playerId = ServerData.generalInstance.playerId;
        mapUpload.chapter = GameManager.CurrentPlayingLevel.Chapter;
        mapUpload.mapLevel = GameManager.CurrentPlayingLevel.Number;
        mapUpload.mapType = GameManager.CurrentPlayingLevel.Type;

        // The result is always sent as 1, with zero stars and three zeroed mission flags.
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

        // The callback runs later, and Update waits while uploadSucceed stays false.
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
            // reply carries it, so absent parts keep their old values.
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
            }
        }
        // Any answer lets the screen fill in; reward stays null unless the server sent one.
        uploadSucceed = true;
    }

    private float GetPercentOfLevelExp(float currentExp)
    {
        // Ratio of currentExp to the value CalculateExp gives for the next player level, e.g. 50
        // over 200 gives 0.25.
        return currentExp / (float)GameManager.CalculateExp(GameManager.PlayerLevel + 1);
    }
}
