/*
 * Popup that shows a player's leaderboard details next to a 3D armor model. SetLocalUserInfo hides
 * the rank, wins and rate groups and fills the weapon slots from the equipped guns. SetDetailInfo
 * and SetPlayerDetailInfo fill the same labels from a PVPRank. Every fill path ends in
 * DisplayModel, which always uses the local player's equipped armor and HP, whoever's info is
 * shown. Clicking closes the popup through UIManager.
 */
using UnityEngine; 
 
 
public class LeaderboardDetailInfo : BaseViewPage
{
    public UILabel Name;
    public UILabel Level;
    public UILabel Group;
    public System.Collections.Generic.List<UISprite> Stars; 
    public UILabel Rank;
    public UILabel Wins;
    public UILabel Rate;
    public UILabel Power;
    public UILabel HP;
    public PVPModelController Model;
    public GameObject RankGroup;
    public GameObject WinsGroup;
    public GameObject RateGroup;
    /// <summary>
    /// Holds the armor model instance created by the most recent DisplayModel call.
    /// </summary>
    Transform _currentModel;
    public UISprite PrimaryWeapon;
    public UISprite SecondaryWeapon;
    public UILabel PrimaryPower;
    public UILabel SecondaryPower;

    public UILabel Pname;
    public UILabel Sname;

    // Use this for initialization
    void Start()
    {

    }

    public void OnClick()
    {
        UIManager.Instance.ClosePopPage(this);
    }

    public void SetLocalUserInfo()
    {
        RankGroup.SetActive(false);
        WinsGroup.SetActive(false);
        RateGroup.SetActive(false);

        this.Name.text = Localization.Get("lb-playerName");
        this.Level.text = Localization.Format("pvp-leaderboard-levelValue", GameManager.PlayerLevel.ToString());
        SetWeaponPower();
        DisplayModel();
    }

    public void SetDetailInfo(LeaderboardPopPage.RankGroup group, string rank, PVPRank info)
    {

        this.Name.text = info.playerName;
        this.Level.text = info.LV.ToString();
        // The group enum's member name becomes part of the localization key.
        this.Group.text = Localization.Format("pvp-group-" + group);
        this.Rank.text = rank;
        this.Wins.text = info.win.ToString();
        // F2 keeps two decimals, so 52.5 becomes "52.50%".
        this.Rate.text = info.VictoryRate.ToString("F2") + "%";
        this.Power.text = "2015";

        DisplayModel();
    }

    private void DisplayModel()
    {
        ArmorModel currentArmor = ItemsDataBase.Instance.GetEquipedArmor();

        if (currentArmor != null)
        {
            // Example: base HP 100 plus an armor CurrentPlayerHP of 40 shows "140". Without armor,
            // only the base HP is shown.
            HP.text = (GameManager.PlayerHP + currentArmor.CurrentPlayerHP).ToString();
            ArmorSetting armorSetting = ItemsDataBase.Instance.GetArmorData(currentArmor.ID) as ArmorSetting;
            GameObject go = Resources.Load<GameObject>(armorSetting.PrefabPath);
            // A missing prefab converts to false, so _currentModel is null and the model setup
            // below is skipped.
            _currentModel = go ? GameObjectUtils.Instantiate(go).transform : null;
            if (_currentModel)
            {
                _currentModel.SetParent(Model.transform);
                // The instance is scaled by 80, offset and turned 180 degrees around Y, then moved
                // to the UI model layer so it renders in this view.
                _currentModel.localScale = new Vector3(80.0f, 80.0f, 80.0f);
                _currentModel.localPosition = new Vector3(10.0f, -160.0f, 0.0f);
                _currentModel.localRotation = Quaternion.Euler(Vector3.up * 180.0f);
                _currentModel.gameObject.SetActive(true);
                Layer.Set(_currentModel.gameObject, UIMapState.UIModelLayer, true);

                Model.SetModel(_currentModel);
                Model.ShowSpecified();
            }
            go.SetActive(true);
        }
        else
        {
            HP.text = GameManager.PlayerHP.ToString();
        }
    }

    public void SetPlayerDetailInfo(LeaderboardPopPage.RankGroup group, string rank, PVPRank info)
    {

        this.Name.text = info.playerName;
        this.Level.text = info.LV.ToString();
        this.Group.text = Localization.Format("pvp-group-" + group);
        this.Rank.text = rank;
        this.Wins.text = info.win.ToString();
        this.Rate.text = info.VictoryRate.ToString("F2") + "%";
        this.Power.text = "2015";

        DisplayModel();
    }

    private void SetWeaponPower()
    {
        string DPS = "0";
        // Index 0 of the equipped guns fills the primary slot. N0 rounds to a whole number with
        // group separators, for example 1234.6 gives "1,235" in a culture that uses commas.
        if (ItemsDataBase.Instance.GetEquipedGuns().Length>0 )
        {
            GunModel primaryW = ItemsDataBase.Instance.GetEquipedGuns()[0];

            if (primaryW != null)
            {
                var primaryDPS = ItemsDataBase.Instance.GetEquipedGuns()[0].DPS;
                DPS = primaryDPS.ToString("N0");
                PrimaryWeapon.spriteName = primaryW.PName;
                PrimaryWeapon.MakePixelPerfect();
                PrimaryPower.text = Localization.Format("pvp-leaderboard-weaponPower", DPS);
                Pname.text = primaryW.LocalizedName;
            }
        }
        // Index 1 fills the secondary slot. With fewer than two guns, the secondary widgets keep
        // whatever they showed before.
        if (ItemsDataBase.Instance.GetEquipedGuns().Length >1)
        {
            GunModel secondW = ItemsDataBase.Instance.GetEquipedGuns()[1];
            if (secondW != null)
            {
                DPS = ItemsDataBase.Instance.GetEquipedGuns()[1].DPS.ToString("N0");
                SecondaryWeapon.spriteName = secondW.PName;
                SecondaryWeapon.MakePixelPerfect();
                SecondaryPower.text = Localization.Format("pvp-leaderboard-weaponPower", DPS);
                Sname.text = secondW.LocalizedName;
            }
        }
    }
}
