/*
 * Drives the booted game through its screens with simulated taps and checks the resulting page,
 * scene name, saved data and balances for four flows: the weapon challenge, the tutorial guide,
 * sweeping a cleared level, and the endless elevator run. Each test returns early when
 * TestGame.Isolated() is true. Otherwise it boots through TestGame, taps named objects through the
 * shell, and lets time pass with Engine.Seconds, Frames or Until. It ends with TestGame.NoErrors.
 * All flows read and change global singletons such as UIManager, GameManager and
 * GlobalSettingManager, so each assertion depends on the state the taps before it left.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using belranex.UI;

namespace Tests
{
    public class LevelScreensTests
    {
        [Fact]
        public void WeaponChallengeStartsAChallengeLevelWithTheTrialGunAndCountsTries()
        {
            if (TestGame.Isolated()) return;
            // The trial gun of the data (AK 47, "zhuqiang01", chapter 101).
            GameServerStub.Clock = () => new System.DateTime(2026, 1, 3, 12, 0, 0, System.DateTimeKind.Utc);
            var shell = TestGame.Booted();
            // Three passes. Passes 0 and 1 start and play the level, then return to the UI. Pass 2
            // only checks the start request and breaks, so the tries label reads 2, 1 and then 0
            // (2 - tries).
            for (int tries = 0; tries < 3; tries++)
            {
                shell.Tap("UIManager/MainPage", "MainPage.OnThirdBtnClick");
                Engine.Seconds(1f);
                var page = UIManager.Instance.ChallengeViewPage;
                Assert.Same(page, UIManager.Instance.CurrentViewPage);
                Assert.Equal("zhuqiang01", ItemsDataBase.Instance.TrialWeapon.PName);
                Assert.Equal("Level 10", page.WeaponLevel.text);
                // Power is the trial weapon's damage at level 10 in two-decimal "N2" form, the
                // same level the label above shows.
                Assert.Equal(ItemsDataBase.Instance.TrialWeapon.LevelDamage(10).ToString("N2"), page.Power.text);
                Assert.Equal(101, GameManager.CurrentPlayingLevel.Chapter);
                Assert.Equal(4, GameManager.CurrentPlayingLevel.Type);
                Assert.Equal("32", page.Fragment.spriteName);
                Assert.Equal("Tries left: " + (2 - tries), page.RestTimes.text);
                shell.Tap("UIManager/ChallengeViewPage", "ChallengeViewPage.OnStartBtnClick");
                var scene = GlobalSettingManager.Instance.storeLoadSceneName;
                // The stored scene name is ZLevel.<chapter>.<number>.<type>. Chapter 101 and type
                // 4 are asserted above, so a level number of 3 gives "ZLevel.101.3.4".
                Assert.Equal("ZLevel.101." + GameManager.CurrentPlayingLevel.Number + ".4", scene);
                // On the last pass nothing is waited for, because the refusal is checked after the
                // loop.
                if (tries == 2) break;
                // Bounded wait: the test fails if the challenge scene and its GamingManager are
                // not both up within the limit.
                Assert.True(Engine.Until(() => Application.loadedLevelName == scene && GamingManager.Instance != null, 3000), "challenge level loaded");
                Engine.Seconds(1f);
                // The loaded level's weapon controller must include the trial weapon's ID.
                Assert.Contains(ItemsDataBase.Instance.TrialWeapon.ID, Object.FindObjectOfType<PlayerWeaponsController>().WeaponID);
                // The challenge play counter rises by one per started level: 1 after pass 0 and 2
                // after pass 1.
                Assert.Equal(tries + 1, MissionController.Instance.QueryChallengeInfo(MissionController.MissionName.PlayChallengeGame));
                TestGame.NoErrors();
                // Reloading the UI scene brings back the main page, which the next pass taps
                // again.
                Engine.LoadNow("UI", false);
                Engine.Seconds(1f);
            }
            // No tries left: the start is refused with a message and nothing loads.
            Engine.Seconds(1f);
            Assert.Equal("UI", Application.loadedLevelName);
            // The refusal shows the localized text for the key, not the key itself.
            Assert.Equal(Localization.Get("challenge-msg-NotEnough"), UIPopup.instance.msg_center.text);
            TestGame.NoErrors();
        }

        [Fact]
        public void TutorialAdvancesStepByStepOnItsMessagesAndSavesTheStep()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            var guide = Object.FindObjectOfType<GuideUI>();
            // A fresh boot starts at guide step 1 with the guide background shown.
            Assert.Equal(1, GameManager.GuideStepNumber);
            Assert.True(guide.BG.activeSelf);
            Assert.Equal("Tap here to start the game", guide.Tip.TipLabel.text);

            // Each guide-button tap raises the step by one and moves the UI. Step 1 to 2 opens the
            // map, 2 to 3 selects level 1-1, and 3 to 4 opens the prepare page.
            shell.Tap("UIManager/GuideUI", "GuideUI.OnGuideButtonClick");
            Engine.Seconds(1f);
            Assert.Same(UIManager.Instance.MapViewPage, UIManager.Instance.CurrentViewPage);
            Assert.Equal(2, GameManager.GuideStepNumber);
            Assert.Equal("Choose this level", guide.Tip.TipLabel.text);

            shell.Tap("UIManager/GuideUI", "GuideUI.OnGuideButtonClick");
            Engine.Seconds(1f);
            Assert.Equal(3, GameManager.GuideStepNumber);
            Assert.Equal("1-1    Outskirts", UIManager.Instance.MapViewPage.LevelName.text);
            shell.Tap("UIManager/GuideUI", "GuideUI.OnGuideButtonClick");
            Engine.Seconds(1f);
            Assert.Same(UIManager.Instance.PrepareViewPage, UIManager.Instance.CurrentViewPage);
            Assert.Equal(4, GameManager.GuideStepNumber);
            // By the name scheme the last part is the type, so a tutorial start stores a type-0
            // level.
            Assert.Equal("ZLevel.1.1.0", GlobalSettingManager.Instance.storeLoadSceneName);
            TestGame.NoErrors();

            // The step is saved; a restart rewinds it to the first step of its group while level 1 has no stars.
            Assert.Equal(4, xDataPrefs.Get("Player", "GuideStep", 0));
            Engine.LoadNow("UI", false);
            Engine.Seconds(1f);
            // The saved value was 4, yet after the reload the live step reads 1.
            Assert.Equal(1, GameManager.GuideStepNumber);
            Assert.Equal("Tap here to start the game", Object.FindObjectOfType<GuideUI>().Tip.TipLabel.text);
            TestGame.NoErrors();
        }

        [Fact]
        public void SweepOfAThreeStarLevelSpendsDiamondsAndStaminaAndGrantsRewardsOrRefuses()
        {
            if (TestGame.Isolated()) return;
            // Level 1-1 won with three stars (each unit shot in the head), back to the map.
            var shell = TestGame.Level(true);
            TestGame.Win();
            TestGame.Leave(shell);
            TestGame.ToMap(shell);
            var map = UIManager.Instance.MapViewPage;
            // level0 is the first card on the map, level 1-1.
            shell.Tap("UIManager/MapViewPage/MapLevelList/level0", "MapLevelItem.OnLevelClick");
            Engine.Seconds(1f);
            TestGame.NoErrors();

            var stamina = ActionManager.Instance.Stamina;
            var diamonds = GameManager.PlayerDiamond;
            var cash = GameManager.PlayerCash;
            // One sweep costs 6 stamina, so ten sweeps need 60. Any stamina from 6 up to 59 lets a
            // single sweep pass and makes the ten-sweep fail.
            Assert.True(stamina >= 6 && stamina < 60, "stamina " + stamina);
            shell.Tap("UIManager/MapViewPage", "MapViewPage.OnSweep10ButtonClick");
            Engine.Seconds(1f);
            Assert.Equal(Localization.Get("msg-stamina-not-enouth"), UIPopup.instance.msg_center.text);
            // The refused ten-sweep leaves both diamonds and stamina unchanged.
            Assert.Equal(diamonds, GameManager.PlayerDiamond);
            Assert.Equal(stamina, ActionManager.Instance.Stamina);
            // The popup is dismissed so the next tap reaches the map page.
            shell.Tap("Popup/UIPopup", "UIPopup.onOK");
            Engine.Seconds(1f);

            // The stock is read before the sweep, which should add exactly one of this item.
            var item = ItemsDataBase.Instance.GetItem("Decelerate");
            var stock = item.ItemsStock;
            shell.Tap("UIManager/MapViewPage", "MapViewPage.OnSweep1ButtonClick");
            Engine.Seconds(3f);
            // A single sweep costs 6 stamina and 1 diamond.
            Assert.Equal(stamina - 6, ActionManager.Instance.Stamina);
            Assert.Equal(diamonds - 1, GameManager.PlayerDiamond);
            // Gold is a base of 600 plus the first reward of every 1-1-0 mission already done. For
            // example, done missions worth 200 raise cash by 800 and the label reads "800".
            var done = MissionManager.Instance.AllLevelMissions["1-1-0"].Where(m => m.IsDone()).Sum(m => m.Rewards[0].value);
            Assert.Equal(cash + 600 + done, GameManager.PlayerCash);
            Assert.Equal(stock + 1, item.ItemsStock);
            var rewards = UIManager.Instance.SweepViewPage.RewardsList.transform;
            var first = rewards.Find("reward1").GetComponent<SweepRewardItem>();
            Assert.Equal((600 + done).ToString("N0"), first.GoldLabel.text);
            Assert.Equal("6", first.EXPLabel.text);
            // The sweep page's reward list holds two children. reward1 is the entry for this
            // sweep.
            Assert.Equal(2, rewards.childCount);
            TestGame.NoErrors();

            // Too few diamonds: refused before anything is spent.
            GameManager.PlusOrMinusPlayerDiamond(-(int)GameManager.PlayerDiamond);
            shell.Tap("UIManager/MapViewPage", "MapViewPage.OnSweep1ButtonClick");
            Engine.Seconds(1f);
            Assert.Equal("Not enough diamonds to sweep", UIPopup.instance.msg_center.text);
            // Stamina stays at the value left by the earlier sweep, so the refusal happened before
            // any stamina was spent.
            Assert.Equal(stamina - 6, ActionManager.Instance.Stamina);
            TestGame.NoErrors();
        }

        [Fact]
        public void EndlessModeStartsTheElevatorRunWhichLoadsItsFirstMapAndRaisesTheFloorEventOncePerChange()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            var floors = new System.Collections.Generic.List<int>();
            // Every floor number raised by the static event is recorded in order.
            ElevatorLevelManager.OnElevatorFloorChange += floors.Add;
            // The main page's fourth button: the map lists the endless levels (type 3), Go picks 1-1.
            shell.Tap("UIManager/MainPage", "MainPage.OnFourthBtnClick");
            Engine.Seconds(1f);
            Assert.Equal("1-1    Outskirts", UIManager.Instance.MapViewPage.LevelName.text);
            shell.Tap("UIManager/MapViewPage", "MapViewPage.OnBtnGoOnClick");
            Engine.Seconds(1f);
            // The endless start stores a type-3 level.
            Assert.Equal("ZLevel.1.1.3", GlobalSettingManager.Instance.storeLoadSceneName);
            shell.Tap("UIManager/PrepareViewPage", "PrepareViewPage.OnBtnStartClick");
            // The endless level's scene (no "Elevator" name) is floor 1; the first of the run's maps is floor 2.
            Assert.True(Engine.Until(() => floors.Count == 2 && LevelManager.IsSceneDoneLoaded, 3000));
            var elevator = ElevatorLevelManager.Instance;
            // Two of the chapter's three elevator maps (levels 10-12), each loaded once; the level plays in the first.
            var first = elevator.CurrentMap.Scene;
            Assert.Equal(first, Application.loadedLevelName);
            Assert.Matches(@"^ZLevel\.1\.1[0-2]\.0$", first);
            // LevelSettings still names the endless level, even though the active scene is the
            // elevator map.
            Assert.Equal("ZLevel.1.1.3", LevelManager.Instance.LevelSettings.Name);
            Assert.Equal(1, elevator.Maps.Count);
            Assert.NotNull(GameObject.Find("ElevatorCar"));

            // Back in the UI the run ends: the manager and the objects it kept are gone.
            Engine.LoadNow("UI", false);
            Engine.Frames(5);
            // Exactly [1, 2]: unloading into the UI raised no further floor events.
            Assert.Equal(new[] { 1, 2 }, floors);
            Assert.Null(GameObject.Find("ElevatorCar"));
            // Unity's overloaded == treats a destroyed object as null, so this passes while the
            // test still holds the reference. Assert.Null would check the raw reference instead.
            Assert.True(elevator == null);
            TestGame.NoErrors();
        }
    }
}
