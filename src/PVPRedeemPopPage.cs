/*
 * Fills a redeem shop list with pooled columns of two items each. InitItemList despawns the
 * previous entries back to the "PVPRedeemList" pool, fades the view out, then builds a fixed list
 * of ten items in the fade callback and passes it to RefreshView. RefreshView pairs the items,
 * spawns one column per pair and repositions the grid. It then waits until end of frame before
 * resetting the scroll and fading back in.
 */
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using LitJson;

public class PVPRedeemPopPage : BaseViewPage
{
    private const string PoolName = "PVPRedeemList";

    public UILabel PVPCoins;
    public UILabel RefreshRest;
    public UIScrollView itemView;
    public UIGrid itemGrid;
    public Transform itemTemplate;

    /// <summary>
    /// Static, so shared by every instance; Start sets it to 180 right after calling InitItemList.
    /// </summary>
    public static int PVP_COIN;

    /// <summary>
    /// Each item's controller keyed by item ID; InitItemList despawns each entry's transform before
    /// a rebuild.
    /// </summary>
    private Dictionary<int, RedeemRowController> rows;

    bool doing = false;

    public void OnCloseBtnClick()
    {
        UIManager.Instance.ClosePopPage(this);
    }

    public void OnRefreshBtnClick()
    {
    }

    void Awake()
    {
        itemTemplate.gameObject.SetActive(false);
        rows = new Dictionary<int, RedeemRowController>();
    }

    void Start()
    { 
        InitItemList();

        PVP_COIN = 180;
    }

    public void InitItemList()
    {
        doing = true;

        if (rows.Count > 0)
        {
            foreach (RedeemRowController row in rows.Values)
            {
                PoolManager.Pools[PoolName].Despawn(row.transform);
            }
            rows.Clear();
        }

        itemView._TweenAlpha(false, 0.25f, () =>
        {
            // The list is built inside the fade-out callback, so items appear only after the 0.25
            // s fade.
            List<PVPRedeemItem> itemList = new List<PVPRedeemItem>();
            itemList.Add(new PVPRedeemItem(0, "AK-40", "zhuqiang06", 60));
            itemList.Add(new PVPRedeemItem(1, "AK-41", "zhuqiang06", 200));
            itemList.Add(new PVPRedeemItem(2, "AK-42", "zhuqiang06", 60));
            itemList.Add(new PVPRedeemItem(3, "AK-43", "zhuqiang06", 200));
            itemList.Add(new PVPRedeemItem(4, "AK-44", "zhuqiang06", 60));
            itemList.Add(new PVPRedeemItem(5, "AK-45", "zhuqiang06", 200));
            itemList.Add(new PVPRedeemItem(6, "AK-46", "zhuqiang06", 60));
            itemList.Add(new PVPRedeemItem(7, "AK-47", "zhuqiang06", 200));
            itemList.Add(new PVPRedeemItem(8, "AK-48", "zhuqiang06", 60));
            itemList.Add(new PVPRedeemItem(9, "AK-49", "zhuqiang06", 200));
            RefreshView(itemList);
        });
    }

    public void RefreshView(List<PVPRedeemItem> itemList)
    {
        int itemCount = itemList.Count;
        List<PVPRedeemItem> columnItems = new List<PVPRedeemItem>();
        // A column is emitted after every odd index: items 0 and 1 form the first column, and 8
        // and 9 the fifth. With an odd count, the last item stays in columnItems and is not shown.
        for (int index = 0; index < itemCount; index++)
        {
            columnItems.Add(itemList[index]);
            if (index % 2 == 1)
            {
                InitItemColumn(columnItems.ToArray());
                columnItems.Clear();
            }
        }
        itemGrid.Reposition();
        StartCoroutine(ResetPosition());
        // Hidden until the coroutine re-enables it at end of frame.
        itemView.gameObject.SetActive(false);
    }

    IEnumerator ResetPosition()
    {
        yield return new WaitForEndOfFrame();
        itemView.gameObject.SetActive(true);
        itemView.ResetPosition();

        itemView._TweenAlpha(true, 0.25f, () =>
        {
            doing = false;
        });
    }

    /// <summary>
    /// Child i of the spawned column receives item i, so the template needs at least as many
    /// children as there are items per column.
    /// </summary>
    private void InitItemColumn(PVPRedeemItem[] columnItems)
    {
        Transform resultColumn = PoolManager.Pools[PoolName].Spawn(itemTemplate);
        if (resultColumn)
        {
            int index = 0;
            for (int indexInChildren = 0; indexInChildren < columnItems.Length; indexInChildren++)
            {
                index = columnItems[indexInChildren].ID;
                RedeemRowController itemController = resultColumn.GetChild(indexInChildren).GetComponent<RedeemRowController>();
                if (!rows.ContainsKey(index))
                {
                    rows.Add(index, itemController); //配置字典，<key,value>为 <物品ID, itemController>
                }
                itemController.SetRowValue(columnItems[indexInChildren]);
            }
            // index ends as the last item's ID, so the column holding items 8 and 9 is named
            // "Column_00000009".
            resultColumn.name = "Column_" + string.Format("{0:D8}", index);
            resultColumn.SetParent(itemTemplate.parent);
            resultColumn.localPosition = Vector3.zero;
            resultColumn.localRotation = Quaternion.identity;
            resultColumn.localScale = Vector3.one;
            resultColumn.gameObject.SetActive(true);
        }
    }
}



/// <summary>
/// Plain data for one redeem entry: ID, display name, sprite name and price.
/// </summary>
public class PVPRedeemItem
{
    public PVPRedeemItem(int id, string itemName, string spriteName, int price)
    {
        this.ID = id;
        this.ItemName = itemName;
        this.SpriteName = spriteName;
        this.Price = price;
    }
    public int ID { get; set; }
    public string ItemName { get; set; }
    public string SpriteName { get; set; }
    public int Price { get; set; }
}
