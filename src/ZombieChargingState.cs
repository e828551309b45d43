/*
 * Plays the charge animation trigger on entry and counts five seconds of TimeManager delta time in
 * reason, then calls the zombie's ApplyBodyExplosion. The countdown is set in onInitialized, not
 * in begin.
 */
using UnityEngine;
using Prime31.StateKit;

public class ZombieChargingState : SKState<AgentAI> {

	private AgentEnemyZombie _zombie;
    private float _durationLeft ;

	public ZombieChargingState()
	{
	}

    public override void onInitialized()
    {
        base.onInitialized();
        _durationLeft = 5;
        _zombie = _context as AgentEnemyZombie;
    }

    public override void begin()
    {
        base.begin();
        _zombie.Animator.SetTrigger(GlobalKeys.ANIMATOR_HASH_CHARGE);
    }

    public override void end()
    {
        base.end();
    }

    public override void reason()
    {
        base.reason();
        // Uses DeltaTime(true), the same call the injured states use for their countdowns.
        _durationLeft -= TimeManager.DeltaTime(true);
        if (_durationLeft <= 0)
        {
            _zombie.ApplyBodyExplosion();
        }
    }

    public override void update(float deltaTime)
    {
    }
}
