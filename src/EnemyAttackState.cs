using UnityEngine;

/// <summary>
/// Attack with the weapon order of the enemy's setting: each weapon fires its AttackCounts shots,
/// one per attack frequency, then the weapon changes; after the last weapon of the order the state
/// leaves for thinking.
/// </summary>
public class EnemyAttackState : AIAttackState
{
    protected EnemyWeaponController _ewc;

    public EnemyAttackState()
    {
    }

    public override void onInitialized()
    {
        base.onInitialized();
        _ewc = _context.GetComponent<EnemyWeaponController>();
    }

    public override void update(float deltaTime)
    {
        if (CanExit)
        {
            PrepareToExitThisStatus(deltaTime);
            return;
        }
        // Waits for a target to aim at and for the weapons to be loaded.
        if (!AimAtTarget() || _ewc == null || !_ewc.IsReady)
        {
            return;
        }
        if (NextAllowedFireTime < TimeManager.GameTime)
        {
            if (AttackCount < _ewc.CurrentAttackCount())
            {
                _context.AiComponet.StartForceFire(attackPosition);
                NextAllowedFireTime = TimeManager.GameTime + _context.AiComponet.AISetting.CurrentAttackFrequency;
                AttackCount++;
            }
            else
            {
                _context.AiComponet.StopForceFire();
                // The weapon changes either way; after the last one of the order the state leaves.
                CanExit = _ewc.IsLastWeapon();
                _ewc.ChangeWeapon();
                if (!CanExit)
                {
                    // The next weapon of the order gets its own preparation time.
                    AttackCount = 0;
                    NextAllowedFireTime = TimeManager.GameTime + _context.AiComponet.AISetting.AttackPreparation;
                }
            }
        }
    }
}
