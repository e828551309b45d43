/// <summary>
/// The rival player takes cover crouching in the PvP pose for HideDuration, then thinks again.
/// </summary>
public class EnemyPlayerHideState : AIHideState
{
    public EnemyPlayerHideState()
    {
    }

    public override void begin()
    {
        base.begin();
        if (_context.Animator != null)
        {
            _context.Animator.SetBool(GlobalKeys.ANIMATOR_HASH_PVP_STAND, false);
        }
    }

    public override void end()
    {
        base.end();
        if (_context.Animator != null)
        {
            _context.Animator.SetBool(GlobalKeys.ANIMATOR_HASH_PVP_STAND, true);
        }
    }
}
