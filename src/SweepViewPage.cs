/*
 * Sweep results popup. SetValue must be called before the popup is shown, to store the level, the
 * total diamond cost and the sweep count. OnShow clears the list, starts the waiting indicator and
 * calls AddSweepResult, which applies one sweep locally and reschedules itself every second until
 * the count is reached. Each sweep spends stamina and diamonds, grants coins and experience, and
 * adds a reward row. A final end row follows, and half a second later centering is switched off
 * and the waiting indicator ends. A server path of costStaminaCallback and uploadResultCallback
 * instead uploads resultData once per sweep and adds a row for each reply.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GameDataEditor;
using LitJson;
using UnityEngine;

public class SweepViewPage : BaseViewPage
{
    public UIGrid RewardsList;

    private GDEMapLevelData _model;

    private int _cost;

    private int _preCost;

    /// <summary>
    /// The sweep count must be nonzero, because SetValue divides the cost by it.
    /// </summary>
    private int _sweepTimes = 1;

    private int _currentTimes;

    private MapUpload resultData;

    #region NOJSON

    public void SetValue(GDEMapLevelData model, int cost, int sweepTimes)
    {
        _model = model;
        _cost = cost;
        _sweepTimes = sweepTimes;
        // Integer division: a cost of 30 over 3 sweeps charges 10 per sweep, while 10 over 3
        // charges 3 per sweep.
        _preCost = _cost/_sweepTimes;
        // Resetting the counter makes each run start again at sweep 1.
        _currentTimes = 0;
    }

    public void OnBtnCloseClick()
    {
        RewardsList.GetComponent<UIScrollView>().SetDragAmount(0.5f, 0f, false);
        RemoveRewardlItems();
        UIManager.Instance.ClosePopPage(this);
    }

    public override void OnShow()
    {
        base.OnShow();
        // Old rows are removed before the waiting indicator starts and the first sweep runs.
        RemoveRewardlItems();
        UIManager.Instance.WaitingBegin();

        AddSweepResult();
    }

    public void costStaminaCallback(WWW www)
    {
        if (www.error != null)
        {
            UIManager.Instance.WaitingEnd();
            DEBUG.Log("get group error is :" + www.error, null);
            return;
        }
        ResponseObj resp = JsonMapper.ToObject<ResponseObj>(www.text);
        if (resp.status != 1)
        {
            UIManager.Instance.WaitingEnd();
            return;
        }
        string jsonData = resp.content;
        AccountGeneral ent = JsonMapper.ToObject<AccountGeneral>(jsonData);
        ServerData.generalInstance = ent;
        ActionManager.Instance.resetActionManager();
        GameManager.resetGameManager();

        // Once the account data is refreshed, the first upload is sent; uploadResultCallback keeps
        // uploading until the sweep count is reached.
        NetManager.Instance.uploadMapResult(resultData, new Assets._Assets_.Scripts.Server.ServerCallback(uploadResultCallback));
    }

    public void AddSweepResult()
    {
        this._currentTimes++;
        // Builds a key such as "2-4-0" for chapter 2, number 4, type 0. It must exist in
        // AllLevelMissions, or the dictionary indexer throws.
        string levelID = _model.Chapter + "-" + _model.Number + "-" + _model.Type;

        List<Mission> list = MissionManager.Instance.AllLevelMissions[levelID];
        int num1 = 0;
        int MisNum = list.Count;
        // Walks the missions from last to first, adding the first reward value of each completed
        // one. Completed missions worth 50 and 20 give num1 = 70.
        while (MisNum > 0)
        {
            if (list[MisNum = MisNum - 1].IsDone())
            {
                num1 += list[MisNum].Rewards[0].value;
            }
        }
        // The drop table is keyed with underscores, for example "2_4_0".
        List<GDEDropDataData> info =
            ItemsDataBase.Instance.GetDropDownRewardByMapId(_model.Chapter + "_" + _model.Number + "_" + _model.Type);
        // Uses the same stamina formula as the preparation page. Chapter 2, type 0 gives 7, and
        // this value is also granted as experience.
        int cost = ((_model.Chapter - 1) + 6)*(_model.Type + 1);
        ActionManager.Instance.UseStamina(cost);
        GameManager.PlusOrMinusPlayerDiamond(-1*this._preCost);
        // The coins are the LevelReward of GameManager.CurrentPlayingLevel plus the mission bonus.
        GameManager.PlusOrMinusPlayerCash(GameManager.CurrentPlayingLevel.LevelReward + num1);
        GameManager.PlusPlayerExp(cost, delegate
                                            {
                                                DEBUG.Log("Plus play exp");
                                            });
        this.AddLocalReward(this._currentTimes, cost, GameManager.CurrentPlayingLevel.LevelReward + num1,
                            info);

        // _currentTimes was already raised, so it counts finished sweeps. The next sweep is
        // scheduled by name one second later, and after the last one the end row is scheduled.
        if (this._currentTimes < this._sweepTimes)
        {
            base.Invoke("AddSweepResult", 1f);
        }
        else if (this._currentTimes == this._sweepTimes)
        {
            base.Invoke("AddRewardlEnd", 1f);
        }
    }

    public void uploadResultCallback(WWW www)
    {
        if (www.error != null)
        {
            UIManager.Instance.WaitingEnd();
            DEBUG.Log("get code error is :" + www.error, null);
            return;
        }
        ResponseObj resp = JsonMapper.ToObject<ResponseObj>(www.text);
        if (resp.status != 1)
        {
            UIManager.Instance.WaitingEnd();
            return;
        }
        string jsonData = resp.content;
        UploadResult result = JsonMapper.ToObject<UploadResult>(jsonData);
        // Each successful reply counts as one sweep; uploads repeat until the count reaches
        // _sweepTimes.
        this._currentTimes++;
        long exp = 0L;
        long gold = 0L;
        long diamond = 0L;
        if (result.general != null)
        {
            // Gains are the server totals minus the local values taken before the reset. Server
            // coins of 1500 against local coins of 1200 give a gold gain of 300.
            exp = result.general.experience - GameManager.PlayerExp;
            gold = result.general.coins - GameManager.PlayerCash;
            diamond = result.general.diamonds - GameManager.PlayerDiamond;
            ServerData.generalInstance = result.general;
            GameManager.resetGameManager();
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
            // A server row is added only when the reply carries a reward, but the sweep still
            // counts either way.
            this.AddRewardlItem(this._currentTimes, exp, gold, diamond, result.reward);
        }
        if (this._sweepTimes > this._currentTimes)
        {
            NetManager.Instance.uploadMapResult(this.resultData,
                                                new Assets._Assets_.Scripts.Server.
                                                    ServerCallback(this.uploadResultCallback));
        }
        else
        {
            this.AddRewardlEnd();
            UIManager.Instance.WaitingEnd();
        }
    }

    private void AddLocalReward(int currentTimes, long exp, long coins, List<GDEDropDataData> RewardList)
    {
        GameObject _sweepReward = UIPrefabPoolManager.Spawn("SweepRewardItem");
        SweepRewardItem _sweepRewardObject = _sweepReward.GetComponent<SweepRewardItem>();
        if (RewardList == null)
        {
            RewardList = new List<GDEDropDataData>();
        }
        _sweepRewardObject.SetReward(currentTimes, exp, coins, RewardList);
        _sweepRewardObject.name = "reward" + currentTimes;
        _sweepRewardObject.transform.SetParent(this.RewardsList.transform);
        _sweepReward.transform.localPosition = Vector3.zero;
        _sweepReward.transform.localScale = Vector3.one;
        _sweepReward.SetActive(true);
        this.RewardsList.Reposition();
        // Centering is enabled only from the third row on, so the list scrolls once the rows pass
        // the visible area.
        _sweepRewardObject.GetComponent<UICenterOnChild>().enabled = (currentTimes > 2);
    }

    private void AddRewardlItem(int currentTimes, long exp, long gold, long diamond, MapReward reward)
    {
        GameObject _sweepReward = UIPrefabPoolManager.Spawn("SweepRewardItem");
        SweepRewardItem _sweepRewardObject = _sweepReward.GetComponent<SweepRewardItem>();
        _sweepRewardObject.SetValue(currentTimes, exp, gold, diamond, reward);
        _sweepRewardObject.name = "reward";
        _sweepRewardObject.transform.SetParent(RewardsList.transform);
        _sweepReward.transform.localPosition = Vector3.zero;
        _sweepReward.transform.localScale = Vector3.one;
        _sweepReward.SetActive(true);
        RewardsList.Reposition();
        _sweepRewardObject.GetComponent<UICenterOnChild>().enabled = true;
    }

    private void AddRewardlEnd()
    {
        GameObject _rewardEnd = UIPrefabPoolManager.Spawn("SweepRewardEnd");
        _rewardEnd.name = "reward";
        _rewardEnd.transform.SetParent(RewardsList.transform);
        _rewardEnd.transform.localPosition = Vector3.zero;
        _rewardEnd.transform.localScale = Vector3.one;
        _rewardEnd.SetActive(true);
        this.RewardsList.Reposition();
        _rewardEnd.GetComponent<UICenterOnChild>().enabled = true;
        // After half a second, SetDragAmount switches off centering on every row and ends the
        // waiting indicator.
        Invoke("SetDragAmount", 0.5f);
        ReddotManager.Instance.RefreshWarehouseDots(false);
    }

    private void SetDragAmount()
    {
        foreach (Transform current in RewardsList.transform)
        {
            current.GetComponent<UICenterOnChild>().enabled = false;
        }

        UIManager.Instance.WaitingEnd();
    }

    private void RemoveRewardlItems()
    {
        // Repeats the pass until no rows remain, for the same reason as the removal loop in the
        // sign-in popup.
        while (this.RewardsList.transform.childCount > 0)
        {
            foreach (Transform current in this.RewardsList.transform)
            {
                current.SetParent(null);
                UIPrefabPoolManager.Despawn(current.gameObject);
            }
        }
    }
    #endregion
}
