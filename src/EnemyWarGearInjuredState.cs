/*
 * Holds a war-gear agent in an injured pause for AISetting.HideDuration seconds, counted down in
 * reason with TimeManager's delta time, then hands it to EnemyWarGearThinkingState.
 */
using UnityEngine;
using Prime31.StateKit;

public class EnemyWarGearInjuredState : SKState<AgentAI>
{
    protected float _durationLeft;

	public EnemyWarGearInjuredState ()
	{
	}

    public override void onInitialized()
    {
        base.onInitialized();
    }

    public override void begin()
    {
        base.begin();
        _durationLeft = _context.AiComponet.AISetting.HideDuration;
    }

    public override void end()
    {
        base.end();
    }

    public override void reason()
    {
        base.reason();
        _durationLeft -= TimeManager.DeltaTime(true);
        // Uses <= so a zero or negative HideDuration leaves on the first reason tick.
        if (_durationLeft <= 0)
        {
            _machine.changeState<EnemyWarGearThinkingState>();
        }
    }

    public override void update(float deltaTime)
    {
    }

}
