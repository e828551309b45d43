using System;
using DG.Tweening;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The local player in a level: spawns the player model of the equipped armor, aims along the FPS
/// camera, fires while "Fire" is held (standing) and crouches or stands on "Crouch". Standing puts
/// the player on an aim pivot that turns with the camera; crouching takes it back to cover.
/// </summary>
public class PlayerController : MonoBehaviour
{
	public static PlayerController Instance { get; protected set; }
	public static AgentPlayer Player { get; protected set; }
	public static Camera FPSCamera { get; protected set; }
	public static Vector3 AimPoint { get; protected set; }
	public static PlayerWeaponsController WeaponsCtrl { get; protected set; }
	/// <summary>
	/// Set again once the player has arrived at a new control point.
	/// </summary>
	public static bool CanChangePreset { get; set; }
	public static event Action OnStandUp;

	private static PlayerState _playerState;

	/// <summary>
	/// Each change is reported through PlayerStateMonitor with the previous state.
	/// </summary>
	public static PlayerState PlayerState
	{
		get { return _playerState; }
		set
		{
			if (_playerState != value)
			{
				PlayerState previous = _playerState;
				_playerState = value;
				PlayerStateMonitor.Broadcast(previous);
			}
		}
	}

	public float playerRotateDuration = 0.2f;
	public float aimPositionFix = 1.5f;

	protected Transform fpsCamera;
	protected Transform aim;
	protected Transform player;
	protected Animator animator;
	protected Vector3 playerPosition;
	protected Vector3 playerEulerAngles;
	protected Vector3 lookPoint;
	protected bool isRaycasting;

	public PlayerState m_PlayerState { get { return PlayerState; } }
	public AgentPlayer m_Player { get { return Player; } }
	public PlayerWeaponsController m_WeaponsCtrl { get { return WeaponsCtrl; } }

	public Vector3 FPSCameraPoint
	{
		get { return fpsCamera.position; }
	}

	protected virtual void Awake()
	{
		Instance = this;
		_playerState = PlayerState.Default;
		FPSCamera = GetComponentInChildren<CameraController>().GetComponentInChildren<Camera>();
		fpsCamera = FPSCamera.transform;

		aim = new GameObject("Aim").transform;
		player = DrawPlayer().transform;
		Player = player.GetComponent<AgentPlayer>();
		WeaponsCtrl = player.GetComponent<PlayerWeaponsController>();
		animator = player.GetComponent<Animator>();

		CachePlayer();

		PlayerStateMonitor.OnPlayerStateChanged += OnPlayerStateChanged;
	}

	protected virtual void OnDestroy()
	{
		PlayerStateMonitor.OnPlayerStateChanged -= OnPlayerStateChanged;
	}

	protected virtual GameObject DrawPlayer()
	{
		var model = ItemsDataBase.Instance.GetEquipedArmor();
		var go = GameObjectUtils.Instantiate(Resources.Load<GameObject>(model.Setting.PrefabPath));
		go.tag = "Player";
		go.SetActive(true);

		go.GetComponent<AgentPlayer>().Init(model);
		return go;
	}

	protected virtual void Start()
	{
		if (!player.GetComponent<PlayerPositionController>())
		{
			player.gameObject.AddComponent<PlayerPositionController>();
		}
	}

	/// <summary>
	/// Remembers the cover pose the player returns to when crouching.
	/// </summary>
	protected void CachePlayer()
	{
		playerPosition = player.position;
		playerEulerAngles = player.eulerAngles;
	}

	protected void OnPlayerStateChanged(PlayerState previous)
	{
		ChangeAim(previous);
		if (PlayerState == PlayerState.StandUp && OnStandUp != null)
		{
			OnStandUp();
		}
	}

	protected virtual void ChangeAim(PlayerState previous)
	{
		if (previous == PlayerState.Running || previous == PlayerState.Default)
		{
			CachePlayer();
		}
		if (previous == PlayerState.Default)
		{
			return;
		}

		// Earlier turns tagged with this controller are killed so overlapping changes do not fight.
		DOTween.Kill(this);
		if (PlayerState == PlayerState.Crouch)
		{
			aim.DetachChildren();
			player.position = playerPosition;
			player.DORotate(playerEulerAngles, playerRotateDuration).SetEase(Ease.Linear).SetId(this).Play();
		}

		isRaycasting = false;
		if (PlayerState == PlayerState.StandUp)
		{
			var fix = new Vector3(0, playerEulerAngles.y, playerEulerAngles.z);
			aim.position = playerPosition + Vector3.up * aimPositionFix;
			aim.DORotate(fix, playerRotateDuration).SetEase(Ease.Linear).SetId(this).Play().OnComplete(() =>
			{
				player.SetParent(aim);
				isRaycasting = true;
			});
		}
	}

	protected virtual void Update()
	{
		if (isRaycasting)
		{
			Raycast();
		}

		// Input is ignored until all weapons are ready.
		if (WeaponsCtrl.IsReady)
		{
			Fire();
			Crouch();
		}
	}

	/// <summary>
	/// Aims at what the camera's centre ray hits within the weapon's range (doors excluded), or
	/// at the end of that range; a camera lock overrides it.
	/// </summary>
	protected virtual void Raycast()
	{
		Vector3 start = fpsCamera.position;
		Vector3 direction = fpsCamera.TransformDirection(Vector3.forward);
		float range = WeaponsCtrl.GetRange();
		lookPoint = start + direction * range;

		if (FPSCameraLockTarget.IsLocking)
		{
			AimPoint = FPSCameraLockTarget.LockPosition;
		}
		else
		{
			RaycastHit hit;
			AimPoint = Physics.Raycast(start, direction, out hit, range, ~(1 << Layer.Door)) ? hit.point : lookPoint;
		}
	}

	/// <summary>
	/// Holding "Fire" while crouched stands the player up (unless reloading); standing, the weapon
	/// fires once the raise animation is nearly done.
	/// </summary>
	protected virtual void Fire()
	{
		if (CrossPlatformInputManager.GetButton("Fire"))
		{
			if (PlayerState == PlayerState.StandUp)
			{
				if (animator.GetFloat(GlobalKeys.ANIMATOR_HASH_ATTACK_PROGRESS) > 0.98f)
				{
					WeaponsCtrl.ActiveWeapon.Firing = true;
				}
			}
			else
			{
				WeaponsCtrl.ActiveWeapon.Firing = false;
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

	public virtual void Crouch()
	{
		if (CrossPlatformInputManager.GetButtonDown("Crouch"))
		{
			if (PlayerState == PlayerState.StandUp)
			{
				PlayerState = PlayerState.Crouch;
			}
			else if (PlayerState == PlayerState.Crouch && !WeaponsCtrl.ActiveWeapon.Reloading)
			{
				PlayerState = PlayerState.StandUp;
			}
		}
	}

	/// <summary>
	/// Stops firing, as when the fire button is released.
	/// </summary>
	public void OnFireButtonClickEnd()
	{
		if (WeaponsCtrl && WeaponsCtrl.IsReady)
		{
			WeaponsCtrl.ActiveWeapon.Firing = false;
		}
	}
}
