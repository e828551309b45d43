/*
 * Tracks one shared lock-on target for the first-person camera in static fields, so any code can
 * call Lock, Unlock or LookAtAlly without holding an instance. Lock records the target, the aim
 * point (body or head) and whether the lock image shows, then broadcasts "LockTarget". The
 * component instance wires player-state and enemy-death events to release or switch the lock.
 * Looking at an ally is a special lock: while it is on, auto-tracking is paused, the gaming UI is
 * hidden and only a forced Unlock releases it.
 */
using UnityEngine;

public class FPSCameraLockTarget : MonoBehaviour {

	public enum Type
	{
		Null	= 0,
		Body    = 1,    // 角色準心
		Head    = 2,    // 玩家準心(一人稱)
	}

    private static AgentAI _lockTarget = null;
    private static Type _lockType = Type.Null;
	private static bool _showLockImage = false;
	
	private static bool _isLookAtAlly = false;

    public static Type LockType
    {
        get 
		{
			// A destroyed or dead target reads as Null even while _lockType is still set, so
			// IsLocking turns false as soon as the target dies.
			if (_lockType != Type.Null && _lockTarget != null && _lockTarget.IsAlive)
			{
				return _lockType;
			}

			return Type.Null;
		}
    }

    public static Vector3 LockPosition
    {
        get 
        {
            // Reads the stored type directly, without the alive check that LockType makes; a Null
            // type gives Vector3.zero.
            switch (_lockType)
            {
                case Type.Body: return _lockTarget.BodyPosition;
                case Type.Head: return _lockTarget.HeadPosition;
            }

            return Vector3.zero;
        }
    }
	
	public static bool ShowLockImage
	{
		get { return _lockType != Type.Null && _showLockImage; }
	}

	public static bool IsLocking
	{
		get { return (LockType != Type.Null); }
	}

	public static bool IsLookAtAlly
	{
		get { return _isLookAtAlly; }
		// Every change is broadcast as "OnLookAtSomeone" with the new value.
		private set 
		{
			_isLookAtAlly = value;
			Messenger.Broadcast("OnLookAtSomeone", value);
		}
	}
	
	void Awake()
	{
		PlayerStateMonitor.OnPlayerStateChanged += OnPlayerStateChanged;
		AgentEnemy.OnEnemyDead += OnEnemyDead;
	}

	void Start () 
    {
		// The fields are static and outlive earlier instances, so a forced unlock here starts each
		// instance from a cleared state.
		Unlock (true);
	}

	void OnDestroy()
	{
		PlayerStateMonitor.OnPlayerStateChanged -= OnPlayerStateChanged;
		AgentEnemy.OnEnemyDead -= OnEnemyDead;
	}

	/// <summary>
	/// 鎖定目標
	/// </summary>
	/// <returns><c>true</c>, if the target if lock successfully.</returns>
	/// <param name="target"></param>
	public static bool Lock(AgentAI target, Type type = Type.Body, bool noLockImage = false)
    {
        if (!target) return false;

        _lockTarget = target;
        _lockType = type;
		_showLockImage = !noLockImage;
        Messenger.Broadcast("LockTarget", true);

        return true;
	}

    /// <summary>
    /// 解除鎖定目標 -- 是否強制?
    /// </summary>
	/// <param name="force">force or not.</param>
	public static void Unlock(bool force = false)
    {
		// While an ally is being looked at, a non-forced call does nothing; a forced call also
		// undoes LookAtAlly's pause and hidden UI.
		if (force || !IsLookAtAlly)
		{
			if (IsLookAtAlly)
			{
				IsLookAtAlly = false;
				AutoTrackingEnemy.Instance.Pause(false);
				SetGamingUi(true);
			}

	        if (_lockTarget)
	        {
	            _lockTarget = null;
	            _lockType = Type.Null;
	            Messenger.Broadcast("LockTarget", false);
	        }
		}
    }
	
	public static void LookAtAlly(AgentAlly ally)
	{
		if (IsLookAtAlly) { return; }
		// Locks on the body with no lock image; a missing ally leaves the state untouched.
		if (!Lock(ally, noLockImage:true)) { return; }

		AutoTrackingEnemy.Instance.Pause(true);
		IsLookAtAlly = true;
		SetGamingUi(false);
	}

	private void OnPlayerStateChanged(PlayerState previous)
	{
        // Leaving the standing state drops a body lock, but the call is ignored during an ally
        // look.
        if (PlayerController.PlayerState != PlayerState.StandUp &&
			_lockType == Type.Body)
		{
            Unlock(false);
		}

        if (previous == PlayerState.Crouch)
        {
            if (PlayerController.PlayerState == PlayerState.StandUp)
            {
                // Going from crouch to standing locks the head of the crosshair's closest target;
                // Lock refuses a missing target.
                Lock(UGuiCrossHair.ClosestTarget, Type.Head, false);
            }   
        }
        else
        {
            // Any change that is not from crouch drops a head lock.
            if (_lockType == Type.Head)
            {
                Unlock(false);
            }
        }		
	}

    private void OnEnemyDead(AgentEnemy enemy)
    {
        if (enemy == _lockTarget)
        {
            Unlock(true);
        }
    }

    public static void SetGamingUi(bool isShow)
	{
		// Skips silently when the manager, its UI manager or the gaming UI is missing.
		if (!GamingManager.Instance || 
			!GamingManager.Instance.UIManager || 
			!GamingManager.Instance.UIManager.Gaming) { return; }

		GamingManager.Instance.UIManager.Gaming.alpha = isShow ? 1 : 0;
		GamingManager.Instance.UIManager.Gaming.blocksRaycasts = isShow;
	}
}
