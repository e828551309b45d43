/*
 * Adds magazine ammo and reloading to the player's firearm. Each shot takes one round unless the
 * setting's Ammo is -1 or less. An empty magazine starts a reload in Update, and the reload
 * completes once its duration has passed and the delayed start timer has run, refilling to
 * CurrentMaxAmmo. Ally skills raise that maximum through ammoBuff, which is recomputed on each
 * AllyLivingStateChange message.
 */
using UnityEngine;

[RequireComponent(typeof(WeaponFirearm))]
public class PlayerWeaponFirearm : PlayerWeapon
{
    public bool isWeaponReady
    {
        get
        {
            return this.Weapon != null && this.Weapon.CanFire;
        }
    }

    public GunModel FirearmSetting { get;private set; }

    int _ammoInWeapon;
    public virtual int WeaponAmmo
    {
        get { return this._ammoInWeapon; }
        set
        {
            // Clamped into 0..CurrentMaxAmmo, so taking a round at 0 stays at 0. The UI refreshes
            // on every set, even when the value does not change.
            this._ammoInWeapon = Mathf.Clamp(value, 0, this.CurrentMaxAmmo);
            RefreshAmmoUI();
        }
    }

    /// <summary>
    /// Example: Ammo 30 with ammoBuff 0.5 gives (int)(30 * 1.5) = 45. Fractions are truncated.
    /// </summary>
    public int CurrentMaxAmmo { get { return (int)(this.FirearmSetting.Ammo * (1 + this.ammoBuff)); }}

    /// <summary>
    /// Shooting is blocked for the whole reload, on top of the weapon's own check.
    /// </summary>
    public override bool CanFire
    {
        get { return this.Weapon.CanFire && !this.Reloading; }
    }

    float _reloadCompleteTime;
    bool _reloading;
    public override bool Reloading
    {
        get { return this._reloading; }
        set
        {
            if (this._reloading != value)
            {
                // A reload starts only below the maximum. Asking to reload a full magazine leaves
                // Reloading false.
                if (value && this.WeaponAmmo < this.CurrentMaxAmmo)
                {
                    this._reloading = true;
                    this.DoStartReload();
                }
                else
                {
                    this._reloading = false;
                }
            }
        }
    }

    bool _firing;
    public override bool Firing
    {
        get
        {
            return this._firing;
        }
        set
        {
            // OnFire is broadcast only when Firing actually changes.
            if (this._firing != value)
            {
                this._firing = value;
                SendOnFireMsg();
            }
        }
    }

    private float ammoBuff = 0;

    public override void Init(Transform weaponSpawnTransform, GunModel setting, Animator animator)
    {
		this.FirearmSetting = setting;
		this.Animator = animator;
		this.Weapon.InitWeapon(setting, weaponSpawnTransform, true);
        this.AddAmmo();
        // The listener recomputes ammoBuff whenever an ally's living state changes.
        Messenger.AddListener("AllyLivingStateChange", init);
    }

    private void init()
    {
        ammoBuff = 0;
        // Adds each ally's current skill parameter when that ally's skill has a positive AmmoBuff.
        // For example, two such allies at 0.2 and 0.1 give 0.3.
        AllyManager.GetAllies().ForEach((AllyModel ally) => 
        {
            if (ally.Setting.Skill.AmmoBuff>0)
            {
                ammoBuff += ally.CurrentParam(AllyModel.Attributes.Skill);
            }
        });
        // With Ammo 30 and a new buff of 0.5, a magazine at exactly 30 becomes 45. One at 20, or
        // at 45 from an earlier buff, keeps its count.
        if (WeaponAmmo == FirearmSetting.Ammo)
        {
            WeaponAmmo = CurrentMaxAmmo;
        }
    }

    protected override void Update()
    {
        // Once the empty magazine starts a reload, the shot attempted by base Update in the same
        // frame is refused by CanFire.
        if (this.Armed && !this.Reloading)
        {
            if (WeaponAmmo <= 0)
            {
                this.Reloading = true;
            }
            base.Update();
        }
        if (this.Reloading)
        {
            if (this.Armed)
            {
                // Completion needs both the reload duration to have passed and the 0.2 s start
                // timer to have run and cleared reload.
                if (this._reloadCompleteTime <= Time.time && reload == null)
                {
                    this.DoEndReload();
                }
            }
            else //弃枪，结束换弹
                this.DoEndReload(false);
        }
    }

    void RefreshAmmoUI()
    {
        if (GameObject && this.GameObject.activeInHierarchy)
        {
            // Ammo -1 or below shows "--/--". Otherwise the text is current/maximum, e.g. "12/30".
            UIMsgCtrl<string>.Broadcast(UIMsg.GamingWeaponAmmo, this.FirearmSetting.Ammo > -1 ? string.Format("{0}/{1}", this._ammoInWeapon, CurrentMaxAmmo) : "--/--");
        }
    }

    public virtual void AddAmmo()
    {
        // A setting with Ammo -1 or less gets a single round, which Fire never spends.
        this.WeaponAmmo = (this.FirearmSetting.Ammo <= -1 ? 1 : CurrentMaxAmmo);
        this.Weapon.Loaded();
    }

    PCT reload;
    void DoStartReload()
    {
        // The reload animation, the gun manager's reload and the crouch start 0.2 s later. They
        // are skipped while WaveManager reports the last enemy.
        reload = PersistentCoroutine.Timer(0.2f, () =>
        {
            reload = null;
            if (!WaveManager.Instance.IsLastEnemy)
            {
                Animator.SetBool(GlobalKeys.ANIMATOR_HASH_RELOAD, true);
                PlayerGunManager.Instance.Reload(this.FirearmSetting.CurrentReloadDuration);
                if (PlayerController.PlayerState != PlayerState.Running)
                {
                    PlayerController.PlayerState = PlayerState.Crouch;
                }
            }
        });
        reload.Start();
        // The completion time counts from this call, not from the delayed animation.
        this._reloadCompleteTime = Time.time + this.FirearmSetting.CurrentReloadDuration;
        UIMsgCtrl<float>.Broadcast(UIMsg.GamingWeaponReload, this.FirearmSetting.CurrentReloadDuration);
        PersistentCoroutine.Timer(0.5f, () =>
        {
            GamingSoundController.Instance.PlayGunReloadSound();
        }).Start();
        // Reports firing as stopped for the duration of the reload.
        this.SendOnFireMsg(false);
    }
    void DoEndReload(bool completed = true)
    {
        Animator.SetBool(GlobalKeys.ANIMATOR_HASH_RELOAD, false);
        if (PlayerController.PlayerState != PlayerState.Running)
        {
            PlayerController.PlayerState = PlayerState.StandUp;
        }
        
        if (reload != null)
        {
            reload.Close();
            reload = null;
        }
        // An unfinished reload (weapon no longer armed) ends without refilling the magazine.
        if (!completed)
        {
            this.AfterEndReload();
        }
        else
        {
            this.AddAmmo();
            AfterEndReload();
        }
    }

    void AfterEndReload ()
    {
        UIMsgCtrl<float>.Broadcast(UIMsg.GamingWeaponReload, 0);
        this.SendOnFireMsg();
        reload = null;
        // Clearing Reloading last re-enables CanFire after the UI and OnFire updates.
        this.Reloading = false;
    }

    protected override void Fire()
    {
        // Shots are suppressed while WaveManager reports the last enemy. The round is spent before
        // base.Fire, whose CanFire check calls this class's override.
        if (!this.CanFire || (WaveManager.Instance) != null && WaveManager.Instance.IsLastEnemy)
        {
            return;
        }
        if (this.FirearmSetting.Ammo > -1)
        {
            this.WeaponAmmo -= 1;
        }
        base.Fire();

        switch (this.FirearmSetting.Type)
        {
            case ItemTypes.PrimaryWeapon:
                CameraMotion.Instance.Shake(1);
                break;
            case ItemTypes.SecondaryWeapon:
                // Secondary weapons above 60 rounds per minute shake the camera as primaries do.
                // Slower ones give an upward kick instead.
                if (this.FirearmSetting.FrequencyPerMin > 60)
                {
                    CameraMotion.Instance.Shake(1);
                }
                else
                {
                    CameraMotion.Instance.Uplift();
                }
                break;
        }
    }

    public override void ShowWeapon(bool b)
    {
        base.ShowWeapon(b);
        if (b && this.FirearmSetting != null)
        {
            RefreshAmmoUI();
        }
    }

    public void SendOnFireMsg(bool fire = true)
    {
        // The value sent is fire AND Firing, so passing false reports not firing whatever the
        // trigger state.
        Messenger.Broadcast<bool>("OnFire", fire && this.Firing);
    }
}
