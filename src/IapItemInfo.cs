/*
 * Holds the UI references for one in-app purchase entry: the sale badge and its label, the item
 * sprite, the description and the price.
 */
using UnityEngine;

public class IapItemInfo : MonoBehaviour
{

    public GameObject saleObj;
    public UILabel sale;

    public UISprite itemSprite;
    public UILabel itemDesc;
    public UILabel itemPrice;

    public void onItemClick()
    {

    }
}
