/*
 * Drives the platform plugins through PluginController and taps on the shell: reward video and
 * more-games buttons with no ad service, promo codes and an automatic offer, Social sign-in and
 * reporting, and two channel payment plugins. Tests that need a hook in place while the game
 * starts set it (BatchPlugin.TestAutomaticOffer, Social.RefuseSignInForTest) between TestGame.New
 * and shell.Boot; the rest boot through PlatformTests.Boot. Outcomes are read back from popup
 * text, the captured Debug log, Social.ReportsForTest and callback lists.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using Batch;
using belranex.UI;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Ads, promo codes and restore, Google Play social, China channel payment.</summary>
    public class PlatformPluginTests
    {
        [Fact]
        public void VideoWithNoAdServiceReturnsFalseAndShowsItsMessage()
        {
            if (TestGame.Isolated()) return;
            var shell = PlatformTests.Boot();
            // With no ad service the video request answers false; the video button then shows the
            // not-loaded message in the centre popup.
            Assert.False(PluginController.Instance.ShowRewardVideo(1));
            shell.Tap("UIManager/MainPage/VideoButton", "VideoButton.OnShowVideo");
            Engine.Seconds(1f);
            Assert.Equal(Localization.Get("msg-Video-Not-Loaded"), UIPopup.instance.msg_center.text);
            // The more-games button has nothing visible to check beyond raising no errors.
            shell.Tap("UIManager/MainPage/MoreGamesButton", "MoreGamesButton.OnShowMoreGames");
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AKnownCodeRedeemsOnceAndAnAutomaticOfferGrantsItsGems()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.New();
            uint diamonds = GameManager.PlayerDiamond;
            // The offer lists gems twice in different case; only the 50 of GEMS is credited, so
            // the lower-case 7 is not added.
            BatchPlugin.TestAutomaticOffer = new Offer { Reference = "promo_AppGratis",
                Resources = { new Resource { Reference = "GEMS", Quantity = 50 }, new Resource { Reference = "gems", Quantity = 7 } } };
            Assert.True(shell.Boot());
            // Boot errors are cleared here because this test boots by itself instead of through
            // PlatformTests.Boot.
            Engine.Errors.Clear();
            Engine.Seconds(2f);
            Assert.Equal(diamonds + 50, GameManager.PlayerDiamond);
            Assert.Contains(Localization.Get("msg-ThankAppGratis"), UIPopup.instance.msg_center.text);
            Assert.Equal(1, PlayerPrefs.GetInt("TBAAutoRestore", 0));

            var log = new System.IO.StringWriter();
            // Debug output is captured so the redeem outcomes can be counted in the log.
            Debug.Out = log;
            // The same valid code twice, then an unknown one: the first NOADS succeeds, while the
            // repeat and NOSUCHCODE both fail as INVALID_CODE.
            foreach (var code in new[] { "NOADS", "NOADS", "NOSUCHCODE" })
            {
                shell.Tap("PluginController/CodeField", "InputField.set_text", code);
                shell.Tap("PluginController", "PluginController.StartRedeem");
                Engine.Seconds(1f);
            }
            Assert.Single(Regex.Matches(log.ToString(), "Redeem code success in shop: NOADS"));
            Assert.Equal(2, Regex.Matches(log.ToString(), "Redeem code failed in shop: INVALID_CODE").Count);
            Assert.False(GameManager.RemoveAds, "the shop's redeem only logs");
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheLocalPlayerIsSignedInAtStartAndTheirScoresReachTheService()
        {
            if (TestGame.Isolated()) return;
            PlatformTests.Boot();
            // Sign-in happens during boot; a completed achievement goes out as progress 100.
            Assert.True(Social.localUser.authenticated);
            PluginController.Instance.ReportAchievementCompleted("ACH");
            Assert.Equal(new[] { "progress ACH 100" }, Social.ReportsForTest);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void WithSignInRefusedReportsAreNotSentAndTheLeaderboardButtonSignsInAgain()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.New();
            Social.RefuseSignInForTest = true;
            Assert.True(shell.Boot());
            // While sign-in is refused, the score, the achievement and the leaderboard button all
            // send nothing.
            PluginController.Instance.ReportLeaderBoardScores("LEADERBOARD_TOTALSTARS_ID", 120);
            PluginController.Instance.ReportAchievementCompleted("ACH");
            shell.Tap("UIManager/TopBarItem", "ShopBarItem.OnBtnSettingClick");
            Engine.Seconds(1f);
            shell.Tap("UIManager/SettingViewPage/GooglePlayBtn", "LeaderboardButton.OnShowLeaderboard");
            Assert.Empty(Social.ReportsForTest);

            Social.RefuseSignInForTest = false;
            // Once sign-in is allowed, the button signs in and opens the leaderboard UI; only the
            // score reported afterwards is sent, and the earlier ones are not replayed.
            shell.Tap("UIManager/SettingViewPage/GooglePlayBtn", "LeaderboardButton.OnShowLeaderboard");
            PluginController.Instance.ReportLeaderBoardScores("LEADERBOARD_TOTALSTARS_ID", 120);
            Assert.Equal(new[] { "leaderboard UI", "score LEADERBOARD_TOTALSTARS_ID 120" }, Social.ReportsForTest);
        }

        [Fact]
        public void ChinaChannelPaymentAnswersCancelled()
        {
            if (TestGame.Isolated()) return;
            PlatformTests.Boot();
            var results = new List<string>();
            foreach (var type in new[] { typeof(com.belranex.mi.PayPlugin), typeof(com.belranex.baidu.PayPlugin) })
            {
                var plugin = new GameObject(type.FullName).AddComponent(type);
                // doPay is a private instance method, so it is found through reflection.
                var doPay = type.GetMethod("doPay", BindingFlags.Instance | BindingFlags.NonPublic);
                var args = new List<object> { "gems_50" };
                // Apart from the product id and the three callbacks, every parameter gets "6"; a
                // seven-parameter doPay, for example, receives three of them.
                for (int i = doPay.GetParameters().Length - 4; i > 0; i--) args.Add("6");
                args.Add((System.Action<string>)(code => results.Add("paid " + code)));
                args.Add((System.Action<string, int, string>)((code, error, msg) => results.Add("failed " + code)));
                args.Add((System.Action<string>)(code => results.Add("cancelled " + code)));
                doPay.Invoke(plugin, args.ToArray());
                // Two frames let the plugin answer before the next type is tried.
                Engine.Frames(2);
            }
            Assert.Equal(new[] { "cancelled gems_50", "cancelled gems_50" }, results);
        }
    }
}
