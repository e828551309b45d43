using System.Collections.Generic;
using com.lanbenex;
using UnityEngine;

/// <summary>
/// A barricade of a zombie level in row Row: it takes zombie hits on its HP until destroyed
/// (then it is hidden), and its child transforms are the spots zombies attack it from.
/// </summary>
public class FortificationController : MonoBehaviour, IHitZoneOwner
{
	public string Row = "1";
	public float MaxHP = 1000f;

	public float CurrentHP { get; private set; }
	public bool IsOccupied { get; set; }
	public bool IsDestroyed { get { return CurrentHP <= 0f; } }
	public List<FortificationPoint> Points { get; private set; }

	void Awake()
	{
		CurrentHP = MaxHP;
		Points = new List<FortificationPoint>();
		foreach (Transform child in transform)
		{
			Points.Add(new FortificationPoint(child.position) { Fortification = this });
		}
	}

	void Start()
	{
		if (FortificationManager.Instance)
		{
			FortificationManager.Instance.Register(this);
		}
	}

	public bool IsValidHit(Agent attacker)
	{
		return attacker == null || attacker.AgentType == E_AgentType.Enemy;
	}

	public void OnHitZoneMeleeDamage(HitZone zone, DamageData data)
	{
		TakeDamage(data.Damage);
	}

	public void OnHitZoneMeleeDamage(DamageData data, HitZone zone)
	{
		TakeDamage(data.Damage);
	}

	public void OnHitZoneRangeDamage(HitZone zone, Agent attacker, float damage, Vector3 impulse, float exploForce, Vector3 exploPosition, float exploRadius, string wpnId, E_DamageType wpnType)
	{
		TakeDamage(damage);
	}

	public void OnHitZoneProjectileHit(HitZone hitZone, Projectile proj, HitInfo hit)
	{
		if (IsValidHit(proj.Agent))
		{
			TakeDamage(proj.Damage);
			proj.hitProcessed = true;
		}
	}

	void TakeDamage(float damage)
	{
		if (IsDestroyed)
		{
			return;
		}
		CurrentHP -= damage;
		if (IsDestroyed)
		{
			IsOccupied = false;
			gameObject.SetActive(false);
		}
	}
}
