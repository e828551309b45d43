using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Weapons of an AI unit, built from its AISetting once the spawner has set it: one EnemyWeapon
/// per id of WeaponID, damage per slot from CurrentDamage, and the slots used in AttackOrder
/// (one-based), each for its AttackCounts shots.
/// </summary>
public class EnemyWeaponController : WeaponController
{
	protected AISetting _setting;
	protected int _currentOrderIndex = -1;
	protected List<int> _attackOrder = new List<int>();
	protected List<int> _attackCounts = new List<int>();

	protected override void Start()
	{
		base.Start();
		StartCoroutine(LoadWeapons());
	}

	/// <summary>
	/// The spawn point of the weapon in slot index.
	/// </summary>
	protected virtual Transform WeaponSpawnPoint(int index)
	{
		return WeaponSpawnTransform;
	}

	IEnumerator LoadWeapons()
	{
		AIComponent ai = GetComponent<AIComponent>();
		while (ai.AISetting == null)
		{
			yield return null;
		}
		_setting = ai.AISetting;
		WeaponID = new List<string>(_setting.WeaponID.Split(','));
		new List<string>(_setting.AttackOrder.Split(',')).ForEach(value => _attackOrder.Add(int.Parse(value)));
		new List<string>(_setting.AttackCounts.Split(',')).ForEach(value => _attackCounts.Add(int.Parse(value)));
		_currentOrderIndex = 0;

		Weapons = new EnemyWeapon[WeaponID.Count];
		for (int i = 0; i < WeaponID.Count; i++)
		{
			GunModel config = ItemsDataBase.Instance.GetGunByID(WeaponID[i].Trim());
			GameObject go = new GameObject(WeaponID[i]);
			Weapons[i] = go.AddComponent<EnemyWeapon>();
			Weapons[i].Transform.SetParent(Transform);
			Weapons[i].Weapon = go.AddComponent<WeaponFirearm>();
			config.Damage = _setting.CurrentDamage(i, config.Setting.Damage);
			config.Spread = _setting.BulletSpread;
			Weapons[i].Init(WeaponSpawnPoint(i), config, animator);
		}

		while (!System.Array.TrueForAll(Weapons, weapon => weapon.Weapon.IsReady))
		{
			yield return new WaitForEndOfFrame();
		}
		CurrentWeaponIndex = SlotOf(_currentOrderIndex);
	}

	/// <summary>
	/// Order values of 1 or less, or an empty order, select slot 0.
	/// </summary>
	int SlotOf(int orderIndex)
	{
		return _attackOrder.Count < 1 || _attackOrder[orderIndex] <= 1 ? 0 : _attackOrder[orderIndex] - 1;
	}

	protected virtual void Update()
	{
		if (ChangingWeapon && animator.GetFloat(GlobalKeys.ANIMATOR_HASH_CHANGE_WEAPON_PROGRESS) > 0.8f)
		{
			DoEndChangeWeapon();
		}
	}

	public override void ChangeWeapon()
	{
		if (ChangingWeapon || Weapons.Length < 2)
		{
			return;
		}
		animator.SetTrigger(GlobalKeys.ANIMATOR_HASH_CHANGE_WEAPON);
		ChangingWeapon = true;
		Weapons[CurrentWeaponIndex].Armed = false;
	}

	/// <summary>
	/// Advances the order and wraps to the start after the last entry.
	/// </summary>
	protected override void DoEndChangeWeapon()
	{
		ChangingWeapon = false;
		_currentOrderIndex = _currentOrderIndex + 1 < _attackOrder.Count ? _currentOrderIndex + 1 : 0;
		CurrentWeaponIndex = SlotOf(_currentOrderIndex);
	}

	public bool IsLastWeapon()
	{
		return _currentOrderIndex >= _attackOrder.Count - 1;
	}

	/// <summary>
	/// Shots of the current slot before changing weapon.
	/// </summary>
	public int CurrentAttackCount()
	{
		return _attackCounts[Mathf.Min(CurrentWeaponIndex, _attackCounts.Count - 1)];
	}
}
