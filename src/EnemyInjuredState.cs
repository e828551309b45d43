/// <summary>
/// An enemy's injury: it stops shooting, stands hurt for HideDuration, then thinks again.
/// </summary>
public class EnemyInjuredState : AIInjuredState
{
    public EnemyInjuredState()
    {
    }

    public override void begin()
    {
        base.begin();
        _context.AiComponet.StopForceFire();
    }
}
