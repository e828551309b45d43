using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map of one base template (prefab "JidiMapItem&lt;template id&gt;"): one JidiMapSlotItem per
/// defence point, each showing the ally placed on it.
/// </summary>
public class JidiMapItem : MonoBehaviour
{
    private Dictionary<int, AllyModel> _slotAllies;

    /// <summary>
    /// Keeps the page's point id -> ally map (the same dictionary, so later edits are seen) and
    /// shows every slot from it.
    /// </summary>
    public void SetValue(Dictionary<int, AllyModel> slotAllies)
    {
        _slotAllies = slotAllies;
        foreach (var slot in GetComponentsInChildren<JidiMapSlotItem>(true))
        {
            RefreshSlot(slot);
        }
    }

    /// <summary>
    /// Shows again the slot of this point id, after its ally changed.
    /// </summary>
    public void RefreshData(int pointId)
    {
        foreach (var slot in GetComponentsInChildren<JidiMapSlotItem>(true))
        {
            if (slot.PointId == pointId)
            {
                RefreshSlot(slot);
            }
        }
    }

    private void RefreshSlot(JidiMapSlotItem slot)
    {
        AllyModel ally;
        _slotAllies.TryGetValue(slot.PointId, out ally);
        slot.SetValue(ally);
    }
}
