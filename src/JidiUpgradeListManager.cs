using UnityEngine;

/// <summary>
/// The figures of the shown base at its crystal speed level (GDE "JidiLevelInfo"): crystals per
/// hour and the crystal slot limit.
/// </summary>
public class JidiUpgradeListManager : MonoBehaviour
{
    public UILabel CrystalSpeedLabel;
    public UILabel CrystalSlotLabel;

    public void SetValue(JidiServerData jidiData)
    {
        var model = jidiData.model;
        var info = ItemsDataBase.Instance.AllJidiLevelInfo.Find(d => d.JidiId == model.jidiTempId && d.JidiLevel == model.crystalSpeedLevelId);
        CrystalSpeedLabel.text = info.CrystalSpeed.ToString();
        CrystalSlotLabel.text = info.CrystalSlotLimit.ToString();
    }
}
