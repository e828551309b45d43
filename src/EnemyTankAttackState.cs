/*
 * Drives a war-gear tank's attack. Each weapon is first turned toward the target in two tweened
 * steps: a yaw-only turn of the pedestal or the weapon, then a full aim of the weapon. Only after
 * both steps does the weapon fire a burst. When the current weapon's burst count is reached, the
 * weapon is tweened back to its pre-aim pose and the controller switches weapon. The aim cycle
 * then restarts, or, after the last weapon, CanExit hands control to the base exit logic. Tween
 * time scales follow TimeManager.TimeScale.
 */
using UnityEngine;
using DG.Tweening;
using Prime31.StateKit;

public class EnemyTankAttackState : EnemyAttackState
{
    private Vector3 targetPosition;
    /// <summary>
    /// Shared between the rotation steps and the reset: HorizontalRotate sets it to the target
    /// offset, VerticalRotate overwrites it with the weapon's forward before pitching, and update
    /// turns it into the reset rotation.
    /// </summary>
    private Vector3 direction;
    private Quaternion rotation;
    /// <summary>
    /// Set only by EndRotate after both tweens finish; update fires only while it is true and
    /// clears it when moving to the next weapon.
    /// </summary>
    private bool isRotatedToTarget;

    private EnemyWarGearWeaponController _etwc;
    private Tween lookTween1;
    private Tween lookTween2;
    private Tween resetTween;

    private Transform rotateTransform;

    /// <summary>
    /// Speeds for SetSpeedBased rotation tweens, so degrees per second, indexed by
    /// CurrentWeaponIndex; only indices 0 and 1 have entries.
    /// </summary>
    private float[] weaponRotateSpeed = new float[]{40,80};

	public EnemyTankAttackState()
	{
	}

    public override void onInitialized()
    {
        base.onInitialized();
        if (_ewc != null)
        {
            // The cast yields null when _ewc is another controller type; HorizontalRotate checks
            // for that before turning.
            _etwc = _ewc as EnemyWarGearWeaponController;
        }
    }

    public override void begin()
    {
        base.begin();
        isRotatedToTarget = false;
        // Applies the current time scale at once, then follows later changes until end
        // unsubscribes.
        OnTimeScaleChange();
        TimeManager.Callback += OnTimeScaleChange;
    }

    public override void end()
    {
        base.end();
        lookTween1 = null;
        // Must mirror the subscription in begin so an inactive state stops receiving time-scale
        // callbacks.
        TimeManager.Callback -= OnTimeScaleChange;
    }

    private void OnTimeScaleChange(){
        // Only the horizontal tween is rescaled here; the vertical and reset tweens keep the scale
        // they were created with.
        if(lookTween1 != null && lookTween1.IsActive())
        {
            lookTween1.timeScale = TimeManager.TimeScale;
        }
    }
    
    public override void update(float deltaTime)
    {
        if (CanExit)
        {
            PrepareToExitThisStatus(deltaTime);
        }
        else
        {
            targetPosition = CurrentAttackTarget.BodyPoint.position;

            // The fire-time gate also holds back aiming, so a new turn waits out the previous
            // shot's interval.
            if (NextAllowedFireTime < TimeManager.GameTime)
            {
                if (!isRotatedToTarget)
                {
                    // A new horizontal turn starts only when neither tween is running; the OnKill
                    // handlers null the fields, so finished tweens read as null.
                    if (lookTween1 == null || !lookTween1.IsPlaying())
                    {
                        if (lookTween2 == null || !lookTween2.IsPlaying())
                        {
                            HorizontalRotate();
                        }
                    }
                }
                else
                {
                    // Each shot adds one attack frequency to the last allowed time. For example,
                    // with frequency 0.5 and a burst of three, the shots fall about 0, 0.5 and 1.0
                    // seconds after aiming ends.
                    if (AttackCount < _ewc.CurrentAttackCount())
                    {
                        _context.AiComponet.StartForceFire(targetPosition);
                        NextAllowedFireTime += _context.AiComponet.AISetting.CurrentAttackFrequency;
                        AttackCount++;
                    }
                    else
                    {
                        //Stop firing and reload
                        _context.AiComponet.StopForceFire();

                        // direction holds the weapon's forward from before VerticalRotate, so this
                        // rotation returns the weapon to its yaw-only pose.
                        rotation = Quaternion.LookRotation(direction);
                        // After the last weapon the state only waits to exit; otherwise it resets
                        // the burst and re-aims with the next weapon.
                        if (_etwc.IsLastWeapon())
                        {
                            //need to set the rotation before _etwc ChangeWeapon()
                            resetTween = _etwc.CurrentWeaponTransform().DORotate(rotation.eulerAngles, weaponRotateSpeed[_etwc.CurrentWeaponIndex]).SetSpeedBased().OnKill(()=>{resetTween = null;});
                            resetTween.timeScale = TimeManager.TimeScale;
                            _etwc.ChangeWeapon();
                            CanExit = true;
                        }
                        else
                        {
                            resetTween = _etwc.CurrentWeaponTransform().DORotate(rotation.eulerAngles, weaponRotateSpeed[_etwc.CurrentWeaponIndex]).SetSpeedBased().OnKill(()=>{resetTween = null;});
                            resetTween.timeScale = TimeManager.TimeScale;
                            _etwc.ChangeWeapon();

                            AttackCount = 0;  

                            isRotatedToTarget = false;
                            // Resetting to now lets the next update start aiming at once instead
                            // of waiting out the burst interval.
                            NextAllowedFireTime = TimeManager.GameTime;
                        }
                    }
                }
            }
        }
    }

    private void HorizontalRotate()
    {
        if (_etwc != null)
        {
            // Weapons named with the Primary prefix turn the pedestal, and Secondary ones turn
            // themselves. With neither prefix, rotateTransform keeps its previous value.
            if (_etwc.CurrentWeaponTransform().name.StartsWith("Primary"))
            {
                rotateTransform = _etwc.PedestalTransform();
            }
            else if (_etwc.CurrentWeaponTransform().name.StartsWith("Secondary"))
            {
                rotateTransform = _etwc.CurrentWeaponTransform();
            }
            
            direction = targetPosition - rotateTransform.position;
            // Zeroing y keeps this first turn to yaw only; pitch is added by VerticalRotate.
            rotation = Quaternion.LookRotation(new Vector3(direction.x, 0f, direction.z));
            // OnComplete chains into VerticalRotate, so the two turns always run in sequence.
            lookTween1 = rotateTransform.DORotate(rotation.eulerAngles, weaponRotateSpeed[_etwc.CurrentWeaponIndex]).SetSpeedBased().OnComplete(VerticalRotate)
                .OnKill(()=>{lookTween1 = null;});
            lookTween1.timeScale = TimeManager.TimeScale;
        }
    }

    private void VerticalRotate()
    {
        direction = targetPosition - _etwc.CurrentWeaponTransform().position;
        rotation = Quaternion.LookRotation(direction);
        // Saved for the reset in update: the forward before pitching is the pose the weapon goes
        // back to after its burst.
        direction = _etwc.CurrentWeaponTransform().forward;
        // Completion calls EndRotate, which unlocks firing.
        lookTween2 = _etwc.CurrentWeaponTransform().DORotate(rotation.eulerAngles, weaponRotateSpeed[_etwc.CurrentWeaponIndex]).SetSpeedBased().OnComplete(EndRotate)
            .OnKill(()=>{lookTween2 = null;});
        lookTween2.timeScale = TimeManager.TimeScale;
    }

    private void EndRotate()
    {
        isRotatedToTarget = true;
        // Setting the fire time to now lets the first shot go on the next update.
        NextAllowedFireTime = TimeManager.GameTime;
    }

}
