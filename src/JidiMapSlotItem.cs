using UnityEngine;

/// <summary>
/// One defence point of a base map. It shows the placed ally as a JidiDefenderItem that can be
/// dragged to another point, or off the map to free the point.
/// </summary>
public class JidiMapSlotItem : MonoBehaviour
{
    /// <summary>
    /// The map point id, as the server keeps it in JidiServerDefenderItem.pointId.
    /// </summary>
    public int PointId;

    private GameObject _defender;

    public void SetValue(AllyModel ally)
    {
        // A dragged defender is destroyed when it is dropped, so the old one is destroyed rather
        // than parked in the pool.
        if (_defender != null)
        {
            NGUITools.Destroy(_defender);
            _defender = null;
        }
        if (ally == null)
        {
            return;
        }
        _defender = UIPrefabPoolManager.Spawn("JidiDefenderItem");
        _defender.transform.SetParent(transform);
        _defender.transform.localPosition = Vector3.zero;
        _defender.transform.localScale = Vector3.one;
        _defender.SetActive(true);
        _defender.GetComponent<JidiDefenderItem>().SetValue(ally, PointId);
    }

    /// <summary>
    /// Places the dropped ally on this point. An ally dragged from another point (fromSlotId other
    /// than -1) leaves that point; an ally already here goes back to the list.
    /// </summary>
    public void OnNewDefenerAdd(AllyModel ally, int fromSlotId)
    {
        var page = UIManager.Instance.JidiDefenseViewPage;
        if (fromSlotId != -1)
        {
            page.CurrentSlotAllies.Remove(fromSlotId);
            page.CurrentJidiMapItem.RefreshData(fromSlotId);
        }
        page.CurrentSlotAllies[PointId] = ally;
        page.CurrentJidiMapItem.RefreshData(PointId);
    }
}
