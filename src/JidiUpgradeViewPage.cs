/*
 * Browses a player's bases by template id 1 to 6, wrapping at both ends. RefreshData redraws the
 * map sprites and child components from CurrentJidiData and its matching GDEJidiInfoData, so
 * SetValue must supply both the list and the current base first. Buy and enable requests bracket a
 * waiting indicator, and their callbacks change the purchased and enabled flags on JidiList
 * entries before redrawing.
 */
using Assets._Assets_.Scripts.Generated;
using Assets._Assets_.Scripts.Server;
using UnityEngine; 
 using GameDataEditor; 
 
using System.Collections.Generic;
using LitJson;
using System;
using belranex.UI; 
 
 
public class JidiUpgradeViewPage : BasePrimaryViewPage
{
    public List<JidiServerData> JidiList;
    public JidiServerData CurrentJidiData;
    public GDEJidiInfoData CurrentJidiInfoData;
    public UISprite Map;
    public UISprite MapNumber;
    public JidiUpgradeMapPageItem JidiUpgradeMapPageItem;
    public JidiUpgradeListManager JidiUpgradeListManager;
    public JidiUpgradeButtons JidiUpgradeButtons;
    public GameObject LeftButton;
    public GameObject RightButton;
    public void SetValue(List<JidiServerData> jidiList, JidiServerData currentJidiData)
    {
        JidiList = jidiList;
        CurrentJidiData = currentJidiData;
        var script = ItemsDataBase.Instance;

        RefreshData();
    }

    public void RefreshData()
    {
        
        CurrentJidiInfoData = ItemsDataBase.Instance.AllJidiInfoData.Find(data => data.Id == CurrentJidiData.model.jidiTempId);
        // Sprite names take the template id as a suffix, for example id 4 gives "jidi_yuan_base4"
        // and "jidi_4".
        Map.spriteName = "jidi_yuan_base" + CurrentJidiData.model.jidiTempId;
        MapNumber.spriteName = "jidi_" + CurrentJidiData.model.jidiTempId;
        JidiUpgradeMapPageItem.SetValue(CurrentJidiData.model.jidiTempId);
        JidiUpgradeListManager.SetValue(CurrentJidiData);
        JidiUpgradeButtons.SetValue(CurrentJidiData, CurrentJidiInfoData.Price);
    }

    public void OnBackButtonClick()
    {
        UIManager.Instance.TranslatePage(this, UIManager.Instance.JidiViewPage);
    }

    public void OnDefendButtonClick()
    {
        UIManager.Instance.JidiDefenseViewPage.SetValue(CurrentJidiData);
        UIManager.Instance.TranslatePage(this, UIManager.Instance.JidiDefenseViewPage);
    }

    public void OnLeftButtonClick()
    {
        var newMapId = CurrentJidiData.model.jidiTempId;
        // Wraps backwards: id 3 goes to 2 and id 1 goes to 6. Any id of 1 or below also goes to 6.
        if (newMapId <= 1)
            newMapId = 6;
        else
            newMapId -= 1;

        // JidiList needs an entry for every id from 1 to 6. A missing id gives null, which
        // RefreshData then dereferences.
        CurrentJidiData = JidiList.Find(data => data.model.jidiTempId == newMapId);
        RefreshData();
    }

    public void OnRightButtonClick()
    {
        var newMapId = CurrentJidiData.model.jidiTempId;
        // Wraps forwards: id 5 goes to 6 and id 6 goes to 1. Any id of 6 or above also goes to 1.
        if (newMapId >= 6)
            newMapId = 1;
        else
            newMapId += 1;

        CurrentJidiData = JidiList.Find(data => data.model.jidiTempId == newMapId);
        RefreshData();
    }
    public void OnBuyBaseClick()
    {
        UIManager.Instance.WaitingBegin();
        NetManager.Instance.buyJidiData(CurrentJidiData, buyJidiCallback);
    }
    public void OnChangeToCurrentClick()
    {
        UIManager.Instance.WaitingBegin();
        NetManager.Instance.enableJidiData(CurrentJidiData, enableJidiCallback);
    }

    public void enableJidiCallback(WWW www)
    {
        UIManager.Instance.WaitingEnd();
        // On a transport error the page leaves for JidiViewPage instead of staying here.
        if (www.error != null)
        {
            DEBUG.Log("get group error is :" + www.error, null);
            UIManager.Instance.TranslatePage(this, UIManager.Instance.JidiViewPage);
        }
        else
        {
            ResponseObj responseObj = JsonMapper.ToObject<ResponseObj>(www.text);
            if (responseObj.status == 1)
            {
                // Enabling applies locally only to a purchased base. Every enabled flag in
                // JidiList is cleared first, then only CurrentJidiData is set.
                if (CurrentJidiData.model.purchased)
                {
                    foreach (var data in JidiList)
                    {
                        if (data.model.enabled == true)
                        {
                            data.model.enabled = false;
                        }
                    }
                    CurrentJidiData.model.enabled = true;
                    RefreshData();
                }
            }
        }
    }
    public void buyJidiCallback(WWW www)
    {
        UIManager.Instance.WaitingEnd();
        if (www.error != null)
        {
            DEBUG.Log("get group error is :" + www.error, null);
        }
        else
        {
            ResponseObj responseObj = JsonMapper.ToObject<ResponseObj>(www.text);
            if (responseObj.status == 1)
            {
                string dataHex = responseObj.content;
                // After purchase, every JidiList entry sharing this model id has enabled cleared.
                // A newly bought base therefore starts disabled.
                CurrentJidiData.model.purchased = true;

                foreach (var data in JidiList)
                {
                    if (data.model.id == CurrentJidiData.model.id)
                    {
                        data.model.enabled = false;
                    }
                }
                RefreshData();
                // The account data is replaced only after the redraw, then
                // GameManager.resetGameManager runs.
                AccountGeneral generalTmp = JsonMapper.ToObject<AccountGeneral>(dataHex);
                ServerData.generalInstance = generalTmp;
                GameManager.resetGameManager();
            }
            else
            {
                String answer = responseObj.errorMessage;
                // Only this exact message produces a popup. Other server errors show nothing.
                if (answer.Equals("Not enough crystal"))
                {
                    UIPopup.ShowMessage(answer, null, null);
                }
            }
        }
    }
}
