/*
 * Sets the dying animation trigger when a survivor enters this state and the revive trigger when
 * it leaves, using the Animator cached at initialization. The state makes no transitions of its
 * own.
 */
using UnityEngine;
using Prime31.StateKit;

public class SurvivorUnderAttackState : SKState<AgentAI>
{
    protected Animator _animator;

    public SurvivorUnderAttackState()
    {
    }

    public override void onInitialized()
    {
        base.onInitialized();
        // Cached once; begin and end use it without a null check, so the agent needs an Animator
        // component.
        _animator = _context.GetComponent<Animator>();
    }

    public override void begin()
    {
        base.begin();
        _animator.SetTrigger(GlobalKeys.ANIMATOR_HASH_DYING);
    }

    public override void end()
    {
        base.end();
        _animator.SetTrigger(GlobalKeys.ANIMATOR_HASH_REVIVE);
    }

    public override void reason()
    {
        base.reason();
    }

    public override void update(float deltaTime)
    {
    }
}
