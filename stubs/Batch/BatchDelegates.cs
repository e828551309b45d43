// The Batch SDK's own file (its callback delegates), moved from src/ to stand beside the BatchPlugin stand-in.
using System.Collections.Generic;

namespace Batch {
    /// <summary>
    /// Callback for rewarded video availibility notifications.
    /// </summary>
    /// <param name="placement">The placement name</param>
    [System.Obsolete("Use InterstitialReadyHandler")]
    public delegate void AdAvailableForPlacementHandler(string placement);

    /// <summary>
    /// Callback for failed ad availibility notifications.
    /// </summary>
    /// <param name="placement">The placement name</param>
    [System.Obsolete("Use FailedToLoadInterstitialForPlacementHandler")]
    public delegate void FailedToLoadAdForPlacementHandler(string placement);

    /// <summary>
    /// Callback for interstitial availibility notifications.
    /// </summary>
    /// <param name="placement">The placement name</param>
    public delegate void InterstitialReadyHandler(string placement);

    /// <summary>
    /// Callback for failed interstitial ad availibility notifications.
    /// </summary>
    /// <param name="placement">The placement name</param>
    public delegate void FailedToLoadInterstitialHandler(string placement);

    /// <summary>
    /// Callback called when a code is successfully redeemed.
    /// </summary>
    /// <param name="code">The code used</param>
    /// <param name="offer">The resulting offer if any available</param>
    public delegate void RedeemCodeSuccessHandler(string code, Offer offer);

    /// <summary>
    /// Callback called when a code failed to be redeemed.
    /// </summary>
    /// <param name="code">The code used</param>
    /// <param name="failReason">The associated error code</param>
    /// <param name="info">Possible additional informations about a code error</param>
    public delegate void RedeemCodeFailedHandler(string code, FailReason reason, CodeErrorInfo infos);

    /// <summary>
    /// Callback called when an URL code has been found to be used.
    /// This may happen if you use the redeemCodeWithURL with the `autoCallback` option enabled.
    /// This callback advertises the page that the code has been recognized and gives you an opportunity to clean up from the manual path. 
    /// The redeemCodeSuccess or redeemCodeFailed will be called in any case after.
    /// </summary>
    /// <param name="code">The code used</param>
    public delegate void RedeemURLCodeFoundHandler(string code);

    /// <summary>
    /// Callback called when a code is successfully redeemed.
    /// </summary>
    /// <param name="code">The code used</param>
    /// <param name="offer">The resulting offer if any available</param>
    public delegate void RedeemURLSuccessHandler(string code, Offer offer);

    /// <summary>
    /// Callback called when a code failed to be redeemed.
    /// </summary>
    /// <param name="failReason">The associated error code</param>
    /// <param name="info">Possible additional informations about a code error</param>
    /// <param name="code">The code used</param>
    public delegate void RedeemURLFailedHandler(string code, FailReason reason, CodeErrorInfo infos);

    /// <summary>
    /// Callback called when an offer is automatically redeemed upon user registration.
    /// This method is only called on non-anonymous users with an existing installation.
    /// In this case, this method indicates that the server is still applying the rewards.
    /// In any case, the redeemCodeSuccess or redeemCodeFailed will still be triggered after the server is done assigning rewards.
    /// This method allows feedback to the user to tell them that rewards are incoming.
    /// </summary>
    /// <param name="offer">The resulting offer</param>
    public delegate void RedeemAutomaticOfferHandler(Offer offer);

    /// <summary>
    /// Callback called on successful restoration of IAP purchases.
    /// </summary>
    /// <param name="features">A list of features to re-enable</param>
    public delegate void RestoreSuccessHandler(List<Feature> features);

    /// <summary>
    /// Callback called on failed restoration of IAP purchases.
    /// </summary>
    /// <param name="failReason">The associated error code</param>
    public delegate void RestoreFailedHandler(FailReason reason);
}
