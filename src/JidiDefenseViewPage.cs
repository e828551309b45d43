/*
 * Edits which ally defends each slot of one base. SetValue must run before the page is enabled,
 * because OnEnable reads _jidiServerData. It is called from JidiUpgradeViewPage before the page is
 * shown. OnEnable despawns old pooled items and spawns the map prefab for the base's template id.
 * It lists every ally as a defender item and hands the slot-to-ally dictionary to the map item. On
 * back, that dictionary is written into defenderDataList and sent to the server when
 * Account.Instance exists. Either way the page returns to JidiViewPage.
 */
using System.Collections.Generic; 
using Assets._Assets_.Scripts.Server; 
using UnityEngine; 
 
 
public class JidiDefenseViewPage : BasePrimaryViewPage
{
    public GameObject CurrentJidiMap;
    public JidiMapItem CurrentJidiMapItem;
    /// <summary>
    /// Keyed by slot pointId. A duplicate pointId in the server list makes Dictionary.Add throw.
    /// </summary>
    public Dictionary<int, AllyModel> CurrentSlotAllies;

    public UIGrid DefenderList;

    public UILabel AllyNameLabel;
    public UILabel AllyTypeLabel;
    public GameObject Star1;
    public GameObject Star2;
    public GameObject Star3;
    public GameObject Star4;
    public GameObject Star5;
    public UILabel AllyLevelLabel;
    public UILabel AllyAttackLabel;

    private JidiServerData _jidiServerData;

    public void SetValue(JidiServerData jidiServerData)
    {
        _jidiServerData = jidiServerData;

        // The existing dictionary is cleared and reused rather than replaced, so the same instance
        // is filled again.
        if (CurrentSlotAllies != null)
            CurrentSlotAllies.Clear();
        else
            CurrentSlotAllies = new Dictionary<int, AllyModel>();

        if (_jidiServerData.defenderDataList != null)
        {
            var defenders = _jidiServerData.defenderDataList;
            foreach (var defender in defenders)
            {
                var allyModel = ItemsDataBase.Instance.GetAllyByID(defender.allyKey);

                CurrentSlotAllies.Add(defender.pointId, allyModel);
            }
        }
    }

    public void SetAllyDesc(AllyModel ally)
    {
        if (ally == null)
        {
            return;
        }
        AllyNameLabel.text = ally.LocalizedName;
        AllyTypeLabel.text = ally.Description;

        AllyLevelLabel.text = ally.CurrentDamageLevel.ToString();
        AllyAttackLabel.text = ally.CurrentParam(AllyModel.Attributes.DPS).ToString();

        // Stars light up cumulatively. CurrentAdvancedLevel 3 turns on Star1 to Star3 and hides
        // Star4 and Star5. Levels of 0 or below hide all five.
        Star1.SetActive(ally.CurrentAdvancedLevel > 0);
        Star2.SetActive(ally.CurrentAdvancedLevel > 1);
        Star3.SetActive(ally.CurrentAdvancedLevel > 2);
        Star4.SetActive(ally.CurrentAdvancedLevel > 3);
        Star5.SetActive(ally.CurrentAdvancedLevel > 4);
    }

    public void OnEnable()
    {
        // Clearing first keeps repeated enables from stacking a second map or a duplicate list.
        RemoveAllItems();

        // The prefab name takes the template id as a suffix, for example id 3 gives
        // "JidiMapItem3".
        var map = UIPrefabPoolManager.Spawn("JidiMapItem" + _jidiServerData.model.jidiTempId);
        map.transform.SetParent(CurrentJidiMap.transform);
        map.transform.localPosition = Vector3.zero;
        map.transform.localScale = Vector3.one;
        map.SetActive(true);
        CurrentJidiMapItem = map.GetComponent<JidiMapItem>();

        var allAllies = ItemsDataBase.Instance.GetAllAllies();

        for (int i = 0; i < allAllies.Length; i++)
        {
            AddJidiDefenderItem(allAllies[i], i);
            // Only the first ally is described by default. An empty ally array leaves the
            // description labels unchanged.
            if (i == 0)
            {
                SetAllyDesc(allAllies[0]);
            }
        }
        // Reposition runs once after all children are added, so the grid lays them out together.
        DefenderList.Reposition();

        CurrentJidiMapItem.SetValue(CurrentSlotAllies);

        RefreshDefenderListStatus();
    }

    private void AddJidiDefenderItem(AllyModel model, int index)
    {
        var newItem = UIPrefabPoolManager.Spawn("JidiDefenderItem");
        var jidiDefenderItem = newItem.GetComponent<JidiDefenderItem>();
        jidiDefenderItem.SetValue(model, -1);
        jidiDefenderItem.name = "Defender" + index;
        jidiDefenderItem.transform.SetParent(DefenderList.transform);
        newItem.transform.localPosition = Vector3.zero;
        newItem.transform.localScale = Vector3.one;
        newItem.SetActive(true);
    }

    public void RefreshDefenderListStatus()
    {
        foreach (Transform child in DefenderList.transform)
        {
            var jidiDefenderItem = child.GetComponent<JidiDefenderItem>();
            // ContainsValue scans every slot and compares AllyModel values. An item is marked used
            // when its ally occupies any slot.
            jidiDefenderItem.SetUsed(CurrentSlotAllies.ContainsValue(jidiDefenderItem.Ally));
        }
    }

    /// <summary>
    /// Marks only the first item whose ally ID matches. It neither unmarks other items nor changes
    /// CurrentSlotAllies.
    /// </summary>
    public void SetDefenderUsed(string allyId)
    {
        foreach (Transform child in DefenderList.transform)
        {
            var jidiDefenderItem = child.GetComponent<JidiDefenderItem>();
            if (jidiDefenderItem.Ally.ID.Equals(allyId))
            {
                jidiDefenderItem.SetUsed(true);
                break;
            }
        }
    }
    private void RemoveAllItems()
    {
        // The outer loop repeats the pass until childCount reaches zero, so children missed by a
        // pass that reparents while iterating are still despawned.
        while (CurrentJidiMap.transform.childCount > 0)
        {
            foreach (Transform child in CurrentJidiMap.transform)
            {
                child.SetParent(null);
                UIPrefabPoolManager.Despawn(child.gameObject);
            }
        }
        while (DefenderList.transform.childCount > 0)
        {
            foreach (Transform child in DefenderList.transform)
            {
                child.SetParent(null);
                UIPrefabPoolManager.Despawn(child.gameObject);
            }
        }
    }

    public void OnBackButtonClick()
    {
        // Without Account.Instance, nothing is saved and _jidiServerData keeps its previous
        // defender list.
        if (Account.Instance != null)
        {
            List<JidiServerDefenderItem> list = new List<JidiServerDefenderItem>();
            foreach (var pair in CurrentSlotAllies)
            {
                JidiServerDefenderItem tmpItem = new JidiServerDefenderItem();
                tmpItem.pointId = pair.Key;
                tmpItem.allyKey = pair.Value.ID;
                list.Add(tmpItem);
            }
            // The shared JidiServerData object is overwritten in place, so other holders of it see
            // the new list even if the request fails.
            _jidiServerData.defenderDataList = list;
            NetManager.Instance.updateJidiData(_jidiServerData, updateJidiCallback);
        }
        else
        {
            UIManager.Instance.TranslatePage(this, UIManager.Instance.JidiViewPage);
        }
    }

    public void updateJidiCallback(WWW www)
    {
        // Both branches navigate back. An error is only logged.
        if (www.error != null)
        {
            DEBUG.Log("get group error is :" + www.error, null);
            UIManager.Instance.TranslatePage(this, UIManager.Instance.JidiViewPage);
        }
        else
        {
            UIManager.Instance.TranslatePage(this, UIManager.Instance.JidiViewPage);
        }
    }
}
