/*
 * Zombie attack state built on EnemyAttackState: begin decides by zombie type whether to attack at
 * all, and update aims and fires. The aim point is a standing fortification when the target is a
 * player or ally. It is a fixed point ahead of the zombie when the target is another zombie, and
 * otherwise the target's body. Each update turns the zombie toward that point, and shots fire only
 * once the animator's attack progress passes 0.9. After each weapon's burst the controller
 * switches weapon, and after the last one CanExit lets later updates run the exit logic.
 */
using UnityEngine;
using Prime31.StateKit;

public class ZombieAttackState : EnemyAttackState
{
    private AgentEnemyZombie _zombie;
    private Vector3 _pos;
	public ZombieAttackState()
	{
	}

    public override void onInitialized()
    {
        base.onInitialized();
        _zombie = _context as AgentEnemyZombie;
    }

	public override void begin() 
    {
        // A dead zombie skips base.begin entirely.
        if (!_zombie.IsAlive)
        {
            return;
        }
        switch ((ZombieSetting.ZombieType)_zombie.AiComponet.AISetting.Type)
        {
            case ZombieSetting.ZombieType.Warrior:
                // A warrior that cannot melee does not start an attack; it schedules a return to
                // the move state through GameManager.StartThread instead.
                if (_zombie.CanMeleeAttack())
                {
                    // Exploding warriors switch to the charging state instead of attacking.
                    if (_zombie.AiComponet.AISetting.Explosion)
                    {
                        _zombie.ChangeToAiChargingState();
                    }
                    else
                    {
                        base.begin();
                    }
                }
                else
                {
                    GameManager.StartThread(15, _context.ChangeToAiMoveState);
                }
                break;
            // Rangers always start the base attack; any other type falls out of the switch without
            // calling base.begin.
            case ZombieSetting.ZombieType.Ranger:
                base.begin();
                break;
        }
    }
	
	public override void update(float deltaTime)
	{
        // A missing target or body point forces an exit: CanExit and ExitTime 0 are set before
        // PrepareToExitThisStatus runs.
        if (CurrentAttackTarget == null || CurrentAttackTarget.BodyPoint == null)
        {
            CanExit = true;
            ExitTime = 0;
            PrepareToExitThisStatus(deltaTime);
            return;
        }
        if (CanExit)
        {
            PrepareToExitThisStatus(deltaTime);
            return;
        }
        if((CurrentAttackTarget is AgentPlayer||CurrentAttackTarget is AgentAlly)&&_zombie.CurrentFortification != null&&!_zombie.CurrentFortification.IsDestroyed)
        {
            attackPosition = _zombie.CurrentFortification.transform.position; 
        }
        else if (CurrentAttackTarget is AgentEnemyZombie)
        {
            // Vector3.zero marks _pos as unset; it is computed once, half a unit ahead of the
            // zombie's body point, then reused.
            if (_pos.Equals(Vector3.zero))
            {
                _pos = _zombie.BodyPoint.position + _zombie.transform.forward*0.5f; 
            }
            attackPosition = _pos;
        }
        else
        {
            attackPosition = CurrentAttackTarget.BodyPoint.position;    
        }
        attackDirection = attackPosition - _context.Transform.position;
        // Projecting onto the up plane keeps the turn to yaw. Lerping by 0.67 each update closes
        // roughly two thirds of the remaining turn, so a 90 degree gap shrinks to about 30, then
        // about 10.
        lookRotation  = Quaternion.LookRotation(Vector3.ProjectOnPlane(attackDirection, Vector3.up));
        _context.Transform.rotation = Quaternion.Lerp(_context.Transform.rotation, lookRotation, 0.67f);
        attackProgress = _context.Animator.GetFloat(GlobalKeys.ANIMATOR_HASH_ATTACK_PROGRESS);
        if (NextAllowedFireTime < TimeManager.GameTime)
        {
            if (AttackCount < _ewc.CurrentAttackCount())
            {
                // Until progress passes 0.9 the shoot flag stays on to drive the attack animation;
                // on firing, both run and shoot flags are cleared.
                if (attackProgress > 0.9f)//we should fire now!
                {
                    _context.AiComponet.StartForceFire(attackPosition);
                    // The next shot is timed from now plus one attack frequency, not from the
                    // previous allowed time.
                    NextAllowedFireTime = TimeManager.GameTime + _context.AiComponet.AISetting.CurrentAttackFrequency;
                    AttackCount++;
                    Animator.SetBool(GlobalKeys.ANIMATOR_HASH_RUN, false);
                    Animator.SetBool(GlobalKeys.ANIMATOR_HASH_SHOOT_ATTACK, false); 
                }
                else
                {
                    Animator.SetBool(GlobalKeys.ANIMATOR_HASH_SHOOT_ATTACK, true);
                }
            }
            else
            {
                //Stop firing and reload
                _context.AiComponet.StopForceFire();
                // The weapon switch runs at most once per burst end, because CanExit is set after
                // the last weapon.
                if (!CanExit)
                {
                    if (_ewc.IsLastWeapon())
                    {
                        _ewc.ChangeWeapon();
                        CanExit = true;
                    }
                    else
                    {
                        _ewc.ChangeWeapon();
                        AttackCount = 0;
                        // Adds one unit of game time before the next weapon may fire, with its
                        // burst count reset to zero.
                        NextAllowedFireTime++;
                    }
                }
            }
        }
	}

    /// <summary>
    /// Shots are aimed at the zombie's own CurrentAttackTarget.
    /// </summary>
    protected override com.lanbenex.Agent DoGetShootTarget()
    {
        return _zombie.CurrentAttackTarget;
    }
}
