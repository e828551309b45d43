// Stand-in for the Google Play Games plugin (GooglePlayGames), own code: activation only; the sign-in itself is
// the Social stand-in's.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static PlayGamesPlatform _instance;

        public static bool DebugLogEnabled { get; set; }

        /// <summary>Makes (once) and returns the platform; Social is left as it is.</summary>
        public static PlayGamesPlatform Activate() { return _instance ?? (_instance = new PlayGamesPlatform()); }
    }
}

namespace GooglePlayGames.BasicApi
{
    public interface IPlayGamesClient { }

    /// <summary>The client for the editor: does nothing.</summary>
    public class DummyClient : IPlayGamesClient { }
}

namespace GooglePlayGames.Android
{
    /// <summary>The device client: no Google Play services here, so it does nothing either.</summary>
    public class AndroidClient : GooglePlayGames.BasicApi.IPlayGamesClient { }
}
