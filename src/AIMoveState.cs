using UnityEngine;
using Prime31.StateKit;

/// <summary>
/// Walks the navigation agent to the agent's current move target. Arrival goes, in order of
/// priority, to gathering, to the special point, to hiding for preset enemies, or to attacking
/// with the move index advanced.
/// </summary>
public class AIMoveState : SKState<AgentAI>
{
    public NavMeshAgent Agent { get; protected set; }

    /// <summary>
    /// Skips the first check after the destination is set, so the path can be computed.
    /// </summary>
    public bool NextFrame { get; set; }

    /// <summary>
    /// Cleared on arrival, so DoPathCompleted runs once per entry.
    /// </summary>
    public bool CanCheckMoveCompleted { get; set; }

    public bool IsPathCompleted { get; set; }

    public AIMoveState()
    {
    }

    public override void onInitialized()
    {
        base.onInitialized();
        Agent = _context.NavMeshAgent;
    }

    public override void begin()
    {
        base.begin();
        NextFrame = true;
        CanCheckMoveCompleted = true;
        IsPathCompleted = false;
        Agent.Resume();
        Agent.SetDestination(_context.GetCurrentMoveTarget());
        if (_context.Animator != null)
        {
            _context.Animator.SetBool(GlobalKeys.ANIMATOR_HASH_STAND_UP, true);
            _context.Animator.SetBool(GlobalKeys.ANIMATOR_HASH_RUN, true);
        }
    }

    public override void end()
    {
        base.end();
        // War gear switches its agent off before attacking.
        if (Agent.enabled)
        {
            Agent.Stop();
        }
        if (_context.Animator != null)
        {
            _context.Animator.SetBool(GlobalKeys.ANIMATOR_HASH_RUN, false);
        }
    }

    public override void reason()
    {
        base.reason();
        if (NextFrame)
        {
            NextFrame = false;
            return;
        }
        if (CanCheckMoveCompleted && !Agent.pathPending && Agent.remainingDistance <= Agent.stoppingDistance)
        {
            CanCheckMoveCompleted = false;
            DoPathCompleted();
        }
    }

    public override void update(float deltaTime)
    {
    }

    protected virtual void DoPathCompleted()
    {
        IsPathCompleted = true;
        _context.OnMovePathComplete();
        if (_context.GatheringItem != null)
        {
            _context.ChangeToAiGatheringState();
        }
        else if (!string.IsNullOrEmpty(_context.SpecialPoint))
        {
            _context.ChangeToAiSpecialState();
        }
        else if (AgentEnemy.IsPresetEnemy)
        {
            _context.ChangeToAiHideState();
        }
        else
        {
            _context.CurrentMoveTargetIndex += 1;
            _context.ChangeToAiAttackState();
        }
    }
}
