/*
 * Play-screen UI state: setup hides the Gaming group and turns the weapon button on, begin fades
 * the group in, and end fades it out and hides the button.
 */
using UnityEngine;

public class GamingUIStateGaming : GamingUIStateBase
{
    public override void onInitialized()
    {
        base.onInitialized();
        _context.Gaming.alpha = 0f;
        _context.Gaming.blocksRaycasts = false;
        _context.WeaponButton.SetActive(true);
    }

    public override void begin()
    {
        base.begin();
        DoFade(_context.Gaming, 1, 0.3f);
        _context.WeaponButton.SetActive(true);
    }

    public override void end()
    {
        base.end();
        // Turned off on leaving this state; begin does not turn it back on.
        GamingManager.Instance.CanClickGamingUI = false;
        DoFade(_context.Gaming, 0, 0.3f);
        _context.WeaponButton.SetActive(false);
    }

    public override void update(float deltaTime)
    {
    }
}
