/*
 * Firearm weapon. InitWeapon stores the GunModel settings, pre-caches projectiles, loads the
 * muzzle effect and starts spawning the model; for a player it also subscribes to the OnFire
 * message. Fire pushes the next allowed time FireRate ahead, and Update reopens CanFire once that
 * time has passed. Each shot plays the muzzle effect and sound, then spawns ProjectileBulletCount
 * projectiles with random spread, and grows a spread coefficient that releasing fire resets. A
 * static table keyed by PName makes a new instance wait until an earlier one with that name is
 * ready before it spawns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class WeaponFirearm : WeaponBase
{
    /// <summary>
    /// Time.time after which the next shot is allowed; Fire moves it FireRate ahead and Loaded
    /// pulls it back to now.
    /// </summary>
    protected float m_NextAllowedFireTime;
    
    protected ParticleSystem MuzzleEffectPrefab;

    #region Static Members
    /// <summary>
    /// Shared by all instances: the latest WeaponFirearm for each PName, so that a newcomer waits
    /// for the registered one.
    /// </summary>
    private static Dictionary<string, WeaponFirearm> Weapons = new Dictionary<string, WeaponFirearm>();
    #endregion

    #region Properties
    /// <summary>
    /// Counts as not a player while _IsPlayer is still null, before InitWeapon runs.
    /// </summary>
    bool IsPlayer { get { return _IsPlayer.HasValue && _IsPlayer.Value; } }
    public Transform WeaponSpawnTransform { get; private set; }
    public GunModel FirearmSetting { get { return _weaponFirearmSetting; } }

    ProjectileInitSettings _projectileInitSetting = null;
    /// <summary>
    /// Built lazily on first read from FirearmSetting and IsPlayer, then kept. InitWeapon stores
    /// both before its first read; a read before InitWeapon would build it from a null setting and
    /// false.
    /// </summary>
    public ProjectileInitSettings ProjectileInitSetting { get { return _projectileInitSetting ?? (_projectileInitSetting = new ProjectileInitSettings(FirearmSetting, IsPlayer)); } protected set { _projectileInitSetting = value; } }
    public override WeaponSetting WeaponSetting
    {
        get { return FirearmSetting.Setting; }
    }

    #endregion

    #region Internal
    // weapon setting file holding all our attributes and weapon model
    private GunModel _weaponFirearmSetting;
    private bool? _IsPlayer;
    private bool _isPlayingLoopingSound;
    #endregion

    protected virtual IEnumerator InitFirearmWeapon()
    {
        if (WeaponSpawnTransform != null)
        {
            // Another instance with this PName is registered, so wait frame by frame until it
            // reports IsReady, then take over its entry; the do-while always waits at least one
            // frame.
            if(Weapons.ContainsKey(_weaponFirearmSetting.PName))
            {
                do
                {
                    yield return new WaitForEndOfFrame();
                } while (!Weapons[_weaponFirearmSetting.PName].IsReady);
                Weapons.Remove(_weaponFirearmSetting.PName);
            }

            Weapons.Add(_weaponFirearmSetting.PName, this);
            // This instance registers before spawning, so a later instance with the same PName
            // waits for it.
            yield return StartCoroutine(SpawnWeapon(WeaponSpawnTransform));
        }
    }

    protected virtual void InitFirearmMuzzleEffect()
    {
        MuzzleEffectPrefab = ResourceManager.Load<ParticleSystem>(FirearmSetting.Setting.MuzzleEffectPrefabPath);
    }

    void OnDestroy()
    {
        if (IsPlayer)
        {
            // Pairs with the AddListener in InitWeapon, which runs only for a player weapon.
            Messenger.RemoveListener<bool>("OnFire", OnFire);
        }
    }

    /// <summary>
    /// Grows by 0.2 per shot in Fire and resets to 0 when OnFire sends false.
    /// </summary>
    float spreadCoefficient = 0;
    void OnFire(bool fire)
    {
        // Releasing fire resets spread growth, so the next single-bullet shot flies straight, and
        // stops the effect; true does nothing here.
        if (!fire)
        {
            spreadCoefficient = 0;

            if (WeaponEffect)
            {
                WeaponEffect.Despawned();
            }
        }
    }

    #region Public Methods

    public override void Fire(Vector3 dest)
    {
        // Update recomputes CanFire from the fire-rate timer each frame, and StartForceFire sets
        // it just before calling.
        if (!CanFire)
            return;

        AutoTrackingEnemy.Instance.OnFire();
        // For example, FireRate 0.1 at Time.time 5 gives 5.1, so CanFire stays false until
        // Time.time passes 5.1.
        m_NextAllowedFireTime = Time.time + FirearmSetting.FireRate;

        // Shoot muzzle flash poof effect
        if (MuzzleEffectPrefab != null)
        {
            // The muzzle flash spawns from the pool at FirePoint's position and rotation, and
            // takes the layer Layer.GetLayer gives for the Agent found in Start.
            ParticleSystem particleSystem = PathologicalGames.PoolManager.Pools["POOL_WILL_DESTROY"].Spawn(MuzzleEffectPrefab, FirePoint.position, FirePoint.rotation);
            particleSystem.gameObject.layer = Layer.GetLayer(ProjectileInitSetting.Agent);
        }

        if (FirearmSetting.Type == WeaponType.Pistol)
        {
            if (FirearmSetting.ID.Equals("13") || FirearmSetting.ID.Equals("14") || FirearmSetting.ID.Equals("213") || FirearmSetting.ID.Equals("215"))
            {
                GamingSoundController.Instance.PlayGunShootSoundAt((int)FirearmSetting.Type, FirearmSetting.ID, FirePoint);
            }
            else
            {
                GamingSoundController.Instance.PlayGunShootSoundAt((int)FirearmSetting.Type, FirearmSetting.ID, FirePoint);
            }
        }
        else
        {
            GamingSoundController.Instance.PlayGunShootSoundAt((int)FirearmSetting.Type, FirearmSetting.ID, FirePoint);
        }
        SpawnProjectile(dest);

        // Grows after the projectiles spawn, so the first shot after a reset uses 0.
        // SpawnProjectile clamps the value to 1, which it reaches on the sixth shot: 0, 0.2, 0.4,
        // 0.6, 0.8, 1.0.
        spreadCoefficient += 0.2f;
    }

    public override void StartForceFire(Vector3 dest)
    {
        // Opens the fire-rate gate for this one shot; Fire still moves m_NextAllowedFireTime
        // ahead.
        CanFire = true;
        Fire(dest);
    }

    public override void StopForceFire()
    {
        if (WeaponEffect)
        {
            WeaponEffect.Despawned();
        }
    }

    public override void InitWeapon(GunModel setting, Transform spawnTransform, bool isPlayer = false)
    {
        _IsPlayer = isPlayer;
        WeaponSpawnTransform = spawnTransform;
        _weaponFirearmSetting = setting;

        if (ProjectileManager.Instance)
        {
            // Pre-caches 40 projectiles for pistols and 4 for other types under the bullet name.
            // This first read builds ProjectileInitSetting from the setting just stored.
            ProjectileManager.Instance.CacheProjectile(ProjectileInitSetting.ProjectileBulletName, setting.Type == WeaponType.Pistol ? 40 : 4);
        }
        // The coroutine may finish frames later; FirePoint and WeaponEffect are set only when
        // SpawnWeapon completes.
        StartCoroutine(InitFirearmWeapon());
        InitFirearmMuzzleEffect();

        if (IsPlayer)
        {
            Messenger.AddListener<bool>("OnFire", OnFire);
            Messenger.MarkAsPermanent("OnFire");
        }
    }

    public override void Loaded()
    {
        // CanFire turns true on the first Update after Time.time has moved past this value.
        m_NextAllowedFireTime = Time.time;
    }

    #endregion
    #region Overrides

    public override void Fire()
    {
        Fire(FirePoint.position);
    }

    protected virtual void Start()
    {
        // Finds the owning Agent on this object or a parent. Fire uses it for the muzzle flash
        // layer.
        ProjectileInitSetting.Agent = GetComponentInParent<com.lanbenex.Agent>();
    }

    protected virtual void Update()
    {
        // The strict < allows a shot only once Time.time is past the stored time.
        CanFire = m_NextAllowedFireTime < Time.time;

        if (GamingSoundController.Instance)
        {
            // Runs every frame, whether or not the weapon is firing.
            GamingSoundController.Instance.StopLoopShootSound((int)FirearmSetting.Type, FirearmSetting.ID);
        }
    }

    protected virtual void SpawnProjectile(Vector3 dest)
    {
        if (WeaponEffect)
        {
            // Clears a previous non-lastKill effect before this shot spawns a new one.
            WeaponEffect.Despawned();
        }
        // Multi-pellet weapons (count other than 1) always use full CurrentSpread. A single-bullet
        // weapon scales it by the clamped coefficient: with spread 4, the third shot after a reset
        // gets 4 * 0.4 = 1.6.
        float realSpread = FirearmSetting.ProjectileBulletCount != 1 ? FirearmSetting.CurrentSpread : FirearmSetting.CurrentSpread * Mathf.Clamp(spreadCoefficient, 0, 1);

        for (int i = 0; i < FirearmSetting.ProjectileBulletCount; ++i)
        {
            float deviationX = Random.Range(-realSpread, realSpread);
            float deviationY = Random.Range(-realSpread, realSpread);
            float deviationZ = Random.Range(-realSpread, realSpread);
            // Each pellet gets its own random rotation of up to plus or minus realSpread degrees
            // about each axis.
            Quaternion deviation = Quaternion.Euler(deviationX, deviationY, deviationZ);

            // The same deviation bends two rays toward dest, one from the camera point and one
            // from FirePoint, and ProjectileManager gets both.
            Vector3 pos1 = PlayerController.Instance.FPSCameraPoint;
            Vector3 dir1 = deviation * (dest - pos1).normalized;

            Vector3 pos2 = FirePoint.position;
            Vector3 dir2 = deviation * (dest - pos2).normalized;

            ProjectileManager.Instance.SpawnProjectile(dest, pos1, dir1, pos2, dir2, ProjectileInitSetting);
            // Only the first pellet starts the effect, aimed at a point one unit from FirePoint
            // along its deviated direction.
            if (i == 0 && WeaponEffect)
            {
                WeaponEffect.Spawned(FirePoint.position + dir2);
            }
        }
    }

    public override IEnumerator SpawnWeapon(Transform parent)
    {
        // The base spawn finishes first, so WeaponModel is set before it is read below.
        yield return StartCoroutine(base.SpawnWeapon(parent));

        if (WeaponModel != null)
        {
            if (FirearmSetting.IsEnemyWeapon)
            {
                // Only enemy weapons are scaled, and uniformly by Scale.
                WeaponModel.localScale = Vector3.one * FirearmSetting.Scale;
            }

            WeaponModel wm = WeaponModel.GetComponent<WeaponModel>();
            if (wm == null)
            {
                // The WeaponModel component may sit on the model or on its parent; one of the two
                // must carry it, or the next line throws.
                wm = WeaponModel.parent.GetComponent<WeaponModel>();
            }

            FirePoint = wm.FirePoint;
            WeaponEffect = wm.WeaponEffect;

            if (WeaponEffect)
            {
                // For WeaponEffectF3D this puts the effect at the new FirePoint's origin at unit
                // world scale.
                WeaponEffect.Refresh();
            }
        }
    }

    #endregion
}
