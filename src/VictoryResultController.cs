/*
 * Fills the victory result panel after reporting the level result to the server. Start caches the
 * canvas group and the level's missions and sends the upload; the callback stores any returned
 * reward and raises _uploadSucceed. Update then waits until the upload has answered and the canvas
 * group is fully visible, and fills stars, mission rows, score texts and drops once. The code
 * assumes at least three missions and enough star and mission slots for the mission list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Assets._Assets_.Scripts.Server;
using LitJson;
using UnityEngine.UI;

public class VictoryResultController : GameResultController
{
    public StarResultController[] stars;
    public MissionResultController[] missions;
    private CanvasGroup _canvasgp;
    private List<Mission> _currentMissions;
    public Slider OriginalSlider;
    public Slider NewSlider;
    public Text LevelReward;
    public Text StarReward;
    public Text Expr;
    public Text Combo;
    public Text TotalScore;

    /// <summary>
    /// Cleared on the first fill, so Update fills the panel only once per Start.
    /// </summary>
    private bool _canDoTween = true;
    private bool _uploadSucceed = false;


    /// <summary>
    /// Stays null unless the server answer carries a reward.
    /// </summary>
    private MapReward _reward;

    private int _missionRewards = 0;

    void Start()
    {
        _canDoTween = true;
        _canvasgp = GetComponent<CanvasGroup>();
        _currentMissions = MissionManager.Instance.CurrentLevelMission;
        UploadResultData();
    }

    void Update()
    {
        // Needs the upload answer and an alpha of at least 1, so the panel content appears only
        // after the fade-in has finished.
        if (_uploadSucceed && _canDoTween && _canvasgp != null && _canvasgp.alpha >= 1.0f)
        {
            _canDoTween = false;
            SetComponentActive();
            SetMissionDetail();
            SetResulData();
            SetRewardData();
        }
    }

    #region UI

    void SetComponentActive()
    {
        // Star i shows only when mission i is done; every mission row is turned on.
        for (int i = 0; i < _currentMissions.Count; ++i)
        {
            stars[i].gameObject.SetActive(_currentMissions[i].IsDone());
            missions[i].gameObject.SetActive(true);
        }
    }

    void SetMissionDetail()
    {
        for (int i = 0; i < _currentMissions.Count; ++i)
        {
            missions[i].SetMissionInfo(_currentMissions[i]);

        }
    }

    void SetResulData()
    {
        int max = _currentMissions.Count;
        // Walks the missions from last to first, adding the first reward value of each done
        // mission; done missions worth 100 and 50 give 150.
        while (max > 0)
        {
            if (_currentMissions[--max].IsDone())
            {
                _missionRewards += _currentMissions[max].Rewards[0].value;
            }
        }

        LevelReward.text = GameManager.CurrentPlayingLevel.LevelReward.ToString("N0");
        StarReward.text = _missionRewards.ToString("N0");
        // Experience shown is the gain since GamingManager recorded OriginalExperience.
        Expr.text = (DataCollector.Query(DataType.Exp).Value - GamingManager.Instance.OriginalExperience).ToString("N0");
        Combo.text = DataCollector.Query(DataType.LevelBestCombo).Value.ToString("N0");
        // Total is best combo times 10 plus mission and level rewards: combo 12, missions 150 and
        // level 200 give 120 + 150 + 200 = 470; "N0" formats it with group separators and no
        // decimals.
        TotalScore.text = (DataCollector.Query(DataType.LevelBestCombo).Value * 10 + _missionRewards + GameManager.CurrentPlayingLevel.LevelReward).ToString("N0");
    }

    void SetRewardData()
    {
        DropResultController.SetValue(_reward);
    }


    #endregion

    #region WEBAPI

    //upload result data
    public void UploadResultData()
    {
        MapUpload map = new MapUpload();
        map.groupId = ServerData.generalInstance.groupId;
        map.playerId = ServerData.generalInstance.playerId;
        map.chapter = GameManager.CurrentPlayingLevel.Chapter;
        map.mapLevel = GameManager.CurrentPlayingLevel.Number;
        map.mapType = GameManager.CurrentPlayingLevel.Type;
        map.result = 1;

        int star = 0;
        int reward = 0;
        int[] mission = new int[3] { 0, 0, 0 };


        var items = ItemsDataBase.Instance.GetAllItems();
        for (int i = 0; i < items.Length; i++)
        {
            // Revive stones come from the stock of item Item_02; if several entries match, the
            // last one wins.
            if (items[i].ID == "Item_02")
            {
                map.reviveStone = items[i].ItemsStock;
            }
        }

        // Indexes missions 0 to 2 directly; each done one adds a star and sets its flag to 1, so
        // done first and third missions give star 2 and flags {1,0,1}.
        if (_currentMissions[0].IsDone())
        {
            ++star;
            reward += _currentMissions[0].Rewards[0].value;
            mission[0] = 1;
        }
        if (_currentMissions[1].IsDone())
        {
            ++star;
            reward += _currentMissions[1].Rewards[0].value;
            mission[1] = 1;
        }
        if (_currentMissions[2].IsDone())
        {
            ++star;
            reward += _currentMissions[2].Rewards[0].value;
            mission[2] = 1;
        }

        map.star = star;
        map.mission = mission;
        NetManager.Instance.uploadMapResult(map, UploadResultCallback);
    }

    //upload result callback
    public void UploadResultCallback(WWW www)
    {
        // On a network error nothing is set from the server; the result details are still filled
        // in.
        if (www.error != null)
        { //网络错误  
            DEBUG.Log("get code error is :" + www.error);
        }
        else
        {
            //正常解析到返回
            ResponseObj resObj = JsonMapper.ToObject<ResponseObj>(www.text);
            if (resObj.status == 1)
            {
                string content = resObj.content;

                //json convert to uploadResult
                UploadResult result = JsonMapper.ToObject<UploadResult>(content);

                // Each ServerData cache is replaced only by the parts present in the answer; a new
                // equipment list also refreshes the item advance levels.
                if (result.general != null)
                {
                    ServerData.generalInstance = result.general;
                }
                if (result.mapList != null)
                {
                    ServerData.mapInstance = result.mapList;
                }

                if (result.equipmentList != null)
                {
                    ServerData.equipmentInstance = result.equipmentList;
                    ItemsDataBase.Instance.updateItemsAdvanceLevelFromEquipment();
                }
                if (result.reward != null)
                {
                    _reward = result.reward;
                }
            }
        }
        // Set on any answer; when no reward came back, the drop display receives a null _reward.
        _uploadSucceed = true;
    }
    #endregion
    private float GetPercentOfLevelExp(float currentExp)
    {
        // Fraction of the next level's experience requirement: if CalculateExp returns 1000 for
        // the next level, 250 gives 0.25.
        return currentExp / GameManager.CalculateExp(GameManager.PlayerLevel + 1);
    }
}
