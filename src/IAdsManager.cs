/// <summary>
/// Ad calls: banner show and hide, interstitial, more games, offer wall, and a reward video by type
/// that returns a bool.
/// </summary>
public interface IAdsManager
{
    void ShowBanner();

    void HideBanner();

    bool ShowRewardVideo(int type);

    void ShowInterstitial(bool IsLauch);

    void ShowMoreGames();

    void ShowOfferWall();
}
