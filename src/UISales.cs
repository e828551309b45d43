/*
 * Sale popup panels built on a shared base Draw. Draw looks up a gun by name, shows its localized
 * name, and places an instance of its prefab under goModel on the UI model layer. Each subclass
 * then calls the base and fills its own titles and details once it returns true. Purge is the only
 * place the spawned instance is destroyed, and it clears gun. UISalePackage fills package contents
 * from SaleManager, UISaleItems reuses that without a gun, and UISpecialSale sets stat sliders
 * against ranges for the weapon type.
 */
using belranex.UI;
using UnityEngine;


public abstract class AbstractUISale : MonoBehaviour
{
    public GameObject goModel;
    public UILabel lbGunName;
    public UISprite spTitle;
    public UISprite SaleTitle;
    /// <summary>
    /// Set by Draw and read by subclasses after base.Draw succeeds.
    /// </summary>
    protected GunModel gun;
    private GameObject goGun;

    public virtual bool Draw(string gunPName)
    {
        // An empty name fails at once, and every subclass that checks the result then skips its
        // own filling.
        if (string.IsNullOrEmpty(gunPName))
        {
            DEBUG.LogError("gunID ERROR!");
            return false;
        }

        gun = ItemsDataBase.Instance.GetGunByPName(gunPName);
        lbGunName.text = gun.LocalizedName;

        var prefab = Resources.Load<GameObject>(gun.Setting.PrefabPath);
        // A missing prefab leaves goGun null while Draw still returns true, so only the labels are
        // shown.
        goGun = !prefab ? null : GameObjectUtils.Instantiate(prefab);
        if (goGun)
        {
            var t = goGun.transform;
            t.SetParent(goModel.transform);
            // Uniform scale by gun.Scale, e.g. 1.5 gives (1.5, 1.5, 1.5).
            t.localScale = Vector3.one * gun.Scale;
            t.localPosition = Vector3.zero;
            // Relies on the prefab having at least one child. That child is recentred and turned
            // to Euler (0, -90, 0), since Vector3.down * 90 is (0, -90, 0).
            var c = t.GetChild(0);
            c.localPosition = Vector3.zero;
            c.localRotation = Quaternion.Euler(Vector3.down * 90);
            goGun.Set(UIMapState.UIModelLayer, true);
        }

        return true;
    }

    public void Purge()
    {
        gun = null;
        Destroy(goGun);
    }
}

public class UINormalSale : AbstractUISale
{
    public UISprite spPrice;
    public UILabel lbGunPrice;

    public override bool Draw(string gunPName)
    {
        if (base.Draw(gunPName))
        {
            spTitle.spriteName = " ";
            SaleTitle.spriteName = " ";
            lbGunPrice.text = gun.DiscountDiamondPrice.ToString();
            spPrice.enabled = true;
            return true;
        }
        return false;
    }
}

public class UISalePackage : AbstractUISale
{
    public UISprite spDiscount;
    public UILabel lbDiamond;
    public UILabel lbCoin;
    public UILabel lbRevive;
    public UILabel lbVariable;
    public UILabel lbDecelerate;
    public UILocalize lcVariable;
    public UISprite spVariable;
    public UISalePackage() { }
    public override bool Draw(string gunPName)
    {
        if (base.Draw(gunPName))
        {
            spTitle.spriteName = " ";
            refreshDetails();
            return true;
        }
        return false;
    }

    protected void refreshDetails()
    {
        SaleManager.SPInfo sp = SaleManager.GetInfo();
        SaleTitle.spriteName = Localization.Get(sp.Title); SaleTitle.MakePixelPerfect();
        // Builds keys such as "discount30" from sp.Discount and uses the localized value as the
        // sprite name.
        spDiscount.spriteName = Localization.Get(string.Format("discount{0}", sp.Discount)); spDiscount.MakePixelPerfect();
        lbDiamond.text = sp.Diamond.ToString("N0");
        lbCoin.text = sp.Coin.ToString("N0");
        lbRevive.text = sp.Revive.ToString("N0");
        lbVariable.text = sp.Variable.ToString("N0");
        lbDecelerate.text = sp.Decelerate.ToString("N0");
        // Gives the localize component a new key from "lb-" plus GameManager.Variable, then sends
        // OnLocalize so it refreshes now. DontRequireReceiver means nothing is raised if no
        // component handles the message.
        lcVariable.key = Localization.Get(string.Format("lb-{0}", GameManager.Variable));
        lcVariable.SendMessage("OnLocalize", UnityEngine.SendMessageOptions.DontRequireReceiver);
        // Lower-cases the variable name for the sprite, e.g. "Abc" gives "sp_abc".
        spVariable.spriteName = string.Format("sp_{0}", GameManager.Variable.ToLower());
        spVariable.MakePixelPerfect();
    }
}

public class UISaleItems : UISalePackage
{
    public UISaleItems() { }
    /// <summary>
    /// Ignores gunID and never calls base.Draw, so no gun model is spawned and gun is not set. It
    /// always returns true.
    /// </summary>
    public override bool Draw(string gunID)
    {
        spTitle.spriteName = " ";
        refreshDetails();
        return true;
    }
}

public class UISpecialSale : AbstractUISale
{
    public FPSGunSlider gunDPS;
    public FPSGunSlider gunMaxAmmo;
    public FPSGunSlider gunReloadDuration;
    public FPSGunSlider gunRange;
    public UISpecialSale() { }
    public override bool Draw(string gunPName)
    {
        if (base.Draw(gunPName))
        {
            spTitle.spriteName = Localization.Get(string.Format("title-SpecialSale-{0}", gun.CName)); spTitle.MakePixelPerfect();
            SaleTitle.spriteName = Localization.Get("title-SpecialSale"); SaleTitle.MakePixelPerfect();
            refreshWeaponDetails();
            return true;
        }
        return false;
    }

    void refreshWeaponDetails()
    {
        // Zero-initialised because they are passed by ref for MaxMinValueOfWeapon to fill.
        float gunMinimumDPS = 0, gunMaximumDPS = 0;
        float gunMinimumMagazine = 0, gunMaximumMagazine = 0;
        float gunMinimumRange = 0, gunMaximumRange = 0;
        float minimumReloadDuration = 0, maximumReloadDuration = 0;
        // The reload pair is passed maximum first, then minimum, unlike the other three pairs.
        GameManager.MaxMinValueOfWeapon(gun.Type, ref gunMinimumDPS, ref gunMaximumDPS, ref gunMinimumMagazine, ref gunMaximumMagazine, ref gunMinimumRange, ref gunMaximumRange, ref maximumReloadDuration, ref minimumReloadDuration);

        GameManager.SetLengthChangeSliderValues(gunDPS, gun.DPS, gun.NextLevelDPS, gun.MaxLevelDPS, gunMinimumDPS, gunMaximumDPS);
        // Ammo and range pass the same value as current, next-level and max-level, so those bars
        // show no change between levels.
        GameManager.SetLengthChangeSliderValues(gunMaxAmmo, gun.Ammo, gun.Ammo, gun.Ammo, gunMinimumMagazine, gunMaximumMagazine);
        GameManager.SetLengthChangeSliderValues(gunRange, gun.Range, gun.Range, gun.Range, gunMinimumRange, gunMaximumRange);

        // The reload range's upper bound gets 10% headroom, e.g. 2.0 becomes 2.2, and an extra
        // trailing argument of 1 is passed.
        GameManager.SetLengthChangeSliderValues(gunReloadDuration, gun.CurrentReloadDuration, gun.NextLevelReloadDuration, gun.MaxLevelReloadDuration, minimumReloadDuration, maximumReloadDuration * 1.1f, 1);
    }
}
