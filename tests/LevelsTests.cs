/*
 * Covers the map, cups, stamina recovery, missions and PvP matching in the booted game. Each test
 * taps UI objects through the shell and checks labels, global managers and values saved through
 * xDataPrefs. Every test follows the same pattern: return when TestGame.Isolated() is true, boot,
 * act, then call TestGame.NoErrors. The stamina and mission tests call manager methods directly
 * instead of tapping, to control time and counters exactly.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using belranex.UI;

namespace Tests
{
    public class LevelsTests
    {
        [Fact]
        public void MapListsTheChapterAndStartsAnUnlockedLevelOrRefusesALockedOne()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            TestGame.ToMap(shell);
            var map = UIManager.Instance.MapViewPage;
            Assert.Same(map, UIManager.Instance.CurrentViewPage);
            var cards = map.MapLevelList.GetComponentsInChildren<MapLevelItem>();
            // A fresh player sees six cards, and of the first three only 1-1 is unlocked.
            Assert.Equal(new[] { "1-1", "1-2", "1-3", "1-4", "1-5", "1-6" }, cards.Select(c => c.LevelIndex.text));
            Assert.Equal(new[] { false, true, true }, cards.Take(3).Select(c => c.Locked.activeSelf));
            Assert.Equal("Outskirts", cards[0].LevelName.text);
            Assert.Equal("xingxing", cards[0].Star1.spriteName);
            Assert.Equal("1-1    Outskirts", map.LevelName.text);
            Assert.Equal("Kill 10 enemies", map.Missions[0].text);
            // Mission keys use chapter-number-type, the same form as CurrentPlayingLevelId below.
            Assert.Equal(3, MissionManager.Instance.AllLevelMissions["1-1-0"].Count);

            // level1 is the second card, 1-2, which is locked at this point.
            shell.Tap("UIManager/MapViewPage/MapLevelList/level1", "MapLevelItem.OnLevelClick");
            Engine.Seconds(1f);
            Assert.Equal("1-2    Gas station", map.LevelName.text);
            shell.Tap("UIManager/MapViewPage", "MapViewPage.OnBtnGoOnClick");
            Engine.Seconds(1f);
            Assert.Equal("Clear the previous level first", UIPopup.instance.msg_center.text);
            // The refusal keeps the map as the current page.
            Assert.Same(map, UIManager.Instance.CurrentViewPage);
            // The popup is dismissed before the unlocked level is chosen.
            shell.Tap("Popup/UIPopup", "UIPopup.onOK");
            TestGame.NoErrors();

            shell.Tap("UIManager/MapViewPage/MapLevelList/level0", "MapLevelItem.OnLevelClick");
            Engine.Seconds(1f);
            shell.Tap("UIManager/MapViewPage", "MapViewPage.OnBtnGoOnClick");
            Engine.Seconds(1f);
            Assert.Equal("ZLevel.1.1.0", GlobalSettingManager.Instance.storeLoadSceneName);
            Assert.Equal("1-1-0", GameManager.CurrentPlayingLevelId);
            Assert.Same(UIManager.Instance.PrepareViewPage, UIManager.Instance.CurrentViewPage);
        }

        [Fact]
        public void CupsListAndStaminaRecoversOnePointPerIntervalUpToTheMaximum()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            shell.Tap("UIManager/MainPage", "MainPage.OnCupButtonClick");
            Engine.Seconds(1f);
            var cups = UIManager.Instance.CupViewPage.CupItemList.GetComponentsInChildren<CupViewItem>();
            // The cup list shows exactly one item per entry from GameManager.GetAllCups.
            Assert.Equal(GameManager.GetAllCups().Count(), cups.Length);
            Assert.Equal(4, cups.Length);
            // The icon sprite name is a fixed prefix plus the first cup's Value.
            Assert.Equal("jiangbei1_" + GameManager.GetAllCups().First().Value, cups[0].Icon.spriteName);
            Assert.Equal("+0%", cups[0].Demage.text);

            // The account says five points, recovering since 2500 s ago: two intervals have passed, the third has 100 s done.
            ServerData.generalInstance.actions = 5;
            // The asserts imply a 1200 s interval. In 2500 s two intervals (2400 s) pass, so 5
            // becomes 7, and 100 s into the third leaves 1100 s. The range allows for the time
            // spent running the test.
            ServerData.generalInstance.apRecoverTimePoint = System.DateTime.UtcNow.AddSeconds(-2500).Ticks;
            var stamina = StaminaManager.Instance;
            Assert.Equal(7, stamina.Stamina);
            Assert.InRange(stamina.SecondsLeft, 1098f, 1101f);
            // The account is re-based at 7 points with 1201 s elapsed: one full interval, so the
            // total becomes 8.
            ServerData.generalInstance.actions = stamina.Stamina;
            ServerData.generalInstance.apRecoverTimePoint = System.DateTime.UtcNow.AddSeconds(-1201).Ticks;
            // Passing false to OnApplicationPause acts as a resume, and the manager recalculates
            // from the account values.
            stamina.OnApplicationPause(false);
            Engine.Frames(2);
            Assert.Equal(8, stamina.Stamina);
            // A day holds 72 intervals of 1200 s, far more than needed, so stamina stops at
            // MAX_STAMINA.
            ServerData.generalInstance.apRecoverTimePoint = System.DateTime.UtcNow.AddDays(-1).Ticks;
            stamina.OnApplicationPause(false);
            Assert.Equal(StaminaManager.MAX_STAMINA, stamina.Stamina);
            TestGame.NoErrors();
        }

        [Fact]
        public void LifetimeMissionFollowsTheStatsCountersAndGrantsItsRewardOnce()
        {
            if (TestGame.Isolated()) return;
            TestGame.Booted();
            var mission = MissionManager.Instance.Query(MissionCategory.Total, MissionType.KillEnemy);
            Assert.Equal(MissionState.Progress, mission.CurrentState());
            DataCollector.Collect(DataType.KillEnemy, 60);
            // 60 kills give 0.6 progress, so the target is 100. The further 40 reach it and the
            // mission becomes Complete.
            Assert.Equal(0.6f, mission.Progress, 3);
            DataCollector.Collect(DataType.KillEnemy, 40);
            Assert.Equal(MissionState.Complete, mission.CurrentState());

            var cash = GameManager.PlayerCash;
            // The first FinishTotal pays 500 and moves the mission to Reward. The second pays
            // nothing, because the mission is no longer Complete.
            MissionManager.Instance.FinishTotal();
            Assert.Equal(cash + 500, GameManager.PlayerCash);
            Assert.Equal(MissionState.Reward, mission.CurrentState());
            MissionManager.Instance.FinishTotal();
            Assert.Equal(cash + 500, GameManager.PlayerCash);
            // The state is saved as an int under the mission's key with "_State" appended.
            Assert.Equal((int)MissionState.Reward, xDataPrefs.Get("Mission", mission.Key + "_State", 0));
            TestGame.NoErrors();
        }

        [Fact]
        public void MissionBoardListsTheDayAndMainMissionsAndAClaimOfADoneOneGrantsItsRewardOnce()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            // Three daily plays are recorded before the board opens, so the row shows 3/3 and
            // offers the claim.
            MissionController.Instance.Collect(MissionController.MissionGroup.Daily, MissionController.MissionName.PlayGame, 3, "0");
            shell.Tap("UIManager/MainPage", "MainPage.OnBtnMissionClick");
            Engine.Seconds(1f);
            var board = UIManager.Instance.MissionViewPage;
            Assert.Same(board, UIManager.Instance.CurrentViewPage);
            var row = board.DailyMissionGrid.GetComponentsInChildren<MissionItem>().First(m => m.MissionNameLabel.text == Localization.Get("mission-daily-PlayGame-title"));
            Assert.Equal("3/3", row.ProgressLabel.text);
            Assert.True(row.ReceiveButton.activeSelf);

            var cash = GameManager.PlayerCash;
            // The row is tapped by its own generated object name under the grid.
            shell.Tap("UIManager/MissionViewPage/DailyMissionGrid/" + row.name, "MissionItem.OnReceiveClick");
            Engine.Seconds(1f);
            Assert.Equal(cash + 1000, GameManager.PlayerCash);
            // After a claim the daily mission's CurrentComplete is -1.
            Assert.Equal(-1, MissionController.Instance.GetDailyMission("PlayGame").CurrentComplete);
            Assert.False(row.ReceiveButton.activeInHierarchy);
            Assert.True(row.CompleteGroup.activeSelf);

            // The Main tab is switched by setting the toggle's value to "True".
            shell.Tap("UIManager/MissionViewPage/ToggleMain", "UIToggle.set_value", "True");
            Engine.Seconds(1f);
            Assert.Equal(BaseMission.MissionTypes.Main, board.Tab);
            Assert.NotEmpty(board.MainMissionGrid.GetComponentsInChildren<MissionItem>());
            TestGame.NoErrors();
        }

        [Fact]
        public void PvpMatchingStoresTheOpponentAndTheConfirmPageStartsThePvpLoad()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            TestGame.FromMainPage(shell, "PVPViewPage");
            var pvp = UIManager.Instance.PVPViewPage;
            // Bounded wait for the player's PvP info to arrive before reading the score label.
            Assert.True(Engine.Until(() => pvp.CurrentUserInfo != null, 300));
            Engine.Seconds(1f);
            Assert.Equal(pvp.CurrentUserInfo.score.ToString(), pvp.Score.text);

            shell.Tap("UIManager/PVPViewPage", "PVPViewPage.OnMatchClick");
            TestGame.NoErrors();
            var confirm = UIManager.Instance.PVPMatchConfirmViewPage;
            Assert.True(Engine.Until(() => UIManager.Instance.CurrentViewPage == confirm, 300));
            // The stored player nearest in score (Eli, 980, to the new player's 1000).
            Assert.Equal("Eli", GlobalSettingManager.Instance.PvpPlayer.name);
            Assert.Equal("Eli", confirm.RedName.text);
            // The confirm step stores the same info object as the rank, not a different instance.
            Assert.Same(pvp.CurrentUserInfo, GlobalSettingManager.Instance.PvpRank);
            Engine.Seconds(1f);

            shell.Tap("UIManager/PVPMatchConfirmViewPage", "PVPMatchConfirmViewPage.OnStartBtnClick");
            // Start first loads the "Loading" scene, with PVP stored as the scene to load next.
            Assert.True(Engine.Until(() => Application.loadedLevelName == "Loading", 300));
            Assert.Equal("PVP", GlobalSettingManager.Instance.storeLoadSceneName);
            TestGame.NoErrors();
        }
    }
}
