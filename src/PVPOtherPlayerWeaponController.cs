/*
 * Runs the opposing PVP player's weapons from its EnemySetting. AttackOrder lists 1-based weapon
 * slots to cycle through, and AttackCounts holds one count per slot. Assigning EnemySetting parses
 * both lists and starts LoadWeapon, while Start builds an EnemyWeapon for each WeaponID with
 * damage and spread taken from the setting. LoadWeapon waits for every loaded weapon and arms the
 * first slot in the order. Each finished switch then advances to the next entry, wrapping at the
 * end.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using DG.Tweening;

public class PVPOtherPlayerWeaponController : WeaponController
{
    protected EnemySetting _enemySetting;
    protected int _currentOrderIndex = -1;
    protected List<int> _attackOrder = new List<int>();
    protected List<int> _attackCounts = new List<int>();

    public EnemySetting EnemySetting
    {
        get
        {
            return _enemySetting;
        }
        set
        {
            _enemySetting = value;
            WeaponParamInit();
        }
    }

    protected void WeaponParamInit()
    {
        // next value
        List<string> strList = new List<string>(_enemySetting.AttackOrder.Split(','));
        // int.Parse throws on any non-numeric entry, and the values are appended to the existing
        // lists. Example: "2,1,3" becomes 2, 1, 3.
        strList.ForEach(value => _attackOrder.Add(int.Parse(value)));

        // change count
        strList = new List<string>(_enemySetting.AttackCounts.Split(','));
        strList.ForEach(value => _attackCounts.Add(int.Parse(value)));

        _currentOrderIndex = 0;

        // The first yield in LoadWeapon lasts until the end of the frame, so Start has filled
        // Weapons before WaitWeaponReady reads it.
        StartCoroutine(LoadWeapon());
    }

    protected override void Start()
    {
        base.Start();

        EnemySetting = GetComponent<PVPOtherPlayerComponet>().EnemySetting;

        Weapons = new EnemyWeapon[WeaponID.Count];
        for (int i = 0; i < WeaponID.Count; i++)
        {
            var config = ItemsDataBase.Instance.GetGunByID(WeaponID[i]);
            var go = new GameObject(WeaponID[i]);

            Weapons[i] = go.AddComponent<EnemyWeapon>();
            Weapons[i].Transform.SetParent(Transform);
            if (config != null)
            {
                Weapons[i].Weapon = go.AddComponent<WeaponFirearm>();
            }
            else
            {

                DEBUG.LogError("WeaponID Not Found: " + WeaponID[i]);
                // The slot keeps a null Weapon, and WaitWeaponReady skips such slots.
                continue;
            }
            // Damage is scaled by the setting for each slot index before Init receives the config.
            config.Damage = _enemySetting.CurrentDamage(i, config.Setting.Damage);
            config.Spread = _enemySetting.BulletSpread;

            Weapons[i].Init(WeaponSpawnTransform, config, animator);
        }
    }

    IEnumerator LoadWeapon()
    {
        do
        {
            yield return new WaitForEndOfFrame();
        } while (WaitWeaponReady() && _currentOrderIndex >= 0);

        // An empty order, or an order value of 1 or less, arms slot 0. Otherwise a value such as 3
        // arms slot 2.
        if (_attackOrder == null || _attackOrder.Count < 1 || _attackOrder[_currentOrderIndex] <= 1)
        {
            CurrentWeaponIndex = 0;
        }
        else
        {
            CurrentWeaponIndex = _attackOrder[_currentOrderIndex] - 1;
        }
    }

    protected virtual void Update()
    {
        if (ChangingWeapon)
        {
            float progress = animator.GetFloat(GlobalKeys.ANIMATOR_HASH_CHANGE_WEAPON_PROGRESS);
            // Commits the swap at 0.8 progress, earlier than the local player's controller does at
            // 0.9.
            if (progress > 0.8f)
            {
                DoEndChangeWeapon();
            }
        }
    }

    public override void ChangeWeapon()
    {
        // A switch needs at least two slots and no switch already in progress.
        if (ChangingWeapon || Weapons.Length < 2)
        {
            return;
        }
        animator.SetTrigger(GlobalKeys.ANIMATOR_HASH_CHANGE_WEAPON);
        ChangingWeapon = true;
        Weapons[CurrentWeaponIndex].Armed = false;
    }

    protected override void DoEndChangeWeapon()
    {
        ChangingWeapon = false;
        _currentOrderIndex++;
        // Example: with order "2,1,3", index 2 advances to 3, wraps to 0, and slot 1 is armed.
        if (_currentOrderIndex > _attackOrder.Count - 1)
        {
            _currentOrderIndex = 0;
        }
        CurrentWeaponIndex = _attackOrder[_currentOrderIndex] - 1;
    }

    bool WaitWeaponReady()
    {
        for (int i = 0; i < Weapons.Length; i++)
        {
            if (Weapons[i].Weapon != null && !Weapons[i].Weapon.IsReady)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsLastWeapon()
    {
        // True once the order index reaches the last entry, for example index 2 of three.
        return _currentOrderIndex >= _attackOrder.Count - 1;
    }

    public int CurrentAttackCount()
    {
        // Indexed by weapon slot, not by order position. With counts "5,3" and slot 1 armed, this
        // returns 3.
        return _attackCounts[CurrentWeaponIndex];
    }
}
