/*
 * Fills one redeem row with an item's name, sprite and formatted price, colouring the price by
 * whether PVPRedeemPopPage.PVP_COIN covers it.
 */
using UnityEngine;

public class RedeemRowController : MonoBehaviour {

    public UILabel Name;
    public UISprite Sprite;
    public UILabel Price;
    private float coefficient = (float)1 / 255;
    
    public void SetRowValue(PVPRedeemItem item)
    {
        Name.text = item.ItemName;
        Sprite.spriteName = item.SpriteName;
        Price.text = item.Price.ToString("N0");
        Price.applyGradient = true;
        // A price at or below PVP_COIN gets a gradient from white to (255, 211, 36). A higher
        // price makes both ends red.
        Price.gradientTop = item.Price <= PVPRedeemPopPage.PVP_COIN ? Color.white : Color.red;
        Price.gradientBottom = item.Price <= PVPRedeemPopPage.PVP_COIN ? new Color(1, coefficient*211, coefficient*36) : Color.red;
    }

    public void OnClick()
    {
        DEBUG.LogError("Purchase Item");
    }
}
