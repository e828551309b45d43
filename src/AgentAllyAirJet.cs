/*
 * Adds a jet effect to an ally, shown or hidden on request and turned off at death. After Start it
 * polls every 0.2 seconds until a weapon model appears under the weapon spawn point. It then
 * spawns a muzzle effect from a pool at the model's fire point, parents it there and leaves it
 * inactive. GunFireEffect stays null until then, or if the effect or model is missing.
 */
using System.Collections;
using PathologicalGames;
using UnityEngine;

public class AgentAllyAirJet : AgentAlly
{
	public GameObject AirJetFx;
	public Transform WeaponEffect;
	public Transform GunFireEffect { get; private set; }
	
	private WeaponModel _weaponModel;

	public override void OnAgentDead()
	{
		base.OnAgentDead();

		HideAirJetFx();
	}

	public void ShowAirJetFx()
	{
		if (AirJetFx)
		{
			AirJetFx.SetActive(true);
		}
	}
	
	public void HideAirJetFx()
	{
		if (AirJetFx)
		{
			AirJetFx.SetActive(false);
		}
	}

	protected override void Start()
	{
		base.Start();

		StartCoroutine(GetWeaponFireEffect());
	}

	private IEnumerator GetWeaponFireEffect()
	{
		do
		{
			yield return new WaitForSeconds(0.2f);
		} while (GetComponent<AllyWeaponController>().WeaponSpawnTransform.childCount == 0);

		_weaponModel = GetComponent<AllyWeaponController>().WeaponSpawnTransform.GetChild(0).GetComponent<WeaponModel>();
		if (WeaponEffect && _weaponModel)
		{
			// The effect is aimed along the fire point's forward axis and parented to it, so it
			// follows the weapon as the weapon moves.
			GunFireEffect = PoolManager.Pools["POOL_WILL_DESTROY"].Spawn(
				WeaponEffect,
				_weaponModel.FirePoint.position,
				Quaternion.LookRotation(_weaponModel.FirePoint.forward));
			GunFireEffect.SetParent(_weaponModel.FirePoint);
			GunFireEffect.gameObject.SetActive(false);
		}
    }
}
