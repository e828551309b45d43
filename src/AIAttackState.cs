using UnityEngine;
using Prime31.StateKit;
using com.lanbenex;

/// <summary>
/// Shoots at the target found on entry: waits AttackPreparation, fires the first AttackCounts
/// shots spaced by the attack frequency, then leaves for thinking after ExitTime. Whether it
/// crouches, stands or keeps down without shooting comes from the AI component's view of the
/// target.
/// </summary>
public class AIAttackState : SKState<AgentAI>
{
    public enum AttackStatus
    {
        Crouch,
        Stand,
        Hide
    }

    /// <summary>
    /// Seconds between the last shot and the change to thinking.
    /// </summary>
    protected const float EXIT_DELAY = 1f;

    protected Animator Animator;
    protected AttackStatus Status;
    protected bool CanExit;
    protected float ExitTime;
    protected float NextAllowedFireTime;
    protected int AttackCount;
    protected Vector3 attackPosition;
    protected Vector3 attackDirection;
    protected Quaternion lookRotation;
    protected float attackProgress;

    public Agent CurrentAttackTarget { get; protected set; }

    public AIAttackState()
    {
    }

    public override void onInitialized()
    {
        base.onInitialized();
        Animator = _context.Animator;
    }

    public override void begin()
    {
        base.begin();
        CanExit = false;
        ExitTime = EXIT_DELAY;
        AttackCount = 0;
        NextAllowedFireTime = TimeManager.GameTime + _context.AiComponet.AISetting.AttackPreparation;
        if (_context.NavMeshAgent != null && _context.NavMeshAgent.enabled)
        {
            _context.NavMeshAgent.Stop();
        }

        // A unit that has not chosen yet (a ranged zombie, whose choice is otherwise made only
        // when an ally comes or goes) finds its target.
        CurrentAttackTarget = DoGetShootTarget() ?? _context.FindAttackTarget();
        if (CurrentAttackTarget == null || !CurrentAttackTarget.IsAlive)
        {
            // Nothing to shoot: leave on the next update.
            CanExit = true;
            ExitTime = 0;
            return;
        }

        // Hide means no shot from either height: the agent keeps down, does not fire this time
        // and thinks again after ExitTime.
        Status = _context.AiComponet.GetShootStatus(CurrentAttackTarget);
        if (Status == AttackStatus.Hide)
        {
            CanExit = true;
        }
        if (Animator != null)
        {
            Animator.SetBool(GlobalKeys.ANIMATOR_HASH_RUN, false);
            Animator.SetBool(GlobalKeys.ANIMATOR_HASH_STAND_UP, Status == AttackStatus.Stand);
            Animator.SetBool(GlobalKeys.ANIMATOR_HASH_SHOOT_ATTACK, Status != AttackStatus.Hide);
        }
    }

    public override void end()
    {
        base.end();
        _context.AiComponet.StopForceFire();
        if (Animator != null)
        {
            Animator.SetBool(GlobalKeys.ANIMATOR_HASH_SHOOT_ATTACK, false);
        }
    }

    public override void update(float deltaTime)
    {
        if (CanExit)
        {
            PrepareToExitThisStatus(deltaTime);
            return;
        }
        if (!AimAtTarget())
        {
            return;
        }
        if (NextAllowedFireTime < TimeManager.GameTime)
        {
            if (AttackCount < int.Parse(_context.AiComponet.AISetting.AttackCounts.Split(',')[0]))
            {
                _context.AiComponet.StartForceFire(attackPosition);
                NextAllowedFireTime = TimeManager.GameTime + _context.AiComponet.AISetting.CurrentAttackFrequency;
                AttackCount++;
            }
            else
            {
                _context.AiComponet.StopForceFire();
                CanExit = true;
            }
        }
    }

    /// <summary>
    /// Turns toward the target's body on the ground plane, closing 67% of the angle per frame. A
    /// target that died or vanished ends the attack at once and gives false.
    /// </summary>
    protected bool AimAtTarget()
    {
        if (CurrentAttackTarget == null || !CurrentAttackTarget.IsAlive)
        {
            CanExit = true;
            ExitTime = 0;
            return false;
        }
        attackPosition = CurrentAttackTarget.BodyPosition;
        attackDirection = attackPosition - _context.Transform.position;
        Vector3 flat = Vector3.ProjectOnPlane(attackDirection, Vector3.up);
        if (flat != Vector3.zero)
        {
            lookRotation = Quaternion.LookRotation(flat);
            _context.Transform.rotation = Quaternion.Lerp(_context.Transform.rotation, lookRotation, 0.67f);
        }
        return true;
    }

    /// <summary>
    /// Counts ExitTime down by deltaTime and changes to thinking once it runs out.
    /// </summary>
    protected void PrepareToExitThisStatus(float deltaTime)
    {
        ExitTime -= deltaTime;
        if (ExitTime <= 0)
        {
            _context.ChangeToAiThinkState();
        }
    }

    /// <summary>
    /// The agent's own choice of target.
    /// </summary>
    protected virtual Agent DoGetShootTarget()
    {
        return _context.FindAttackTarget();
    }
}
