using UnityEngine;
using com.lanbenex;

/// <summary>
/// Moves like AIMoveState but keeps the front (the shield) turned to the target found on entry
/// instead of to the way ahead.
/// </summary>
public class AIMoveAndRotateState : AIMoveState
{
    private Agent _target;

    public AIMoveAndRotateState()
    {
    }

    public override void begin()
    {
        base.begin();
        _target = _context.FindAttackTarget();
        Agent.updateRotation = _target == null;
    }

    public override void end()
    {
        Agent.updateRotation = true;
        base.end();
    }

    public override void update(float deltaTime)
    {
        base.update(deltaTime);
        if (_target == null)
        {
            return;
        }
        Vector3 flat = Vector3.ProjectOnPlane(_target.Transform.position - _context.Transform.position, Vector3.up);
        if (flat != Vector3.zero)
        {
            _context.Transform.rotation = Quaternion.Lerp(_context.Transform.rotation, Quaternion.LookRotation(flat), 0.67f);
        }
    }
}
