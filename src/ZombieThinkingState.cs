/*
 * Picks a zombie's next action in begin and carries it out in reason after 0.2 seconds of game
 * time. A CurrentHpPercent below 1 or a passed aggressivity roll chooses Attack, otherwise Move is
 * chosen. A melee attack already started always overrides to Attack. end resets the choice to
 * Stay, so a leftover action is not reused on the next entry.
 */
using UnityEngine;
using Prime31.StateKit;
using com.lanbenex;

public class ZombieThinkingState : SKState<AgentAI> {

	protected float EndThinkTime ;

    public enum Action
    {
        Stay,
        Attack,
        Move
    }

    private Action _nextAction = Action.Stay;
    float _thinkingDuration = 0.2f;
    AgentEnemyZombie _zombie ;
	public ZombieThinkingState()
	{
	}


	public override void begin()
	{
	    base.begin();
        _zombie = _context as AgentEnemyZombie;
        if (_zombie == null)
        {
            // A non-zombie context stops here, before the timer and the choice are set.
            return;
        }
        EndThinkTime = TimeManager.GameTime +_thinkingDuration;

        // For example, with aggressivity 0.4, a zombie at full health attacks on about 40% of
        // entries, while a wounded one always attacks.
        if (_zombie.CurrentHpPercent < 1||Random.Range(0f, 1f) <= _zombie.AiComponet.AISetting.Aggressivity)
        {
            _nextAction = Action.Attack;
        }        
        else
        {
            _nextAction = Action.Move;
        }

        if (_zombie.IsMeleeAttackStart)
        {
            _nextAction = Action.Attack;
        }
	}

	public override void end()
	{
        base.end();
        _nextAction = Action.Stay;
    }
    
    public override void reason()
	{
        base.reason();
        if (EndThinkTime < TimeManager.GameTime)
        {
            switch (_nextAction)
            {
                case Action.Attack:
                    // IsMeleeAttackStart is read in begin, so later thinking passes also choose
                    // Attack while it stays true.
                    _zombie.IsMeleeAttackStart = true;
                    _zombie.ChangeToAiAttackState();
                    break;
                case Action.Move:
                    _zombie.ChangeToAiMoveState();
                    break;
                default:
                    break;
            }
            
        }
    }
    
    public override void update(float deltaTime)
	{
	}

}
