/*
 * Loss-screen state: setup makes the Result group invisible and non-blocking, begin fades it in
 * and end fades it back out.
 */
using UnityEngine;

public class GamingUIStateLoose : GamingUIStateBase 
{
    public override void onInitialized()
    {
        base.onInitialized();
        _context.Result.alpha = 0f;
        _context.Result.blocksRaycasts = false;
    }

    public override void begin()
    {
        base.begin();
        DoFade(_context.Result, 1, 0.3f);
    }

    public override void end()
    {
        base.end();
        DoFade(_context.Result, 0, 0.3f);
    }

    public override void update(float deltaTime)
    {
    }
}
