/*
 * Sets the point-daiji animation trigger on entry, then waits for a global PointDaijiEnd message
 * and runs the ChangeState callback assigned by the caller. A null callback leaves the agent in
 * this state.
 */
using Prime31.StateKit;

public class ZombiePointDaijiState : SKState<AgentAI>
{
    public System.Action ChangeState;

    public ZombiePointDaijiState()
    {
    }

    public override void begin()
    {
        base.begin();
        _context.Animator.SetTrigger(GlobalKeys.ANIMATOR_HASH_POINT_DAIJI);
        // The listener lives only while the state is active; end removes it again.
        Messenger.AddListener("PointDaijiEnd", OnPointDaijiEnd);
    }

    public override void end()
    {
        Messenger.RemoveListener("PointDaijiEnd", OnPointDaijiEnd);
        base.end();
    }

    public override void update(float deltaTime)
    {
    }

    public void OnPointDaijiEnd()
    {
        // Unsubscribes before invoking the callback, which may change state and trigger end's own
        // removal.
        Messenger.RemoveListener("PointDaijiEnd", OnPointDaijiEnd);
        if(ChangeState != null)
        {
            ChangeState();
        }
    }

}
