/*
 * Shows the weapon trial challenge: the offered trial weapon, its stats at a fixed trial level, a
 * randomly picked trial stage with its three missions and rewards, and the tries left. Start
 * gathers every map level of the trial type and registers a mission list for each under a
 * "chapter-number-type" key. OnShow picks the weapon, fills the labels from those lists and places
 * a 3D gun model, which OnHide destroys. The start button hands the chosen stage to the loader
 * only while fewer than two tries have been used.
 */
using System;
using System.Collections.Generic;
using System.Text;

using GameDataEditor;

using UnityEngine;

using belranex.Actions;
using belranex.GamePlay;
using belranex.UI;

public class ChallengeViewPage : BasePrimaryViewPage
{
    /// <summary>
    /// Stats and the level label are always computed at this fixed level.
    /// </summary>
    private const int WeaponTrialLevel = 10;

    /// <summary>
    /// Tries allowed; OnStartBtnClick refuses beyond it, and the rest label clamps against it.
    /// </summary>
    private const int TopTrialTimes = 2;

    public UILabel WeaponName;

    public UILabel WeaponLevel;

    public List<GameObject> WeaponStars;

    public ModelController Model;

    public UILabel Power;

    public UILabel Critical;

    public UILabel Precision;

    public UILabel Reload;

    public UILabel Ammo;

    public List<Transform> MissionStar;

    public List<UILabel> MissionText;

    public UILabel Coin;

    public UILabel Diamond;

    public UISprite Fragment;

    public UILabel RestTimes;

    private int _currentWeaponIndex;

    private readonly List<GDEMapLevelData> _trialLevels = new List<GDEMapLevelData>();

    /// <summary>
    /// Only map levels with this Type are kept as trial stages; it is also the last part of every
    /// stage key.
    /// </summary>
    private int _levelType = 4;

    private GunModel _currentWeapon;

    private Transform _currentModel;

    private int _currentTrialTimes;

    private string _levelId;

    void Start()
    {
        // Reused for every level's key and cleared before each build, so keys never run together.
        var key1 = new StringBuilder(5, 7);

        List<string> keys;
        GDEDataManager.GetAllDataKeysBySchema("MapLevel", out keys);
        keys.ForEach(key =>
        {
            GDEMapLevelData levelData;
            GDEDataManager.DataDictionary.TryGetCustom(key, out levelData);
            if (levelData.Type != _levelType)
                return;

            _trialLevels.Add(levelData);

            key1.Remove(0, key1.Length);
            key1.Append(levelData.Chapter);
            key1.Append('-');
            key1.Append(levelData.Number);
            key1.Append('-');
            key1.Append(levelData.Type);

            // Each level holds exactly three missions; InitViewPage reads their first rewards by
            // index 0, 1 and 2.
            var missions = new List<Mission>
                {
                    GetMissionsForLevel(levelData.Mission1Name, levelData.Mission1Param.Split(','),
                                        levelData.Mission1Reward.Split(';')),
                    GetMissionsForLevel(levelData.Mission2Name, levelData.Mission2Param.Split(','),
                                        levelData.Mission2Reward.Split(';')),
                    GetMissionsForLevel(levelData.Mission3Name, levelData.Mission3Param.Split(','),
                                        levelData.Mission3Reward.Split(';'))
                };

            // Removing an earlier entry first keeps Add from throwing on a key that is already
            // registered.
            if (MissionManager.Instance.AllLevelMissions.ContainsKey(key1.ToString()))
            {
                MissionManager.Instance.AllLevelMissions.Remove(key1.ToString());
            }

            MissionManager.Instance.AllLevelMissions.Add(key1.ToString(), missions);
        });
    }

    public override void OnShow()
    {
        // The query result is 1-based, so one is subtracted to index TrialWeapons.
        _currentWeaponIndex = MissionController.Instance.QueryChallengeWeapon() - 1;
        _currentWeapon = ItemsDataBase.Instance.GetGunByPName(GameManager.TrialWeapons[_currentWeaponIndex]);
        _currentTrialTimes = MissionController.Instance.QueryChallengeInfo(MissionController.MissionName.PlayChallengeGame);

        ItemsDataBase.Instance.TrialWeapon = _currentWeapon;

        base.OnShow();
        InitViewPage();

        var model = Resources.Load<GameObject>(_currentWeapon.Setting.PrefabPath);
        _currentModel = model ? GameObjectUtils.Instantiate(model).transform : null;
        if (_currentModel != null)
        {
            var modelTransform = _currentModel.transform;
            modelTransform.SetParent(Model.transform);
            modelTransform.localScale = Vector3.one * _currentWeapon.Scale;
            modelTransform.localPosition = Vector3.zero;
            // The model is centred under Model and lowered 30 units; its first child is reset and
            // turned -90 degrees about Y.
            modelTransform.localPosition += new Vector3(0, -30, 0);

            var subModelTransfrom = modelTransform.GetChild(0);
            subModelTransfrom.localPosition = Vector3.zero;
            subModelTransfrom.localRotation = Quaternion.Euler(Vector3.down * 90);

            Layer.Set(_currentModel.gameObject, UIMapState.UIModelLayer, true);
            Model.Delay = 1.5f;
            Model.DrawModel = _currentModel;
            Model.ShowSpecified();
        }

        GameManager.TrialWeaponIndex = _currentWeaponIndex;
    }

    public override void OnHide()
    {
        base.OnHide();
        // Each OnShow instantiates a new model, so the old one is destroyed on every hide.
        if (_currentModel != null)
            DestroyObject(_currentModel.gameObject);
    }

    public void OnPurchaseBtnClick()
    {
        // FromIndex is set before TranslatePage so it is already in place when the switch starts.
        UIManager.Instance.WarehouseViewPage.FromIndex = 2;
        UIManager.Instance.TranslatePage(this, UIManager.Instance.WarehouseViewPage);

        GameManager.SetSpecialGun(_currentWeapon);
        UIManager.Instance.WarehouseViewPage.SetToggle(_currentWeapon.Type);
    }

    public void OnStartBtnClick()
    {
        if(GlobalSettingManager.Instance == null) return;

        var fakeLevel = "ZLevel.";

        GameManager.IsGameOver = false;

        // For example, _levelId "205-2-4" gives the scene name "ZLevel.205.2.4".
        GlobalSettingManager.Instance.storeLoadSceneName = fakeLevel + _levelId.Replace("-", ".");

        // With one try used, 1 < 2 and the game loads; with two used, the not-enough message shows
        // instead.
        if (_currentTrialTimes < TopTrialTimes)
        {
            // The loader waits until the scene is loaded, its animation has started and the
            // weapons are ready.
            GlobalSettingManager.Instance.additional = () => LevelManager.IsSceneDoneLoaded
                && LevelManager.Instance.IsSceneAnimationStart
                && PlayerController.WeaponsCtrl.IsReady;

            LoadManager.loadGame();
        }
        else
        {
            UIPopup.ShowMessage("challenge-msg-NotEnough", null, null);
        }
    }

    /// <summary>
    /// Show activates the object before its delay, which runs this. Clearing every label here keeps
    /// last visit's values hidden until InitViewPage refills them.
    /// </summary>
    void OnEnable()
    {
        WeaponName.text = string.Empty;
        WeaponLevel.text = string.Empty;
        Power.text = string.Empty;
        Critical.text = string.Empty;
        Precision.text = string.Empty;
        Reload.text = string.Empty;
        Ammo.text = string.Empty;
        int i = MissionText.Count;
        while (i-- > 0)
        {
            MissionText[i].text = string.Empty;
        }
        Coin.text = string.Empty;
        Diamond.text = string.Empty;
        Fragment.spriteName = string.Empty;
        RestTimes.text = string.Empty;
    }

    /// <summary>
    /// Reward text holds entries split by ';', and each entry splits by ',' with the type name
    /// first; empty entries are skipped. Coin and diamond amounts come from the player level, not
    /// the data. A fragment takes its id and count from the second and third fields.
    /// </summary>
    private Mission GetMissionsForLevel(string missionName, IList<string> param, IList<string> reward)
    {
        var levelMissionRewards = new List<MissionReward>();
        for (var i = 0; i < reward.Count; i++)
        {
            if (!string.IsNullOrEmpty(reward[i]))
            {
                var rewardSplit = reward[i].Split(',');
                var type = (MissionReward.Type) Enum.Parse(typeof(MissionReward.Type), rewardSplit[0]);
                switch (type)
                {
                    case MissionReward.Type.Coin:
                        // For example, player level 5 gives (5 - 1) * 30 + 500 = 620 coins.
                        levelMissionRewards.Add(new MissionReward(type, string.Empty, ((int)GameManager.PlayerLevel - 1) * 30 + 500));
                        break;
                    case MissionReward.Type.Diamond:
                        levelMissionRewards.Add(new MissionReward(type, string.Empty, (int)GameManager.PlayerLevel));
                        break;
                    case MissionReward.Type.Fragment:
                        levelMissionRewards.Add(new MissionReward(type, rewardSplit[1], int.Parse(rewardSplit[2])));
                        break;
                }
            }
        }
        // The first param is the mission id, with "All" becoming empty; the second is parsed as
        // the mission's target value.
        return new Mission(MissionCategory.OneGame, float.Parse(param[1]), levelMissionRewards) 
        { 
            Type = (MissionType)Enum.Parse(typeof(MissionType), missionName), 
            ID = param[0] != "All" ? param[0] : string.Empty 
        };
    }

    private void InitViewPage()
    {
        WeaponName.text = Localization.Get(_currentWeapon.PName);
        WeaponLevel.text = Localization.Get("challenge-lbl-Level") + WeaponTrialLevel;

        for (var i = 0; i < WeaponStars.Count; i++)
        {
            WeaponStars[i].SetActive(i < _currentWeapon.CurrentAdvancedLevel);
        }

        Power.text = _currentWeapon.LevelDamage(WeaponTrialLevel).ToString("N2");
        Critical.text = _currentWeapon.LevelCriticalRating(WeaponTrialLevel).ToString("N2");
        // Precision is 100 divided by spread, so a spread of 4 shows "25.00"; N2 gives two
        // decimals.
        Precision.text = (100.0f / _currentWeapon.LevelSpread(WeaponTrialLevel)).ToString("N2");
        Reload.text = _currentWeapon.LevelReloadDuration(WeaponTrialLevel).ToString("N2");
        Ammo.text = _currentWeapon.Ammo.ToString("N0");

        var chapter = int.Parse(GetLevelType());
        // Unity's integer Random.Range excludes the maximum, so number is 1 or 2.
        var number = UnityEngine.Random.Range(1, 3);
        _levelId = chapter + "-" + number + "-" + _levelType;

        // If no trial level matches, CurrentPlayingLevel keeps its earlier value.
        _trialLevels.ForEach(item =>
        {
            if (chapter == item.Chapter && number == item.Number
                && _levelType == item.Type)
            {
                GameManager.CurrentPlayingLevel = item;
            }
        });

        var key = _levelId.Replace("-", "_");
        // Relies on the entry Start registered under this id; the saved mission state uses the
        // same id with underscores.
        var missions = MissionManager.Instance.AllLevelMissions[_levelId];
        var missionState = MissionManager.Instance.GetMissionState(key, _levelId);

        // All stars are hidden first, then lit only where the saved state is above zero.
        for (var i = 0; i < missions.Count; i++)
        {
            MissionStar[i].gameObject.SetActive(false);
            MissionText[i].text = missions[i].Description;
        }

        if (missionState != null)
        {
            for (var i = 0; i < missionState.Length; i++)
            {
                MissionStar[i].gameObject.SetActive(missionState[i] > 0);
            }
        }

        // Coin, diamond and fragment each show the first reward of missions one, two and three
        // respectively.
        Coin.text = "x" + missions[0].Rewards[0].value.ToString("N0");
        Diamond.text = "x" + missions[1].Rewards[0].value.ToString("N0");
        Fragment.spriteName = missions[2].Rewards[0].id;
        // One try used shows 1 left; more than two used still shows 0 because of the clamp.
        RestTimes.text = Localization.Format("challenge-lbl-Rest", Mathf.Clamp(TopTrialTimes - _currentTrialTimes, 0, TopTrialTimes));
    }

    /// <summary>
    /// Gives "1" for names with the prefix, otherwise "2", followed by the name's last two
    /// characters. For example, a name without the prefix ending in "07" gives "207", which OnShow
    /// parses as chapter 207.
    /// </summary>
    private string GetLevelType()
    {
        var weaponType = _currentWeapon.PName;
        if (weaponType.StartsWith("zhuqiang"))
            return "1" + weaponType.Substring(weaponType.Length - 2);

        return "2" + weaponType.Substring(weaponType.Length - 2);
    }
}
