using UnityEngine;

/// <summary>
/// The rival player's thinking: after the 0.8 s of enemy thinking it first rolls HideChance to
/// take cover, then Aggressivity to attack, else it moves on.
/// </summary>
public class EnemyPlayerThinkingState : EnemyThinkingState
{
    public EnemyPlayerThinkingState()
    {
    }

    public override void reason()
    {
        if (_endThinkTime < TimeManager.GameTime)
        {
            if (Random.Range(0f, 1f) <= _context.AiComponet.AISetting.HideChance)
            {
                _context.ChangeToAiHideState();
            }
            else if (AttackAgain)
            {
                _context.ChangeToAiAttackState();
            }
            else
            {
                _context.ChangeToAiMoveState();
            }
        }
    }
}
