/*
 * Fires one weapon model for a PVP agent. SetValue wires up the model's fire point, muzzle effect
 * and projectile settings. Each Fire then spawns a pooled muzzle effect and one projectile toward
 * the destination, with the direction bent by a random spread.
 */
using UnityEngine;
using PathologicalGames;


public class WeaponItemManager : MonoBehaviour
{
	public Transform FirePoint;
	public GunModel GunModel;

	public PVPAgentBase PVPAgent;
	public ParticleSystem MuzzleEffectPrefab;

	private ProjectileInitSettings _projectileInitSetting;
	private float m_NextAllowedFireTime;

	public void SetValue(GunModel gunModel,PVPAgentBase pvpAgent)
	{
		this.PVPAgent = pvpAgent;
		this.GunModel = gunModel;
		this.FirePoint = this.GetComponent<WeaponModel> ().FirePoint;
		this.MuzzleEffectPrefab = ResourceManager.Load<ParticleSystem> (this.GunModel.Setting.MuzzleEffectPrefabPath);
		// The settings are marked as the player's when the agent is a PVPAgentMinePlayer.
		this._projectileInitSetting = new ProjectileInitSettings(this.GunModel, this.IsPlayer());
		this._projectileInitSetting.Agent = PVPAgent;
	}
	private bool IsPlayer()
	{
		return this.PVPAgent is PVPAgentMinePlayer;
	}


	public void Fire(Vector3 dest)
	{


		// The next allowed time is FireRate seconds after this shot.
		this.m_NextAllowedFireTime = Time.time + this.GunModel.FireRate;

		if (this.MuzzleEffectPrefab != null)
		{
			PoolManager.Pools["POOL_WILL_DESTROY"].Spawn(this.MuzzleEffectPrefab, this.FirePoint.position, this.FirePoint.rotation);
		}



		this.SpawnProjectile(dest);
	}
	private void SpawnProjectile(Vector3 dest)
	{
		// Each axis gets its own angle in [-Spread, Spread] degrees. With Spread 2, the aim
		// direction tilts by up to 2 degrees about each axis.
		float spread = GunModel.Spread;
		float x = Random.Range (-spread, spread);
		float y = Random.Range (-spread, spread);
		float z = Random.Range (-spread, spread);
		Quaternion spreadRotation = Quaternion.Euler (x, y, z);

		var srcPosition = this.FirePoint.position;
		// The spread is applied to the unit vector from the fire point to the destination, so the
		// projectile starts at the fire point.
		var forward = spreadRotation * (dest - srcPosition).normalized;
		ProjectileManager.Instance.SpawnProjectile(dest, srcPosition, forward, srcPosition, forward, this._projectileInitSetting);
	}

	public void SetDamage(float damage)
	{
		GunModel.Damage = damage;
	}
}
