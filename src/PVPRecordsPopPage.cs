/*
 * Shows the player's PVP match history as pooled rows in a scroll view. InitRecordList returns
 * earlier rows to the "PVPRecordsList" pool, fades the list out and only then requests the
 * records. The callback spawns one row per record, and a coroutine waits until end of frame before
 * resetting the scroll and fading the list back in. doing stays true from the start of a load
 * until that fade-in ends.
 */
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using LitJson;

public class PVPRecordsPopPage : BaseViewPage
{
    private const string PoolName = "PVPRecordsList";

    public UIScrollView recordView;
    public UIGrid recordGrid;
    public List<Transform> rowTemplate;

    /// <summary>
    /// Rows keyed by record id, kept so that the next load can despawn them.
    /// </summary>
    private Dictionary<int, RecordRowController> rows;

    bool doing = false;

    void Awake()
    {
        int rowTemplateCount = rowTemplate.Count;
        // Hides every template so that only spawned copies show.
        while (--rowTemplateCount >= 0)
        {
            rowTemplate[rowTemplateCount].gameObject.SetActive(false);
        }
        rows = new Dictionary<int, RecordRowController>();
    }

    void Start()
    {
        InitRecordList();
    }

    public void OnCloseBtnClick()
    {
        UIManager.Instance.ClosePopPage(this);
    }

    public void InitRecordList()
    {
        doing = true;

        if (rows.Count > 0)
        {
            foreach (RecordRowController row in rows.Values)
            {
                PoolManager.Pools[PoolName].Despawn(row.transform);
            }
            rows.Clear();
        }

        // The request is sent from the fade-out callback, so it starts only after the 0.25 s fade.
        recordView._TweenAlpha(false, 0.25f, () =>
        {
            NetManager.Instance.getPvpRecordList(GetPVPRecordsCallback);
        });
    }

    /*下面是servercallback*/
    public void GetPVPRecordsCallback(WWW www)
    {
        UIManager.Instance.WaitingEnd();
        if (www.error != null)
        {
            DEBUG.Log("get rank info error is :" + www.error);
        }
        else
        {
            ResponseObj result = JsonMapper.ToObject<ResponseObj>(www.text);
            if (result.status == 1)
            {
                string recordsInfo = result.content;
                // On a network error or a status other than 1, no rows are built and the list
                // stays faded out.
                List<PVPRecord> recordInfoList = JsonMapper.ToObject<List<PVPRecord>>(recordsInfo);
                RefreshView(recordInfoList);
            }
        }
    }
    public void RefreshView(List<PVPRecord> recordList)
    {
        int recordCount = recordList.Count;
        for (int index = 0; index < recordCount; index++)
        {
            InitRecordRow(recordList[index]);
        }

        recordGrid.Reposition();
        StartCoroutine(ResetPosition());
        // Hidden until the coroutine runs at end of frame, after the grid has laid out the new
        // rows.
        recordView.gameObject.SetActive(false);
    }

    IEnumerator ResetPosition()
    {
        yield return new WaitForEndOfFrame();
        recordView.gameObject.SetActive(true);
        recordView.ResetPosition();

        recordView._TweenAlpha(true, 0.25f, () =>
        {
            doing = false;
        });
    }


    private void InitRecordRow(PVPRecord recordInfo)
    {
        int index = (int)recordInfo.id;
        // The template is chosen by record id parity: id 7 uses rowTemplate[1] and id 8 uses
        // rowTemplate[0], so at least two templates are required.
        Transform resultRow = PoolManager.Pools[PoolName].Spawn(rowTemplate[index % 2]);

        if (resultRow)
        {
            RecordRowController recordRowController = resultRow.GetComponent<RecordRowController>();
            if (!rows.ContainsKey(index))
            {
                rows.Add(index, recordRowController); //配置字典，<key,value>为 <结果ID, resultController>
            }
            recordRowController.SetRowValue(recordInfo);
            // D8 pads the id to eight digits, e.g. id 42 gives "Row_00000042".
            resultRow.name = "Row_" + string.Format("{0:D8}", index);
            // Copies are placed under the first template's parent.
            resultRow.SetParent(rowTemplate[0].parent);
            resultRow.localPosition = Vector3.zero;
            resultRow.localRotation = Quaternion.identity;
            resultRow.localScale = Vector3.one;
            resultRow.gameObject.SetActive(true);
        }
    }
}
