using UnityEngine;

/// <summary>
/// The actions of the shown base: a base not bought offers Buy at its price; a bought base that is
/// not the active one offers to become it.
/// </summary>
public class JidiUpgradeButtons : MonoBehaviour
{
    public GameObject BuyButton;
    public UILabel PriceLabel;
    public GameObject ChangeToCurrentButton;

    public void SetValue(JidiServerData jidiData, int price)
    {
        BuyButton.SetActive(!jidiData.model.purchased);
        PriceLabel.text = price.ToString();
        ChangeToCurrentButton.SetActive(jidiData.model.purchased && !jidiData.model.enabled);
    }
}
