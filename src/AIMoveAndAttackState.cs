using com.lanbenex;

/// <summary>
/// Moves like AIMoveState and shoots at the target found on entry on the way, one shot per
/// attack frequency after the attack preparation.
/// </summary>
public class AIMoveAndAttackState : AIMoveState
{
    private Agent _target;
    private float _nextAllowedFireTime;

    public AIMoveAndAttackState()
    {
    }

    public override void begin()
    {
        base.begin();
        _target = _context.FindAttackTarget();
        _nextAllowedFireTime = TimeManager.GameTime + _context.AiComponet.AISetting.AttackPreparation;
    }

    public override void end()
    {
        _context.AiComponet.StopForceFire();
        base.end();
    }

    public override void update(float deltaTime)
    {
        base.update(deltaTime);
        if (_target != null && _target.IsAlive && _nextAllowedFireTime < TimeManager.GameTime)
        {
            _context.AiComponet.StartForceFire(_target.BodyPosition);
            _nextAllowedFireTime = TimeManager.GameTime + _context.AiComponet.AISetting.CurrentAttackFrequency;
        }
    }
}
