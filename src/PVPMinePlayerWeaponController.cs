/*
 * Drives the local player's weapons in PVP. Start builds one firearm child for each equipped gun,
 * plus a Gatling slot and an RPG slot, and a coroutine arms slot 0 once all of them are ready.
 * Update reads the Reload and ChangeWeapon buttons. While a switch plays, Update tracks the
 * animator's change-weapon progress to commit the swap and later announce that it is complete.
 * DoChangeWeapon and DoEndChangeWeapon bracket each switch through ChangingWeapon and the pending
 * changeWeaponIndex.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class PVPMinePlayerWeaponController : WeaponController
{
    public static event System.Action<GunModel> ChangePlayerWeapon;

    /// <summary>
    /// Holds the slot requested through ChangeWeapon(int). A value of -1 means no request, so the
    /// next switch toggles between slots 0 and 1.
    /// </summary>
    private int changeWeaponIndex = -1;

    /// <summary>
    /// Set when a switch is committed. It stays set until the change-weapon progress drops below
    /// 0.1, and then Update sends the closing OnChangeWeapon(true).
    /// </summary>
    private bool changingWeaponWhole;

    public bool IsWeaponChanged { get; private set; }

    protected override void Start()
    {
        base.Start();

        IsWeaponChanged = false;

        var Datas = ItemsDataBase.Instance.GetEquipedGuns();
        if (Datas.Length > 0)
        {
            WeaponID = new List<string>();
            foreach (var data in Datas)
            {
                WeaponID.Add(data.ID);
            }
        }
        // Example: three equipped guns give five slots, with indices 0 to 2 from Datas, 3 for the
        // Gatling and 4 for the RPG.
        int num = WeaponID.Count + 2;//枪械种类+火箭+机枪
        Weapons = new PlayerWeaponFirearm[num];
        int i = 0;
        for (; i < num; i++)
        {
            GameObject go = null;
            GunModel config = null;
            if (i == num - 2)
            {
                go = new GameObject("Gatling");
                config = ItemsDataBase.Instance.GetGunByCName("Gatling");
            }
            else if (i == num - 1)
            {
                go = new GameObject("RPG");
                config = ItemsDataBase.Instance.GetGunByCName("RPG");
            }
            else
            {
                go = new GameObject(((ItemTypes)i).ToString());
                config = Datas[i];
            }
            Weapons[i] = go.AddComponent<PlayerWeaponFirearm>();
            Weapons[i].Transform.SetParent(Transform);
            Weapons[i].Init(WeaponSpawnTransform, config, animator);
        }
        StartCoroutine(StartEnumerator());
    }

    IEnumerator StartEnumerator()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            // Polled at the end of each frame, so slot 0 is armed only after every weapon reports
            // ready.
            if (System.Array.TrueForAll(Weapons, weapon => weapon.Weapon.IsReady))
            {
                break;
            }
        }

        CurrentWeaponIndex = 0;
        if (ChangePlayerWeapon != null)
        {
            ChangePlayerWeapon(ActiveWeapon.FirearmSetting);
        }
    }

    private void Update()
    {
        if (ChangingWeapon)
        {
            float progress = animator.GetFloat(GlobalKeys.ANIMATOR_HASH_CHANGE_WEAPON_PROGRESS);
            // The swap is committed near the end of the animation, at 0.9 progress, rather than on
            // its last frame.
            if (progress > 0.9f)
            {
                DoEndChangeWeapon();
                changingWeaponWhole = true;
            }
        }
        else if (CurrentWeaponIndex >= 0)
        {
            if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonUp("Reload"))
            {
                ActiveWeapon.Reloading = true;
            }

            if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonUp("ChangeWeapon"))
            {
                IsWeaponChanged = true;
                ChangeWeapon();
            }
        }
        // Checked apart from the branches above so the closing broadcast can fire in a later
        // frame, after ChangingWeapon is already false.
        if (changingWeaponWhole)
        {
            var progress = animator.GetFloat(GlobalKeys.ANIMATOR_HASH_CHANGE_WEAPON_PROGRESS);
            if (progress < 0.1f)
            {
                changingWeaponWhole = false;
                Messenger.Broadcast<bool>("OnChangeWeapon", true);
            }
        }
    }

    /// <summary>
    /// Starts a switch unless one is already running. It triggers the animation, disarms the
    /// current slot and broadcasts OnChangeWeapon(false). It returns whether it started, so callers
    /// send their fire message only once.
    /// </summary>
    bool DoChangeWeapon()
    {
        if (ChangingWeapon)
        {
            return false;
        }
        ChangingWeapon = true;
        animator.SetTrigger(GlobalKeys.ANIMATOR_HASH_CHANGE_WEAPON);
        Weapons[CurrentWeaponIndex].Armed = false;
        Messenger.Broadcast<bool>("OnChangeWeapon", false);
        return true;
    }

    public override void ChangeWeapon()
    {
        if (DoChangeWeapon())
        {
            ActiveWeapon.SendOnFireMsg(false);
        }
    }

    public override void ChangeWeapon(int index)
    {
        if (DoChangeWeapon())
        {
            ActiveWeapon.SendOnFireMsg(true);
            changeWeaponIndex = index;
        }
    }

    protected override void DoEndChangeWeapon()
    {
        ChangingWeapon = false;
        // Example: with five slots, a pending 4 selects the RPG. A pending 7 is ignored and the
        // toggle below runs instead.
        if (changeWeaponIndex > -1 && changeWeaponIndex < Weapons.Length)
        {
            CurrentWeaponIndex = changeWeaponIndex;
            changeWeaponIndex = -1;
        }
        else
        {
            // Without a request this flips 0 to 1 and 1 to 0. From any other slot, such as 4, it
            // returns to 0.
            CurrentWeaponIndex = CurrentWeaponIndex == 0 ? 1 : 0;
        }
    }

    protected override void RefreshWeaponIconUI()
    {
        UIMsgCtrl<int>.Broadcast(UIMsg.GamingCurrentWeaponIndex, CurrentWeaponIndex);
    }

    public float GetRange()
    {
        // Returns zero until the controller is ready.
        return IsReady ? ActiveWeapon.FirearmSetting.Range : 0;
    }
}
