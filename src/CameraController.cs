/*
 * Turns a pivot-based camera rig that follows a target, using mouse axes, a face-target-forward
 * mode and a lock-on target. Update runs a one-time Reset and snap once Target exists, then calls
 * HandleRotationMovement every frame. FollowTarget eases the rig's position after that first
 * frame. Yaw lives in m_LookAngle on the rig and tilt in m_TiltAngle on the pivot. CalcRotate
 * turns them into target rotations, and DoRotate applies those by slerp, by a rate-limited slerp
 * or by snapping. The "MoveForward" and "LockTarget" messages set the flags that steer this path.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class CameraController : UnityStandardAssets.Cameras.PivotBasedCameraRig
{
    [SerializeField]
    private float m_MoveSpeed = 1f;
    [SerializeField, Range(0f, 10f)]
    private float m_TurnSpeed = 1.5f;
    [SerializeField]
    private float m_TurnSmoothing = 0.1f;
    public bool noTurnSmoothing;
    [SerializeField]
    private float m_TiltMax = 75f;
    /// <summary>
    /// Stored as a positive magnitude, so the tilt clamp range is -m_TiltMin..m_TiltMax, for
    /// example -45..75 with the defaults.
    /// </summary>
    [SerializeField]
    private float m_TiltMin = 45f;
    [SerializeField]
    private float m_TurnMax = 75f;
    [SerializeField]
    private float m_TurnMin = 45f;
    public float lockingTurnRatio = 3f;

    private float m_LookAngle;
    private float m_TiltAngle;
    private Vector3 m_PivotEulers;
    private Quaternion m_PivotTargetRot;
    private Quaternion m_TransformTargetRot;
    private bool lookTargetForward;
    private bool doTurnSmoothing;
    private bool isReady;
    private bool isLocking;

    private float _slipSpeed = 1f;
    /// <summary>
    /// While locking, the smoothing rate is multiplied by lockingTurnRatio, for example 0.1 * 3 =
    /// 0.3, so the turn toward the lock target is faster. DoRotate clears isLocking once both
    /// rotations reach their targets.
    /// </summary>
    private float turnSmoothing
    {
        get
        {
            return m_TurnSmoothing * (isLocking ? lockingTurnRatio : 1);
        }
    }

    public float TiltMax
    {
        set { m_TiltMax = value; }
    }
    public float TiltMin
    {
        // Min setters store the negated value, so callers pass the signed minimum (e.g. -45 is
        // stored as 45) and the clamp range becomes -m_TiltMin..m_TiltMax, here -45..max.
        set { m_TiltMin = -value; }
    }
    public float TurnMax
    {
        set { m_TurnMax = value; }
    }
    public float TurnMin
    {
        // Same sign convention as TiltMin: the yaw clamp range is -m_TurnMin..m_TurnMax.
        set { m_TurnMin = -value; }
    }

    /// <summary>
    /// Cleared at the start of each HandleRotationMovement and set when either mouse axis is
    /// nonzero. DoRotate reads it to pick the rate-limited branch.
    /// </summary>
    public static bool IsMouseMove { get; private set; }

    public static bool NoClamp { get; set; }

    protected override void Awake()
    {
        base.Awake();

        // Only the x tilt changes later; the y and z of the pivot's starting euler angles are kept
        // by CalcRotate.
        m_PivotEulers = m_Pivot.rotation.eulerAngles;
        m_PivotTargetRot = m_Pivot.transform.localRotation;
        m_TransformTargetRot = transform.localRotation;

        Messenger.AddListener<bool>("MoveForward", LookTargetForward);
        Messenger.MarkAsPermanent("MoveForward");

        Messenger.AddListener<bool>("LockTarget", LockTarget);
        Messenger.MarkAsPermanent("LockTarget");
    }

    void OnDestroy()
    {
        Messenger.RemoveListener<bool>("MoveForward", LookTargetForward);
        Messenger.RemoveListener<bool>("LockTarget", LockTarget);
    }

    protected void Update()
    {
        // On the first frame with a Target, DoRotate(false) snaps to the Reset angles because
        // IsMouseMove is still false. isReady then lets FollowTarget run.
        if (!isReady && Target)
        {
            Reset();
            DoRotate(false);
            isReady = true;
        }
        else
        {
            HandleRotationMovement();
        }
    }


    protected override void FollowTarget(float deltaTime)
    {
        if (isReady == false) return;
        if (m_Target == null) return;

        // Move the rig towards target position.
        transform.position = Vector3.Lerp(transform.position, m_Target.position, deltaTime * m_MoveSpeed);
    }

    private float _cacheX;
    private float _cacheY;
    private bool _waitForward;

    private void HandleRotationMovement()
    {
        // Rotation is frozen while the game is paused (timeScale 0) or while IsLastEnemy is true.
        if (Time.timeScale < float.Epsilon || WaveManager.Instance.IsLastEnemy)
            return;

        //get input axes.
        IsMouseMove = false;
        doTurnSmoothing = true;

        if (lookTargetForward)
        {
            // Re-aims at the target's facing on every frame while this mode is on.
            lookRotation(Target.forward);
            DoRotate(m_TurnSmoothing > 0 && doTurnSmoothing && isReady);
        }
        else
        {
            // y holds the horizontal mouse axis (yaw) and x the vertical one (tilt).
            float y = CrossPlatformInputManager.GetAxis("Mouse X");
            float x = CrossPlatformInputManager.GetAxis("Mouse Y");
            IsMouseMove = new Vector2(y, x) != Vector2.zero;

            // Mouse input is ignored while looking at an ally or while auto-tracking. Any accepted
            // mouse move breaks the lock and cancels _waitForward.
            if (IsMouseMove && !FPSCameraLockTarget.IsLookAtAlly && !AutoTrackingEnemy.IsTracking)
            {
                doTurnSmoothing = !noTurnSmoothing;
                _waitForward = false;

                if (FPSCameraLockTarget.IsLocking)
                {
                    FPSCameraLockTarget.Unlock();
                }

                if (PlayerController.PlayerState == PlayerState.StandUp)
                {
                    // Input is halved while the player is standing up.
                    y *= 0.5f;
                    x *= 0.5f;
                }

                // Averages the new input with the previous smoothed value: a new value of 1 with a
                // cache of 0 gives 0.5.
                y -= (y - _cacheX) * 0.5f;
                x -= (x - _cacheY) * 0.5f;
                _cacheX = y;
                _cacheY = x;

                m_LookAngle = m_TransformTargetRot.eulerAngles.y;
                // Euler x lies in 0..360; values of 90 or more map to negatives, so 350 becomes
                // -10.
                m_TiltAngle = m_PivotTargetRot.eulerAngles.x >= 90 ? m_PivotTargetRot.eulerAngles.x - 360 : m_PivotTargetRot.eulerAngles.x;

                float angle1 = 0;
                float angle2 = 0;
                // With the defaults (TurnMax 75, TurnMin 45) and a yaw of 200: the first loop
                // leaves 200 unchanged. The second gives angle1 = -160 and then 200. Because 125 >
                // 115, -160 is kept and then clamped to -45.
                while (m_LookAngle > m_TurnMax)
                {
                    m_LookAngle -= 360;
                }
                while (-m_TurnMin > m_LookAngle)
                {
                    angle1 = m_LookAngle;
                    m_LookAngle += 360;
                    angle2 = m_LookAngle;
                }

                //選小弧度的移動，比較不會有瞬間旋轉的現象而影響體驗。
                if (m_LookAngle > m_TurnMax)
                {
                    //有時候因為限制死被環繞一圈的角度還要處理，故判斷一下比較兩邊弧度哪邊效果較佳
                    m_LookAngle = (angle2 - m_TurnMax) < (-m_TurnMin - angle1) ? angle2 : angle1;
                }

                // The clamp comes before the input is added, so the result can pass a limit by one
                // frame's input. The next frame clamps it again.
                m_LookAngle = Mathf.Clamp(m_LookAngle, -m_TurnMin, m_TurnMax);
                m_TiltAngle = Mathf.Clamp(m_TiltAngle, -m_TiltMin, m_TiltMax);

                m_LookAngle = m_LookAngle + y * m_TurnSpeed;
                // Tilt subtracts the vertical input, because a smaller euler x pitches the camera
                // upward.
                m_TiltAngle = m_TiltAngle - x * m_TurnSpeed;

                DoRotate(m_TurnSmoothing > 0 && doTurnSmoothing && isReady);
            }
            else
            {
                if (FPSCameraLockTarget.IsLocking)
                {
                    // Without an active LockTarget(true) the view snaps onto the lock point. While
                    // isLocking is true it slerps there at the faster locking rate.
                    if (!isLocking) doTurnSmoothing = false;
                    lookRotation(FPSCameraLockTarget.LockPosition - m_Cam.position);
                    DoRotate(m_TurnSmoothing > 0 && doTurnSmoothing && isReady);
                }

                // Set by LookTargetForward; it keeps easing toward the last angles after a mode
                // change until the mouse moves again.
                if (_waitForward)
                {
                    DoRotate(m_TurnSmoothing > 0 && doTurnSmoothing && isReady);
                }
            }
        }
    }

    /// <summary>
    /// Converts a direction into yaw and tilt within -180..180, so a euler y of 270 becomes -90.
    /// </summary>
    private void lookRotation(Vector3 forward)
    {
        var euler = Quaternion.LookRotation(forward).eulerAngles;
        m_LookAngle = euler.y;
        m_TiltAngle = euler.x;
        if (m_LookAngle > 180)
            m_LookAngle -= 360;
        if (m_LookAngle < -180)
            m_LookAngle += 360;

        if (m_TiltAngle > 180)
            m_TiltAngle -= 360;
        if (m_TiltAngle < -180)
            m_TiltAngle += 360;
    }

    private void CalcRotate()
    {
        m_TransformTargetRot = Quaternion.Euler(0f, m_LookAngle, 0f);
        m_PivotTargetRot = Quaternion.Euler(m_TiltAngle, m_PivotEulers.y, m_PivotEulers.z);
    }

    private void DoRotate(bool isSmoothing)
    {
        CalcRotate();

        if (isSmoothing)
        {
            m_Pivot.localRotation = Quaternion.Slerp(m_Pivot.localRotation, m_PivotTargetRot, turnSmoothing * Time.deltaTime);
            transform.localRotation = Quaternion.Slerp(transform.localRotation, m_TransformTargetRot, turnSmoothing * Time.deltaTime);
        }
        else if (IsMouseMove)
        {
            // check if angle between pivot's local rotation and target is too small to slerp on and between transform
            // and target by checking first one.
            // If it is too small we set rotation directly.
            var angle = Quaternion.Angle(m_Pivot.localRotation, m_PivotTargetRot);
            var deltaSlerpAngle = turnSmoothing * Time.deltaTime * 10;// magic number, it dependent on "turnSmoothing" and test 10 is a value could slerp

            if (angle <= deltaSlerpAngle)
            {
                m_Pivot.localRotation = m_PivotTargetRot;
                transform.localRotation = m_TransformTargetRot;
            }
            else
            {
                // Limits each frame to about deltaSlerpAngle degrees. With turnSmoothing 0.1 and
                // deltaTime 0.02 that is 0.02 degrees, so a 1-degree gap gives t = 0.02.
                _slipSpeed = deltaSlerpAngle / angle;
                m_Pivot.localRotation = Quaternion.Slerp(m_Pivot.localRotation, m_PivotTargetRot, _slipSpeed);
                transform.localRotation = Quaternion.Slerp(transform.localRotation, m_TransformTargetRot, _slipSpeed);
            }
        }
        else
        {
            m_Pivot.localRotation = m_PivotTargetRot;
            transform.localRotation = m_TransformTargetRot;
        }

        // Exact equality is reached after a snap or once the slerp lands on the target, and that
        // ends the locking phase.
        if (isLocking && m_Pivot.localRotation == m_PivotTargetRot && transform.localRotation == m_TransformTargetRot)
        {
            isLocking = false;
        }
    }

    private void Reset()
    {
        // Aims at the middle of both ranges; with the defaults the yaw is (-45 + 75) / 2 = 15. The
        // caller applies it through DoRotate.
        m_LookAngle = (-m_TurnMin + m_TurnMax) / 2;
        m_TiltAngle = (-m_TiltMin + m_TiltMax) / 2;

        transform.position = Target.position;
    }

    private void LookTargetForward(bool value)
    {
        lookTargetForward = value;
        if (value)
        {
            // Facing the target's forward takes over from any lock. Turning the mode off recentres
            // the angles instead.
            FPSCameraLockTarget.Unlock();
        }
        else
        {
            Reset();
        }
        _waitForward = true;
    }

    private void LockTarget(bool value)
    {
        isLocking = value;
    }
}
