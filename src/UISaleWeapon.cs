/*
 * Builds a sale panel for one gun looked up by name. It instantiates the gun's prefab under
 * goModel, resets its transform and moves it to the UI model layer. It then shows either a store
 * price from IAP or a discounted diamond price. Purge destroys the spawned instance.
 */
using System;
using UnityEngine;


public class UISaleWeapon : MonoBehaviour {
    public GameObject goModel;
    public UILabel lbGunName;
    public UILabel lbGunPrice;
    public UISprite sprite;
    private GameObject goGun;

    public void Draw(string gunID, bool useIAP = false) {
        if (string.IsNullOrEmpty(gunID)) {
            return;
        }
        var gun = ItemsDataBase.Instance.GetGunByPName(gunID);
        lbGunName.text = gun.LocalizedName;
        var gunModel = Resources.Load<GameObject>(gun.Setting.PrefabPath);
        goGun = gunModel ? GameObjectUtils.Instantiate(gunModel) : null;
        if (goGun) {
            var t = goGun.transform;
            t.SetParent(goModel.transform);
            t.localScale = Vector3.one * gun.Scale;
            t.localPosition = Vector3.zero;
            // The prefab must have at least one child, and that child is turned -90 degrees around
            // the vertical axis.
            var t1 = t.GetChild(0);
            t1.localPosition = Vector3.zero;
            t1.localRotation = Quaternion.Euler(Vector3.down * 90);
            Layer.Set(goGun, UIMapState.UIModelLayer, true);
        }
        if (useIAP) {
            var namestr = gun.CName;
            // The gun's CName must match an IAPSKU member name exactly; otherwise the price label
            // keeps its previous text.
            if (Enum.IsDefined(typeof(IAPSKU), namestr)) {
                lbGunPrice.text = IAP.IAPInitialize.GetIAPInfo((IAPSKU)Enum.Parse(typeof(IAPSKU), namestr)).Details.Price;
            } else {
                DEBUG.LogError(string.Format("Undefine IAPSKU:{0}", namestr));
            }
        } else {
            lbGunPrice.text = gun.DiscountDiamondPrice.ToString();
        }
        // The sprite is shown only for diamond prices.
        sprite.enabled = !useIAP;
    }

    public void Purge() {
        Destroy(goGun);
    }
}
