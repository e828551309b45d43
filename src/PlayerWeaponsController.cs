/*
 * Builds and drives the player's firearms: on start it creates one PlayerWeaponFirearm child per
 * equipped gun plus two fixed extra slots, Gatling and RPG, at the end of the array. A coroutine
 * waits until every weapon reports ready, then selects slot 0 and raises ChangePlayerWeapon. Each
 * frame Update reads the reload and change buttons, and during a change it polls the animator's
 * change-progress value: above 0.9 it commits the new index, and once the value falls back below
 * 0.1 it broadcasts OnChangeWeapon true. Starting a change disarms the current weapon and
 * broadcasts OnChangeWeapon false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityStandardAssets.CrossPlatformInput;

//  这是用来管理枪械的脚本, 注意游戏枪械(WeaponController)很多 所以这个脚本不能控制所有的枪械的子弹创建发射方式, 只管玩家的
public class PlayerWeaponsController : WeaponController {

    public static event Action<GunModel> ChangePlayerWeapon;

    private bool _changingWeaponWhole;
    private int _changeWeaponIndex = -1; // 如果是双枪 玩家要自己决定要哪一只枪
    public bool IsWeaponChanged { get; private set; }
    public bool ActiveSniper {
        get {
            // Counts as a sniper when the active gun is a secondary weapon that fires a single
            // projectile per shot.
            GunModel gun = this.ActiveWeapon.FirearmSetting;
            if (gun.Type == ItemTypes.SecondaryWeapon && gun.ProjectileBulletCount == 1)
            {
                return true;
            } else {
                return false;
            }
        }
    }

    // variables for tween the weapon
    public Transform ResultWeaponTransform;

	protected override void Start() 
    {
        base.Start();

        // The starting spawn point is saved here before it is replaced by the gun manager's
        // object, if one exists.
        ResultWeaponTransform = WeaponSpawnTransform;
        if (PlayerGunManager.Instance != null) {
            WeaponSpawnTransform = PlayerGunManager.Instance.GunObject;
        }

        IsWeaponChanged = false;

        // equipped guns
        List<GunModel> playerActiveWeapons = new List<GunModel>();
        playerActiveWeapons.AddRange(ItemsDataBase.Instance.GetEquipedGuns());

		if (playerActiveWeapons.Count > 0) {
            // Prepare weapon ids
            if (GameManager.LevelMode == GameManager.GameMode.Challenge) {
                // Challenge mode puts the trial weapon in the slot given by its item type, e.g. a
                // trial gun whose type casts to 1 replaces the second equipped gun.
                playerActiveWeapons[(int)ItemsDataBase.Instance.TrialWeapon.Type] = ItemsDataBase.Instance.TrialWeapon;
            }

            WeaponID = new List<string>();
            foreach (var weapon in playerActiveWeapons) {
                WeaponID.Add(weapon.ID);
            }
        }

        // With two equipped guns this makes four slots: 0 and 1 for the equipped guns, 2 for
        // Gatling and 3 for RPG.
        int weaponLength = WeaponID.Count + 2; // 2 for extra weapon: 1 = gatling, 2 = rpg

        Weapons = new CommonWeapon[weaponLength];
        for( int i = 0; i < weaponLength; i++)
        {
            GameObject weaponGO;
            GunModel tempGun = null;

            if (i == (weaponLength - 2)) {
                weaponGO = new GameObject("Gatling");
                tempGun = ItemsDataBase.Instance.GetGunByCName("Gatling");
            } else if (i == (weaponLength - 1)) {
                weaponGO = new GameObject("RPG");
                tempGun = ItemsDataBase.Instance.GetGunByCName("RPG");
            } else {
                // Regular slots are named after the ItemTypes value of their index.
                weaponGO = new GameObject(((ItemTypes)i).ToString());
                tempGun = playerActiveWeapons[i];
            }

            Weapons[i] = weaponGO.AddComponent<PlayerWeaponFirearm>();
            Weapons[i].Transform.SetParent(Transform);
            Weapons[i].Init(WeaponSpawnTransform, tempGun, animator);
        }

        StartCoroutine(StartEnumerator());
	}

    IEnumerator StartEnumerator() {
        yield return new WaitForEndOfFrame();
        while (!Array.TrueForAll(Weapons, weapon => weapon.Weapon.IsReady)) yield return new WaitForEndOfFrame();
        CurrentWeaponIndex = 0;
        if (ChangePlayerWeapon != null) ChangePlayerWeapon(ActiveWeapon.FirearmSetting);
    }

    void Update()
    {
        if (ChangingWeapon)
        {
            float progress = animator.GetFloat(GlobalKeys.ANIMATOR_HASH_CHANGE_WEAPON_PROGRESS);
            // The change is committed near the end of the animation; _changingWeaponWhole then
            // waits for the value to drop again before announcing completion.
            if (progress > 0.9f)
            {
                DoEndChangeWeapon();
                _changingWeaponWhole = true;
            }
         }
        else if(CurrentWeaponIndex >= 0)
        {
            if (CrossPlatformInputManager.GetButtonUp("Reload")) {
                ActiveWeapon.Reloading = true;
            }

            // A button switch needs the active weapon not to be firing and the level to allow
            // exactly two portable arms.
            if(CrossPlatformInputManager.GetButtonUp("ChangeWeapon") && !ActiveWeapon.Firing && GameManager.CurrentPlayingLevel.PortableArms == 2)
            {
                IsWeaponChanged = true;
                ChangeWeapon();
            }
        }

        if(_changingWeaponWhole)
        {
            // Check animator progress and broadcast the end of the weapon change
            float progress = animator.GetFloat(GlobalKeys.ANIMATOR_HASH_CHANGE_WEAPON_PROGRESS);
            if (progress < 0.1f)
            {
                _changingWeaponWhole = false;
                Messenger.Broadcast<bool>("OnChangeWeapon", true);
            }
        }
    }

    private bool DoChangeWeapon()
    {
        // Re-entry guard: while a change is already running, both ChangeWeapon overloads do
        // nothing.
        if (ChangingWeapon) {
            return false;
        }

        ChangingWeapon = true;

        animator.SetTrigger(GlobalKeys.ANIMATOR_HASH_CHANGE_WEAPON);
        PlayerGunManager.Instance.ChangeWeapon();

        Weapons[CurrentWeaponIndex].Armed = false;

        Messenger.Broadcast<bool>("OnChangeWeapon", false);

        return true;
    }

    public override void ChangeWeapon() {
        if (DoChangeWeapon()) {
            ActiveWeapon.SendOnFireMsg(false);
        }
    }

    public override void ChangeWeapon(int index) {
        if (DoChangeWeapon()) {
            ActiveWeapon.SendOnFireMsg(true);
            _changeWeaponIndex = index;
        }
    }

    protected override void DoEndChangeWeapon()
    {    
        ChangingWeapon = false;

        // An index stored by ChangeWeapon(int) wins if it is in range; otherwise the index
        // toggles, so 0 becomes 1 and any other index, such as 3 for RPG, becomes 0.
        if (_changeWeaponIndex > -1 && _changeWeaponIndex < Weapons.Length)
        {
            CurrentWeaponIndex = _changeWeaponIndex;
            _changeWeaponIndex = -1;
        }
        else
        {
            CurrentWeaponIndex = CurrentWeaponIndex == 0 ? 1 : 0;
        }
     }

    protected override void RefreshWeaponIconUI() 
    {
        UIMsgCtrl<int>.Broadcast(UIMsg.GamingCurrentWeaponIndex, CurrentWeaponIndex);
    }

    public float GetRange() {
        // Range reads as 0 until the controller reports ready.
        if (IsReady) {
            return ActiveWeapon.FirearmSetting.Range;
        } else {
            return 0;
        }
    }
}
