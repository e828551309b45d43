/*
 * Builds weapon asset paths by joining the setting's prefab, projectile and muzzle effect names to
 * fixed Weapons subfolders.
 */
using GameDataEditor;

public class WeaponSetting:GDEWeaponData
{
		
	
	public string PrefabFPPath
	{
		// Uses the same PrefabName as PrefabPath but looks in the _NewModels folder.
		get { return string.Format("Weapons/_NewModels/{0}", PrefabName); }
	}

	public string PrefabPath
	{
		get { return string.Format("Weapons/_Models/{0}", PrefabName); }
	}

	public string ProjectilePath
	{
		get { return string.Format("Weapons/_Projectiles/{0}", ProjectileName); }
	}

	public string MuzzleEffectPrefabPath
	{
		get { return string.Format("Weapons/_MuzzleFlashEffect/{0}", MuzzleEffectPrefabName); }
	}




}
