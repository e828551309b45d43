/*
 * Pause-screen state: fades the Pause group in on begin and out on end, showing ads on entry and
 * hiding the banner on exit.
 */
using UnityEngine;

public class GamingUIStatePause : GamingUIStateBase
{

    public override void onInitialized()
    {
        base.onInitialized();
        _context.Pause.alpha = 0f;
        _context.Pause.blocksRaycasts = false;
    }

    /// <summary>
    /// Initial UI Setting
    /// </summary>
    public override void begin()
    {
        base.begin();
        DoFade(_context.Pause, 1, 0.3f);
        // Banner and interstitial are requested only when not guiding and ads have not been
        // removed; end hides the banner in every case.
        if (!GameManager.IsGuiding)
        {
            if (!GameManager.RemoveAds)
            {
                PluginController.Instance.ShowBanner();
                PluginController.Instance.ShowInterstitial(false);
            }
        }
    }

    public override void end()
    {
        base.end();
        DoFade(_context.Pause, 0, 0.3f);
        PluginController.Instance.HideBanner();
    }

    public override void update(float deltaTime)
    {
    }
}
