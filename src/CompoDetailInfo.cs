/*
 * Fills a set of optional UI labels, a sprite and star icons with an item's level, value, upgrade
 * gain and price. It also toggles a reddot marker and replays an effect object. Each label is
 * written only if it is assigned, so one prefab can leave out any of them. SetDetail formats
 * numbers itself, while SetSpecialDetail takes strings that are already formatted.
 */
using UnityEngine;

public class CompoDetailInfo : MonoBehaviour
{
    public UILabel LevelLbl;
    public UILabel ValueLbl;
    public UILabel UpgradeValueLbl;
    public UILabel UpgradePriceLbl;
    public UILabel DescriptionLbl;

    public UISprite UpgradeBtn;
    public UISprite Sprite;
    public GameObject Effect;

    public GameObject Reddot;
    public UILabel ReddotLabel;

    public UISprite[] AdvancedStars;

    private void Awake()
    {
        if (Effect)
        {
            Effect.SetActive(false);
        }
    }

    /// <summary>
    /// Both branches write the same "!" text, so only the marker's visibility depends on the
    /// argument.
    /// </summary>
    public void SetReddot(bool show)
    {
        if (show)
        {
            Reddot.SetActive(true);
            ReddotLabel.text = "!";
        }
        else
        {
            Reddot.SetActive(false);
            ReddotLabel.text = "!";
        }
    }

    /// <summary>
    /// Pairs a numeric format string with a localization key for the unit; the defaults give "N"
    /// formatting and an empty unit key.
    /// </summary>
    public class Format
    {
        public string format = "N";
        public string unit = string.Empty;
        public Format() { }
        public Format(string format, string unit = "")
        {
            this.format = format; this.unit = unit;
        }
    }
    public void SetDetail(int level, int upgradePrice, float value, float upgradeValue,  Format format, string desc="")
    {
        if (LevelLbl != null)
        {
            LevelLbl.text = "LV: " + level;
        }
        if (UpgradePriceLbl != null)
        {
            // "N0" gives grouped digits with no decimals, such as 12,500 in an English culture.
            UpgradePriceLbl.text = upgradePrice.ToString("N0");
        }
        if (ValueLbl != null)
        {
            ValueLbl.text = value.ToString(format.format)+Localization.Get(format.unit);
        }
        if (UpgradeValueLbl != null)
        {
            // A zero or positive gain gets a leading "+": with format "N", 2.5 becomes "+2.50" and
            // -1 becomes "-1.00", each followed by the localized unit.
            UpgradeValueLbl.text = string.Format("{0}{1}",upgradeValue >= 0? "+" : string.Empty,(upgradeValue).ToString(format.format)+Localization.Get(format.unit));
        }
        // An empty desc leaves whatever text the label already had.
        if (DescriptionLbl != null && !string.IsNullOrEmpty(desc))
        {
            DescriptionLbl.text = desc;
        }
    }

    public void SetSpecialDetail(string level, string value, string upgradeValue, string upgradePrice, string spriteName, int starNum, string desc)
    {
        if (LevelLbl != null)
        {
            LevelLbl.text ="LV:"+ level;
        }
        if (ValueLbl != null)
        {
            ValueLbl.text = value;
        }
        if (UpgradeValueLbl != null)
        {
            // upgradeValue must parse as a float or this throws; only the sign decides whether "+"
            // is prepended.
            if (float.Parse(upgradeValue) < 0f)
            {
                UpgradeValueLbl.text = upgradeValue;
            }
            else
            {
                UpgradeValueLbl.text = "+" + upgradeValue;
            }
        }
        if (UpgradePriceLbl != null)
        {
            UpgradePriceLbl.text = upgradePrice;
        }
        if (DescriptionLbl != null && !string.IsNullOrEmpty(desc))
        {
            DescriptionLbl.text = desc;
        }
        if (Sprite != null && !string.IsNullOrEmpty(spriteName))
        {
            Sprite.spriteName = spriteName;
        }
        if (AdvancedStars != null)
        {
            for (int i = 0; i < AdvancedStars.Length; i++)
            {
                // Stars at index below starNum are fully opaque and the rest transparent, so
                // starNum 2 with five stars shows two; zero or a negative value hides all of them.
                AdvancedStars[i].alpha = i < starNum ? 1 : 0;
            }
        }
    }

    public void ShowEffect()
    {
        if (Effect)
        {
            // Deactivating first makes reactivation start the effect again even if it was already
            // showing.
            Effect.SetActive(false);
            Effect.SetActive(true);
        }
    }
};
