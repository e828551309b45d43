/*
 * Local player controller for PVP. Awake spawns the player from the equipped armor's "_pvpPlayer"
 * prefab, caches its components, publishes the weapon controller through the static WeaponsCtrl
 * and subscribes to player-state changes. On each state change the player moves between a crouched
 * pose and an "Aim" pivot. While standing, each frame raycasts from the camera to find AimPoint.
 * Once weapons are ready, Fire and Crouch read the cross-platform buttons.
 */
using UnityEngine;
using DG.Tweening;
using UnityStandardAssets.CrossPlatformInput;

public class PVPPlayerController : PlayerController
{
    public static PVPMinePlayerWeaponController WeaponsCtrl { get; private set; }

    private static PlayerController _instance;

    protected override void Awake()
    {
        FPSCamera = GetComponentInChildren<CameraController>().GetComponentInChildren<Camera>();

        fpsCamera = FPSCamera.transform;

        aim = new GameObject("Aim").transform;
        player = DrawPlayer().transform;

        Player = player.GetComponent<AgentPlayer>();

        WeaponsCtrl = player.GetComponent<PVPMinePlayerWeaponController>();

        animator = player.GetComponent<Animator>();

        CachePlayer();

        PlayerStateMonitor.OnPlayerStateChanged += OnPlayerStateChanged;
        Instance = this;
    }

    protected override GameObject DrawPlayer()
    {
        var model = ItemsDataBase.Instance.GetEquipedArmor();
        GameObject PlayerPre = Resources.Load<GameObject>(model.Setting.PrefabPath + "_pvpPlayer");
        var go = GameObjectUtils.Instantiate(PlayerPre);
        go.tag = "Player";
        go.SetActive(true);

        go.GetComponent<AgentPlayer>().Init(model);
        return go;
    }

    protected override void Start()
    {
        // Overrides the base Start. The added component places the player at a random PlayerA
        // spawn point in its own Awake.
        player.gameObject.AddComponent<PVPPlayerPositionController>();
    }

    protected override void ChangeAim(PlayerState previous)
    {
        // Leaving Running or Default caches the player's pose before the aim pivot takes over, and
        // a change out of Default stops there.
        if (previous == PlayerState.Running || previous == PlayerState.Default)
        {
            CachePlayer();
        }
        if (previous == PlayerState.Default)
        {
            return;
        }

        // Tweens are tagged with this controller, so a new state change cancels any tween still
        // running.
        DOTween.Kill(this);
        if (PlayerState == PlayerState.Crouch)
        {
            aim.DetachChildren();

            player.position = playerPosition;

            player.DORotate(playerEulerAngles, playerRotateDuration).SetEase(Ease.Linear).SetId(this).Play();
        }

        // Raycasting stays off while a tween runs. It resumes only when the stand-up tween
        // completes and the player is parented under the aim pivot.
        isRaycasting = false;
        if (PlayerState == PlayerState.StandUp)
        {
            // The x rotation is dropped, so the pivot turns only around y and z.
            var fix = new Vector3(0, playerEulerAngles.y, playerEulerAngles.z);
            aim.position = playerPosition + Vector3.up * aimPositionFix;
            aim.DORotate(fix, playerRotateDuration).SetEase(Ease.Linear).SetId(this).Play().OnComplete(() =>
            {
                player.SetParent(aim);
                isRaycasting = true;
            });
        }
    }

    protected override void Update()
    {
        if (isRaycasting)
        {
            Raycast();
        }

        if (WeaponsCtrl.IsReady)
        {
            Fire();
            Crouch();
        }
    }

    protected override void Raycast()
    {
        Vector3 start = fpsCamera.position;
        Vector3 direction = fpsCamera.TransformDirection(Vector3.forward);
        
        // Range is 0 until weapons are ready. Example: a range of 50 puts lookPoint 50 units ahead
        // of the camera.
        float range = WeaponsCtrl.GetRange();
        var dis = direction * range;
        lookPoint = start + dis;

        if (FPSCameraLockTarget.IsLocking)
        {
            AimPoint = FPSCameraLockTarget.LockPosition;
        }
        else
        {
            RaycastHit hit = new RaycastHit();
            int mask = 1 << Layer.Door;
            mask = ~mask;
            Physics.Raycast(start, dis, out hit, range, mask);
            // The Door layer is excluded from the ray, and a miss leaves AimPoint at lookPoint.
            AimPoint = hit.collider == null ? lookPoint : hit.point;
        }

        DEBUG.DrawLine(start, AimPoint, Color.yellow);
        DEBUG.DrawLine(WeaponsCtrl.ActiveWeapon.Weapon.FirePoint.position, AimPoint, Color.red);
    }

    protected override void Fire()
    {
        if (CrossPlatformInputManager.GetButton("Fire"))
        {
            if (PlayerState == PlayerState.StandUp)
            {
                float activeAction = animator.GetFloat(GlobalKeys.ANIMATOR_HASH_ATTACK_PROGRESS);
                // Firing starts only once the attack animation is almost complete, above 0.98
                // progress.
                if (activeAction > 0.98f)
                {
                    WeaponsCtrl.ActiveWeapon.Firing = true;
                }
            }
            else
            {
                WeaponsCtrl.ActiveWeapon.Firing = false;

                // Holding Fire while crouched stands the player up unless the weapon is reloading,
                // and firing stays off for that frame.
                if (PlayerState == PlayerState.Crouch && !WeaponsCtrl.ActiveWeapon.Reloading)
                {
                    PlayerState = PlayerState.StandUp;
                }
            }
        }
        else
        {
            WeaponsCtrl.ActiveWeapon.Firing = false;
        }
    }

    public override void Crouch()
    {
        if (CrossPlatformInputManager.GetButtonDown("Crouch"))
        {
            if (PlayerState == PlayerState.StandUp)
            {
                PlayerState = PlayerState.Crouch;
            }
            else if (PlayerState == PlayerState.Crouch && !WeaponsCtrl.ActiveWeapon.Reloading)
            {
                // Standing up is blocked while the active weapon reloads.
                PlayerState = PlayerState.StandUp;
            }
        }
    }
}
