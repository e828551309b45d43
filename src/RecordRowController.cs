/*
 * Shows one PVP match record by toggling the result and role sprites and the share button from the
 * record's integer codes, and sets the opponent name.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class RecordRowController : MonoBehaviour {

    public List<UISprite> Result;
    public List<UISprite> Status;
    public UISprite Portrait;
    public UILabel Name;
    public UILabel Time;
    public UISprite Share;

    public void SetRowValue(PVPRecord recordInfo)
    {
        // Result[0] shows for result 1 and Result[1] for result 0; any other value hides both.
        // Share shows only for result 1.
        Result[0].gameObject.SetActive(recordInfo.result == 1);
        Result[1].gameObject.SetActive(recordInfo.result == 0);
        Status[0].gameObject.SetActive(recordInfo.role == 1);
        Status[1].gameObject.SetActive(recordInfo.role == 0);
        Name.text = recordInfo.fightName;
        Share.gameObject.SetActive(recordInfo.result == 1);
    }

    public void OnShareBtnClick()
    {

    }

    /// <summary>
    /// Treats updateTime as Unix seconds. Multiplying by 10,000,000 gives 100-ns ticks, which are
    /// added to the epoch's ticks, so 60 gives one minute past the epoch.
    /// </summary>
    private DateTime GetCurrentStartingRecoveryTime(long updateTime)
    {
        long temp = updateTime * 10000000L;
        long t;
        DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0);
        t = temp + dt.Ticks;
        return new DateTime(t);
    }
}
