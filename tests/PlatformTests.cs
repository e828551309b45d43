/*
 * Covers the hub pages of a booted game: the main page's badges and the page each of its buttons
 * opens, the settings page's language, volume and quality, the page stack's show and hide events,
 * the main page's ranking grid and the PVP leaderboard with its detail panel. Boot is shared with
 * the other test classes, which call it to get a started game with Engine.Errors emptied. Pages
 * are opened by shell.Tap on a path and handler name, and a wait of about a second follows so the
 * page's transition can finish before it is read.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The hub pages: main page, settings, page stack, PVP leaderboard.</summary>
    public class PlatformTests
    {
        /// <summary>A booted game; the boot's own errors are BootTests' to catch.</summary>
        internal static Host.Shell Boot()
        {
            var shell = TestGame.Booted();
            // Emptying Engine.Errors here makes each caller's final Assert.Empty see only what
            // happened after boot.
            Engine.Errors.Clear();
            return shell;
        }

        [Fact]
        public void MainPageShowsItsBadgesAndOpensEachModeAndShop()
        {
            if (TestGame.Isolated()) return;
            var shell = Boot();
            var ui = UIManager.Instance;
            var main = ui.MainPage;
            // Sixty frames pass so the page has updated its badges before they are read.
            Engine.Frames(60);
            Assert.True(main.LotteryReddot.activeSelf);
            Assert.Equal("2", main.LotteryReddotLabel.text);
            Assert.Equal("+0%", main.CupLabel.text);
            Assert.True(main.FirstPayPS.activeSelf);
            Assert.False(main.FirstPayReddot.activeSelf);
            // Each entry is handler:page type:level mode, split on ':'; an empty mode, as in
            // OnCupButtonClick:CupViewPage:, leaves p[2] empty and skips the mode check.
            foreach (var tap in new[] { "OnFirstBtnClick:MapViewPage:Normal", "OnSecondBtnClick:MapViewPage:Dungeon",
                "OnThirdBtnClick:ChallengeViewPage:Challenge", "OnFourthBtnClick:MapViewPage:Endless", "OnCupButtonClick:CupViewPage:",
                "OnLotteryClick:LotteryViewPage:", "OnWeaponClick:WarehouseViewPage:", "OnBtnMissionClick:MissionViewPage:" })
            {
                var p = tap.Split(':');
                shell.Tap("UIManager/MainPage", "MainPage." + p[0]);
                Engine.Seconds(1f);
                Assert.Equal(p[1], ui.CurrentViewPage.GetType().Name);
                Assert.True(ui.CurrentViewPage.CanTransPage, p[1] + " finished showing");
                // The main page is deactivated while another page is on top.
                Assert.False(main.gameObject.activeSelf);
                if (p[2] != "") Assert.Equal(p[2], GameManager.LevelMode.ToString());
                // BackPage must return to the same main page instance each time.
                ui.BackPage();
                Engine.Seconds(1f);
                Assert.Same(main, ui.CurrentViewPage);
            }
            shell.Tap("UIManager/TopBarItem", "ShopBarItem.OnBtnShopClick");
            Engine.Seconds(1f);
            Assert.IsType<ShopViewPage>(ui.CurrentViewPage);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void SettingsSwitchTheLanguageAndSaveQualityAndVolume()
        {
            if (TestGame.Isolated()) return;
            var shell = Boot();
            var ui = UIManager.Instance;
            shell.Tap("UIManager/TopBarItem", "ShopBarItem.OnBtnSettingClick");
            Engine.Seconds(1f);
            // CanTransPage true means the settings page has finished opening.
            Assert.True(ui.SettingViewPage.CanTransPage);
            var title = ui.SettingViewPage.transform.Find("Title").GetComponent<UnityEngine.UI.Text>();
            Assert.Equal(Localization.Get("lb-setting-title"), title.text);
            // Switching to Chinese sets Localization.language, saves it under the PlayerPrefs key
            // Language and retranslates the title at once, with no wait.
            shell.Tap("UIManager/SettingViewPage", "SettingViewPage.onChangeLanguageCH");
            Assert.Equal("Chinese", Localization.language);
            Assert.Equal("Chinese", PlayerPrefs.GetString("Language"));
            Assert.Equal(Localization.Get("lb-setting-title"), title.text);
            Assert.True(ui.MainPage.GetComponentInChildren<LogoController>().LogoChs.enabled);

            var slider = ui.SettingViewPage.transform.Find("Volume").GetComponent<UISlider>();
            // The volume slider starts at full; moving it changes AudioController.volume
            // immediately.
            Assert.Equal(1f, slider.value);
            slider.value = 0.25f;
            Assert.Equal(0.25f, AudioController.volume);
            // Two seconds let the save store write xData.dat, which then holds the AudioVolume
            // key.
            Engine.Seconds(2f);
            Assert.Contains("AudioVolume", System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "DAT", "xData.dat")));

            Assert.Equal(DeviceQuality.Good, GameManager.Quality);
            Assert.True(ui.SettingViewPage.transform.Find("QualityGood").GetComponent<UIToggle>().value);
            // Tapping the Fantastic toggle alone leaves quality at Good; the change waits for the
            // popup's OK.
            shell.Tap("UIManager/SettingViewPage/QualityFantastic", "QualityToggle.OnClick");
            Engine.Seconds(1f);
            Assert.Equal(DeviceQuality.Good, GameManager.Quality);
            // Confirming applies Fantastic and asks the application to quit.
            shell.Tap("Popup/UIPopup", "UIPopup.onOK");
            Engine.Seconds(1f);
            Assert.Equal(DeviceQuality.Fantastic, GameManager.Quality);
            Assert.True(Application.quitRequested);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void PagesMoveAndComeBack()
        {
            if (TestGame.Isolated()) return;
            var shell = Boot();
            var ui = UIManager.Instance;
            var seen = new System.Collections.Generic.List<string>();
            // Each show or hide event is recorded with the page's name, so the order of events can
            // be compared.
            BaseViewPage.OnUIStateChanged += (show, page) => seen.Add((show ? "show " : "hide ") + page.name);
            shell.Tap("UIManager/MainPage", "MainPage.OnCupButtonClick");
            Engine.Seconds(1f);
            Assert.Same(ui.CupViewPage, ui.CurrentViewPage);
            Assert.False(ui.MainPage.gameObject.activeSelf);
            ui.BackPage();
            Engine.Seconds(1f);
            Assert.Same(ui.MainPage, ui.CurrentViewPage);
            Assert.False(ui.CupViewPage.gameObject.activeSelf);
            // In both directions the leaving page hides before the arriving one shows.
            Assert.Equal(new[] { "hide MainPage", "show CupViewPage", "hide CupViewPage", "show MainPage" }, seen);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void RankingPanelListsEveryPlayerByRank()
        {
            if (TestGame.Isolated()) return;
            Boot();
            var grid = UIManager.Instance.MainPage.RankingGrid.transform;
            // A row is the UserInfo child of each grid item; rows with a blank name are skipped
            // and the name, level and rank labels are joined with spaces.
            System.Func<string[]> rows = () => Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).Find("UserInfo"))
                .Where(r => r.Find("NameLabel").GetComponent<UILabel>().text != "")
                .Select(r => string.Join(" ", new[] { "NameLabel", "LevelLabel", "RankLabel" }.Select(l => r.Find(l).GetComponent<UILabel>().text))).ToArray();
            // Waits until the ranking has come from the server and filled at least one named row.
            Assert.True(Engine.Until(() => rows().Length > 0, 300));
            // The local player, shown as Player, sits at rank 5 among the server's entries, and
            // rows run in rank order.
            Assert.Equal(new[] { "Ace Lv.30 Rank 1", "Bea Lv.18 Rank 2", "Cole Lv.11 Rank 3", "Dana Lv.6 Rank 4", "Player Lv.1 Rank 5", "Eli Lv.4 Rank 6" }, rows());
            // The blank rows shown until the ranking came are gone.
            Assert.Equal(6, grid.childCount);
            // The player's own rank, 5, is also kept on Ranking.Instance.
            Assert.Equal(5u, Ranking.Instance.rank);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void LeaderboardFillsItsRowsFromTheServerAndARowOpensThePlayersDetails()
        {
            if (TestGame.Isolated()) return;
            var shell = Boot();
            var ui = UIManager.Instance;
            TestGame.FromMainPage(shell, "PVPViewPage");
            // The page is ready once the player's own info has arrived.
            Assert.True(Engine.Until(() => ui.PVPViewPage.CurrentUserInfo != null, 300));
            shell.Tap("UIManager/PVPViewPage", "PVPViewPage.OnLeaderboardClick");
            Engine.Seconds(2f);
            var board = ui.LeaderboardPopPage;
            // The leaderboard opens on the Bronze group.
            Assert.Equal(LeaderboardPopPage.RankGroup.Bronze, board.CurrentSelectGroup);
            // Each row reads as object name, rank, player name and score; Row_00000000 is the
            // player's own row.
            System.Func<System.Collections.Generic.List<string>> rows = () => board.rankGrid.GetComponentsInChildren<LeaderboardRowController>()
                .Select(r => r.name + " " + r.Rank.text + " " + r.Name.text + " " + r.Score.text).ToList();
            // The stored players of the three higher groups come first: the Bronze list starts at 4.
            Assert.Contains("Row_00000004 4 Dana 1,040", rows());
            // The player's own entry of the list does not add a second row of the player.
            Assert.Single(rows(), r => r.StartsWith("Row_00000000"));
            // Scores are shown with thousands separators, so 1000 reads 1,000.
            Assert.Contains("Row_00000000 5 Player 1,000", rows());
            Assert.Contains("Row_00000006 6 Eli 980", rows());
            // Switching to the Diamond group shows its first place written as 1st.
            shell.Tap("UIManager/LeaderboardPopPage/Diamond", "UIToggle.set_value", "True");
            Engine.Seconds(2f);
            Assert.Contains("Row_00000001 1st Ace 1,650", rows());

            // Tapping a row opens the detail panel for that row's player.
            shell.Tap("UIManager/LeaderboardPopPage/RankView/RankGrid/Row_00000001", "LeaderboardRowController.OnClick");
            Engine.Seconds(1f);
            var detail = ui.LeaderboardDetailInfo;
            Assert.True(detail.gameObject.activeSelf);
            Assert.Equal("Ace", detail.Name.text);
            Assert.Equal("1st", detail.Rank.text);
            Assert.Equal("90", detail.Wins.text);
            // The win rate is shown as a percentage with two decimals.
            Assert.Equal("74.38%", detail.Rate.text);
            Assert.Empty(Engine.Errors);
        }
    }
}
