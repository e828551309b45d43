/*
 * Swaps the player's live gun for a static model of the active weapon before the game starts and
 * again at the result. Start subscribes to the begin-button message. Outside the UI level it also
 * waits for a weapon, then hides the live gun and spawns the model under the result weapon
 * transform. The begin button destroys those models and restores the gun. OnResult runs once: it
 * changes weapon, shows the model and hides the gun together with its parent.
 */
using UnityEngine;

public class AgentPlayerAirJetFP : AgentPlayerAirJet
{
    public GameObject Mod;
    /// <summary>
    /// Set by the first OnResult call so that later calls return at once; Start resets it to false.
    /// </summary>
    private bool _isEnd;
    public WeaponModel ModWeapon;

    protected override void Start()
    {
        _isEnd = false;
        Messenger.AddListener("BeginButtonClick", OnBeginButtonClick);
        base.Start();
        if (Mod)
        {
            Mod.SetActive(true);
        }
        if (!Application.loadedLevelName.Equals("UI"))
        {
            BeforeGame();
        }
    }

    private void BeforeGame()
    {
		if (PlayerWc.CurrentWeaponIndex != -1)
        {
            PlayerGunManager.Instance.GunObject.gameObject.SetActive(false);
            SpawnModWeapon();
        }
        else
        {
            // Retries every 0.01 s until the weapon controller reports a weapon, meaning an index
            // other than -1.
            Invoke("BeforeGame", 0.01f);
        }
    }

    private void OnBeginButtonClick()
    {
		RemoveModWeapon ();
        if (Mod)
        {
            Mod.SetActive(false);
        }
        PlayerGunManager.Instance.GunObject.gameObject.SetActive(true);
    }

    public void OnResult(bool isLastAttack = false)
    {
        if (_isEnd)
        {
            return;
        }
        _isEnd = true;
        if (isLastAttack)
        {
            Mod.SetActive(true);
            PlayerGunManager.Instance.ChangeWeapon();
            SpawnModWeapon();
            HideCurrentWeapon();
        }
        else
        {
            PlayerGunManager.Instance.ChangeWeapon();
            Mod.SetActive(true);
            SpawnModWeapon();
            // In this case hiding waits 0.1 s after the weapon change; a last attack hides the gun
            // straight away.
            Invoke("HideCurrentWeapon", 0.1f);
        }
    }

    private void HideCurrentWeapon()
    {
        PlayerGunManager.Instance.GunObject.gameObject.SetActive(false);
        PlayerGunManager.Instance.GunObject.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// 移除武器模型
    /// </summary>
    private void RemoveModWeapon()
    {
        Transform parent = PlayerWc.ResultWeaponTransform;
        foreach (Transform transform in parent)
        {
            // Unity defers Destroy to the end of the frame, so the children can still be
            // enumerated while they are removed.
            Destroy(transform.gameObject);
        }
    }

    /// <summary>
    /// 生成武器模型 
    /// </summary>
    private void SpawnModWeapon()
    {
        GunModel firearmSetting = PlayerWc.ActiveWeapon.FirearmSetting;
        Transform parent = PlayerWc.ResultWeaponTransform;
        if (firearmSetting != null)
        {
            // Loads the prefab from Resources by the setting's path. If the load fails, nothing
            // spawns and ModWeapon keeps its previous value.
            var prefab = Resources.Load<GameObject>(firearmSetting.Setting.PrefabPath);
            var gun = prefab == null ? null : GameObjectUtils.Instantiate(prefab);
            if (gun)
            {
                gun.transform.SetParent(parent);
                Transform transform = gun.transform;
                transform.SetParent(parent);
                transform.localPosition = Vector3.zero;
                transform.localRotation = Quaternion.identity;
                transform.localScale = Vector3.one;
                var guo = gun.GetComponent<WeaponModel>();
                ModWeapon = guo;
            }
        }
    }
}
