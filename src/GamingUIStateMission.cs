/*
 * Mission state with no behavior of its own: each override only calls the base, and update does
 * nothing.
 */
using UnityEngine;
using DG.Tweening;

public class GamingUIStateMission : GamingUIStateBase
{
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

    public override void update(float deltaTime)
    {

    }
}
