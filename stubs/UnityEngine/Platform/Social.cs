// Stand-in for Unity's UnityEngine.Social (own code, not the engine's): a sign-in service that signs the
// local player in (a test may refuse it: RefuseSignInForTest). It records what it is given, scores and
// achievements, and each service UI it is asked to show, signed in or not, and logs each; reports answer
// whether the player is signed in.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }

            // Answers at once: signed in, unless a test refuses it.
            public void Authenticate(Action<bool> callback)
            {
                authenticated = !RefuseSignInForTest;
                if (callback != null) callback(authenticated);
            }
        }

        static readonly LocalUser _user = new LocalUser();
        static readonly List<string> _reports = new List<string>();

        public static ILocalUser localUser { get { return _user; } }

        static void Record(string entry)
        {
            _reports.Add(entry);
            Debug.Log("[Social service] " + entry + (_user.authenticated ? "" : " (signed out)"));
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Record("score " + board + " " + score);
            if (callback != null) callback(_user.authenticated);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Record("progress " + achievementID + " " + progress.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (callback != null) callback(_user.authenticated);
        }

        public static void ShowLeaderboardUI() { Record("leaderboard UI"); }
        public static void ShowAchievementsUI() { Record("achievements UI"); }

        // Test API: while true, a sign-in fails.
        public static bool RefuseSignInForTest;
        // Test API: what the service was given, e.g. "score board-id 120", "progress ach-id 100", "leaderboard UI".
        public static IList<string> ReportsForTest { get { return _reports.AsReadOnly(); } }
    }
}
