/*
 * Builds an agent's weapons from a comma-separated ID string and instantiates one model per ID
 * under the spawn transform. Firing is passed to whichever instance is current. Only the first
 * loaded weapon is shown, and ChangeWeapon and LoadAmmo are empty virtual hooks.
 */
using System.Collections.Generic;
using UnityEngine;

public class PVPWeaponController:MonoBehaviour
{
	public Transform WeaponSpawnTransform;
    public List<WeaponItemManager> WeaponItems;
	private List<string> WeaponID;
	public WeaponItemManager CurrentWeapon;
	public PVPAgentBase agent;

	public virtual void LoadWeapons(string weaponID)
	{
		this.WeaponItems = new List<WeaponItemManager>();

		WeaponID = new List<string>();

		// "12,34" yields the IDs "12" and "34". Spaces around an ID are kept as part of it.
		WeaponID.AddRange(weaponID.Split(new char[]{','}));
		agent = this.GetComponent<PVPAgentBase> ();
		for (int i = 0; i < WeaponID.Count; i++) {
			GunModel gunModel = ItemsDataBase.Instance.GetGunByID (WeaponID[i]);
			GameObject objectInstance = UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("Weapons/_Models/" + gunModel.PName));

			WeaponItemManager Weapon = objectInstance.AddComponent<WeaponItemManager>();
			this.WeaponItems.Add(Weapon);
			// Each copy sits at the spawn point with identity local rotation and unit scale, takes
			// the spawn point's layer and starts hidden.
			objectInstance.transform.SetParent(this.WeaponSpawnTransform);
			objectInstance.transform.localPosition = Vector3.zero;
			objectInstance.transform.localRotation = Quaternion.identity;
			objectInstance.transform.localScale = Vector3.one;
			Layer.Set (objectInstance, this.WeaponSpawnTransform.gameObject.layer, true);
			Weapon.SetValue (gunModel, this.agent);
			objectInstance.SetActive (false);
		}
		// Index 0 is the first ID in the string, so that weapon is the one made visible.
		this.CurrentWeapon = this.WeaponItems [0];
		this.CurrentWeapon.gameObject.SetActive (true);
	}

	public virtual void ChangeWeapon(int index = -1)
	{
		
	}
	public virtual void LoadAmmo(){
	}

	public virtual void Fire(Vector3 dest)
	{
		CurrentWeapon.Fire (dest);
    }
    

}
