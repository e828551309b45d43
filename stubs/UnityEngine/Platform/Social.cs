// Stand-in for Unity's UnityEngine.Social (own code, not the engine's): no game service. Nobody is
// signed in and sign-in fails unless a test says so (SetSignedInForTest, SetSignInAnswerForTest);
// reports answer false while signed out and are recorded while signed in; the service UIs show nothing.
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

            // Answers at once with the outcome a test chose (false by default).
            public void Authenticate(Action<bool> callback)
            {
                authenticated = _signInAnswer;
                if (callback != null) callback(authenticated);
            }
        }

        static readonly LocalUser _user = new LocalUser();
        static bool _signInAnswer;
        static readonly List<string> _reports = new List<string>();

        public static ILocalUser localUser { get { return _user; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (_user.authenticated) _reports.Add("score " + board + " " + score);
            if (callback != null) callback(_user.authenticated);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (_user.authenticated) _reports.Add("progress " + achievementID + " " + progress.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (callback != null) callback(_user.authenticated);
        }

        public static void ShowLeaderboardUI() { }
        public static void ShowAchievementsUI() { }

        // Test API: signs the local user in or out now.
        public static void SetSignedInForTest(bool signedIn) { _user.authenticated = signedIn; }
        // Test API: what the next Authenticate answers (and the sign-in state it leaves).
        public static void SetSignInAnswerForTest(bool succeeds) { _signInAnswer = succeeds; }
        // Test API: reports accepted while signed in, e.g. "score board-id 120" or "progress ach-id 100".
        public static IList<string> ReportsForTest { get { return _reports.AsReadOnly(); } }
        // Test API: back to signed out, failing sign-in, no reports.
        public static void ResetForTest() { _user.authenticated = false; _signInAnswer = false; _reports.Clear(); }
    }
}
