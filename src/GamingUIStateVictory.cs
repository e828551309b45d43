/*
 * Win-screen state that fades the Result group in and out and keeps the drop-item renderer's alpha
 * matched to that group.
 */
using UnityEngine;

public class GamingUIStateVictory : GamingUIStateBase
{
    private CanvasRenderer _dropItems;

    public override void onInitialized()
    {
        base.onInitialized();
        _context.Result.alpha = 0f;
        // _dropItems stays null when Result has no GameResultController, and update then skips the
        // alpha sync.
        if (_context.Result.GetComponent<GameResultController>() != null)
        {
            _dropItems = _context.Result.GetComponent<GameResultController>().DropResultController.GetComponent<CanvasRenderer>();
            _dropItems.SetAlpha(0f);
        }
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
        if (_dropItems != null)
        {
            // Copied on every update, so the drop items follow the Result fade both in and out.
            _dropItems.SetAlpha(_context.Result.alpha);
        }
    }
}
