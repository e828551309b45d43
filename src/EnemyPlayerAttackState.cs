using UnityEngine;
using com.lanbenex;

/// <summary>
/// The rival player's attack: in the PvP attack pose, at a random living one of the player and
/// the allies.
/// </summary>
public class EnemyPlayerAttackState : EnemyAttackState
{
    public EnemyPlayerAttackState()
    {
    }

    public override void begin()
    {
        base.begin();
        if (Animator != null)
        {
            Animator.SetBool(GlobalKeys.ANIMATOR_HASH_PVP_ATTACK, true);
            Animator.SetBool(GlobalKeys.ANIMATOR_HASH_PVP_STAND, Status == AttackStatus.Stand);
        }
    }

    public override void end()
    {
        base.end();
        if (Animator != null)
        {
            Animator.SetBool(GlobalKeys.ANIMATOR_HASH_PVP_ATTACK, false);
        }
    }

    protected override Agent DoGetShootTarget()
    {
        var targets = (_context as AgentEnemyPlayer).FindAttackTargets();
        return targets == null ? null : targets[Random.Range(0, targets.Count)];
    }
}
