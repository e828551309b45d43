using UnityEngine;

/// <summary>
/// The tutorial's speech bubble: shows the step's tip text, and hides when a step has none.
/// </summary>
public class GuideTip : MonoBehaviour
{
    public UILabel TipLabel;

    public void SetValue(string tip)
    {
        gameObject.SetActive(!string.IsNullOrEmpty(tip));
        TipLabel.text = tip;
    }
}
