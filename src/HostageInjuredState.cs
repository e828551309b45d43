/*
 * Hostage variant of the injured state: it reuses the inherited countdown field, subtracts
 * TimeManager's delta time after base.reason, and moves to HostageThinkingState once the remaining
 * duration reaches zero.
 */
using UnityEngine;
using Prime31.StateKit;

public class HostageInjuredState : AIInjuredState {

	public HostageInjuredState()
	{
	}

    public override void onInitialized()
    {
        base.onInitialized();
    }

    public override void begin()
    {
        base.begin();
    }

    public override void end()
    {
        base.end();
    }
    
    public override void reason()
    {
        base.reason();
        _durationLeft -= TimeManager.DeltaTime(true);
        // Uses <= so the hand-off happens on the first tick that reaches or passes zero.
        if (_durationLeft <= 0)
        {
            _machine.changeState<HostageThinkingState>();
        }
    }
    
    public override void update(float deltaTime)
    {
    }

}
