/*
 * Plays single-player levels end to end: each test returns early when TestGame.Isolated() is true,
 * otherwise loads a level through TestGame.Level, then steps the engine and checks the HUD states,
 * result screens, missions, time scale, camera and the stub server's map records. PlayerKilled,
 * Swipe and Yaw are shared helpers. PlayerKilled waits for the first wave, holds its AI and kills
 * the player. Swipe feeds a horizontal drag to the swipe pad, and Yaw turns the camera's heading
 * into a signed angle. Tests that pass a third argument reach levels 1-2 to 1-5 and watch their
 * wave events: cover moves, a kill target, a reinforcement, a boss intro and a time limit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LevelPlayTests
    {
        /// <summary>The first unit of the waves kills the player.</summary>
        static void PlayerKilled()
        {
            // Polls with a limit of 600 until at least one unit exists, because the hit below
            // needs an attacker.
            Assert.True(Engine.Until(() => AgentEnemy.AgentEnemies.Count > 0, 600), "the first wave spawns");
            var enemy = AgentEnemy.AgentEnemies.Values.First();
            // IsSkipAi is set and two frames pass so the flag applies before the hit.
            WaveManager.Instance.IsSkipAi = true;
            Engine.Frames(2);
            var player = PlayerController.Player;
            // Twice MaxHP makes the single hit lethal whatever the current health; for example,
            // 200 damage against a 100 HP player.
            TestGame.Hit(player, enemy, player.MaxHP * 2);
            Engine.Frames(2);
        }

        [Fact]
        public void KillingTheLastUnitOfTheWavesWinsWithStarsOfTheDoneMissionsRewardsAndUpload()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Level(true);
            var gaming = GamingManager.Instance;
            var missions = MissionManager.Instance.CurrentLevelMission;
            Assert.Equal(3, missions.Count);

            // The player shoots each unit of the waves in the head as it comes (11 kills); the last
            // kill wins the level with its three missions done (kills, headshots, headshot kills).
            var gun = ItemsDataBase.Instance.GetGunByPName("zhuqiang06");
            // Fragments are read before the win so the one-fragment gun reward can be checked
            // afterwards.
            var fragments = gun.CurrentFragments;
            TestGame.Win();
            var victory = gaming.VictoryResult.GetComponent<VictoryResultController>();
            // All three stars are active because all three missions were completed on the way to
            // the win.
            Assert.Equal(new[] { true, true, true }, victory.stars.Select(s => s.gameObject.activeSelf));
            Assert.Equal("600", victory.LevelReward.text);
            // Half a second lets the HUD transition finish, with the result canvas fully shown and
            // the gaming canvas hidden.
            Engine.Seconds(0.5f);
            Assert.Equal(1f, gaming.UIManager.Result.alpha);
            Assert.Equal(0f, gaming.UIManager.Gaming.alpha);
            Assert.IsType<GamingUIStateVictory>(gaming.UIManager.StateMachine.currentState);
            // The first mission moves to the Reward state once the win is processed.
            Assert.Equal(MissionState.Reward, missions[0].CurrentState());
            // Winning adds exactly one fragment to the gun read above.
            Assert.Equal(fragments + 1, gun.CurrentFragments);

            // The server's map list, fetched by player id, confirms the upload: the level-1
            // section of the first chapter entry holds 3 stars and a 1 for each completed mission.
            var maps = Newtonsoft.Json.Linq.JArray.Parse(TestGame.Get("maps?playerid=" + ServerData.generalInstance.playerId));
            var section = maps[0]["sections"].First(s => (int)s["level"] == 1);
            Assert.Equal(3, (int)section["star"]);
            Assert.Equal(new[] { 1, 1, 1 }, section["mission"].Select(m => (int)m));

            // The result screen's menu button goes back through "Loading" to the hub.
            TestGame.Leave(shell);
            // The map reads the server's list: the won level has its star and the next one is open.
            TestGame.ToMap(shell);
            var cards = UIManager.Instance.MapViewPage.MapLevelList.GetComponentsInChildren<MapLevelItem>();
            // Among the first three map cards, the first two are unlocked (the won level and the
            // one it opened) and the third stays locked.
            Assert.Equal(new[] { false, false, true }, cards.Take(3).Select(c => c.Locked.activeSelf));
            Assert.Equal("xingxing_1", cards[0].Star2.spriteName);
            TestGame.NoErrors();
        }
    
        [Fact]
        public void AVictoryWhoseUploadGetsNoAnswerStillShowsItsStarsMissionsAndScores()
        {
            if (TestGame.Isolated()) return;
            TestGame.Level(true);
            // With the stub stopped the upload fails, so the stars, mission marks and reward
            // checked below cannot come from a server reply.
            GameServerStub.Stop();
            TestGame.Win();
            var victory = GamingManager.Instance.VictoryResult.GetComponent<VictoryResultController>();
            Assert.Equal(new[] { true, true, true }, victory.stars.Select(s => s.gameObject.activeSelf));
            Assert.All(victory.missions, m => Assert.True(m.gameObject.activeSelf));
            Assert.Equal("600", victory.LevelReward.text);
        }

        [Fact]
        public void LossOffersARevivePaidWithARevivalItemThatPutsThePlayerBack()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Level(true);
            var item = ItemsDataBase.Instance.GetItem("Item_02");
            // Two revival items in stock: the revive spends one and one remains, as the stock
            // check after the tap shows.
            item.ItemsStock = 2;
            PlayerKilled();
            var player = PlayerController.Player;
            Assert.False(player.IsAlive);
            // While the loss camera is active the Source camera's object is inactive, and the
            // revive offer is not yet shown.
            var loose = Object.FindObjectOfType<SpecialAniManager>().LooseCamera;
            Assert.True(loose.gameObject.activeSelf);
            Assert.False(loose.Source.gameObject.activeSelf);
            Assert.False(loose.Revive.activeSelf);
            // The end of the camera's fly-up (its clip's event) offers the revive.
            Assert.True(Engine.Until(() => loose.Revive.activeSelf, 90), "the fly-up's end offers the revive");

            // Tap invokes OnReviveClick on the loss camera's object, which is found by its scene
            // path.
            shell.Tap(TestGame.PathOf(loose), "LooseCamera.OnReviveClick");
            // The item is charged at the tap, before the player is back.
            Assert.Equal(1, item.ItemsStock);
            Assert.False(loose.Revive.activeSelf);
            // After 1.5 s the revive has finished: the player is alive at full health, and the
            // normal camera has replaced the loss camera.
            Engine.Seconds(1.5f);
            Assert.True(player.IsAlive);
            Assert.Equal(player.MaxHP, player.CurrentHP);
            Assert.False(loose.gameObject.activeSelf);
            Assert.True(loose.Source.gameObject.activeSelf);
            // The withdrawn 5 s confirmation does not end the level later.
            Engine.Seconds(5f);
            Assert.False(GamingManager.Instance.LooseResult.activeSelf);
            TestGame.NoErrors();
        }

        [Fact]
        public void LossWithoutAReviveEndsTheLevelWithItsResult()
        {
            if (TestGame.Isolated()) return;
            TestGame.Level(true);
            // With zero stock no revive can be offered, so the end of the fly-up leads straight to
            // the loss result.
            ItemsDataBase.Instance.GetItem("Item_02").ItemsStock = 0;
            // Seeds 10 kills and a best combo of 4 before dying; the combo of 4 and total of 40
            // asserted on the result screen come from these values.
            DataCollector.Collect(DataType.KillEnemy, 10);
            DataCollector.Collect(DataType.LevelBestCombo, 4);
            var missions = MissionManager.Instance.CurrentLevelMission;
            PlayerKilled();
            var loose = Object.FindObjectOfType<SpecialAniManager>().LooseCamera;
            var gaming = GamingManager.Instance;
            var result = gaming.LooseResult.GetComponent<LooseResultController>();
            // No stock: the end of the fly-up confirms the loss at once.
            Assert.True(Engine.Until(() => gaming.LooseResult.activeInHierarchy, 90), "the fly-up's end confirms the loss");
            Assert.False(loose.Revive.activeSelf);
            Assert.False(loose.gameObject.activeSelf);
            Engine.Seconds(1f);
            Assert.Equal(1f, gaming.UIManager.Result.alpha);
            Assert.IsType<GamingUIStateLoose>(gaming.UIManager.StateMachine.currentState);
            // A lost level pays no level reward.
            Assert.Equal("0", result.LevelReward.text);
            Assert.Equal("4", result.Combo.text);
            Assert.Equal("40", result.TotalScore.text);
            // The second mission stays Idle because it was not met before the loss.
            Assert.Equal(MissionState.Idle, missions[1].CurrentState());
            TestGame.NoErrors();
        }
    
        [Fact]
        public void HudMovesBetweenGamingPauseAndMissionStates()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Level();
            var gaming = GamingManager.Instance;
            var ui = gaming.UIManager;
            // Half a second lets the opening HUD state settle: gaming canvas shown, pause and
            // result hidden.
            Engine.Seconds(0.5f);
            Assert.IsType<GamingUIStateGaming>(ui.StateMachine.currentState);
            Assert.Equal(new[] { 1f, 0f, 0f }, new[] { ui.Gaming.alpha, ui.Pause.alpha, ui.Result.alpha });

            // Pause zeroes Time.timeScale and blocks gaming input at once; the pause state and its
            // canvas alphas are checked only after 30 frames.
            shell.Tap("Level/GamingManager", "GamingManager.Pause");
            Assert.Equal(0f, Time.timeScale);
            Assert.False(gaming.CanClickGamingUI);
            Engine.Frames(30);
            Assert.IsType<GamingUIStatePause>(ui.StateMachine.currentState);
            Assert.Equal(new[] { 0f, 1f }, new[] { ui.Gaming.alpha, ui.Pause.alpha });
            // Only the pause canvas takes raycasts, so taps cannot reach the gaming HUD behind it.
            Assert.True(ui.Pause.blocksRaycasts);
            Assert.False(ui.Gaming.blocksRaycasts);

            // Resume restores the time scale and gaming input; after half a second the gaming
            // canvas is back and the pause canvas is hidden.
            shell.Tap("Level/GamingManager", "GamingManager.Resume");
            Engine.Seconds(0.5f);
            Assert.Equal(1f, Time.timeScale);
            Assert.True(gaming.CanClickGamingUI);
            Assert.Equal(new[] { 1f, 0f }, new[] { ui.Gaming.alpha, ui.Pause.alpha });

            // ShowMissions stops time too, and shows the start button with its mission icon in
            // place of the bubble.
            shell.Tap("Level/GamingManager", "GamingManager.ShowMissions");
            Assert.IsType<GamingUIStateMission>(ui.StateMachine.currentState);
            Assert.Equal(0f, Time.timeScale);
            var button = SceneAniManager.Instance.transform.Find("UICamera/Downside/ButtonPanel/StartButton");
            Assert.True(button.gameObject.activeInHierarchy);
            Assert.False(button.Find("Bubble").gameObject.activeSelf);
            Assert.True(button.Find("MissionIcon").gameObject.activeSelf);
            // Leaving the mission state by Resume restores time and the gaming state without any
            // wait.
            shell.Tap("Level/GamingManager", "GamingManager.Resume");
            Assert.Equal(1f, Time.timeScale);
            Assert.IsType<GamingUIStateGaming>(ui.StateMachine.currentState);
            TestGame.NoErrors();
        }
    
        [Fact]
        public void LevelReadsItsSettingsAndPointsAndMovesThePlayerBetweenCoversOnItsWavesMoveEvents()
        {
            if (TestGame.Isolated()) return;
            // Level 1-2: its second wave turns the player right (CoverRight), its third takes it
            // forward (Advance's PlayerMoveForward), then left once there (its finish message).
            TestGame.Level(true, null, 2);
            var lm = LevelManager.Instance;
            Assert.Equal("ZLevel.1.2.0", lm.LevelSettings.Name);
            Assert.Equal("ZLevel.1.2.0_Art", lm.LevelSettings.Scene);
            // Two rows of player points with two points each; the names follow the row.column
            // pattern seen in the covers list below.
            Assert.Equal(new[] { 2, 2 }, lm.PlayerControlPoints.Select(r => r.Length));
            Assert.Equal("Player.0.0", lm.CurrentPlayerControlPoint.name);
            Assert.Equal("Enemy.Boss", lm.GetEnemyControlPoint("Boss").name);
            Assert.Single(lm.VictoryControlPoints);
            var player = PlayerController.Player.transform;
            Assert.True(Engine.Until(() => PlayerController.PlayerState == PlayerState.Crouch, 900), "at the first cover");
            // The first cover sits at the world origin, within one unit.
            Assert.True((player.position - Vector3.zero).magnitude < 1f);

            var moves = new System.Collections.Generic.List<string>();
            // The listeners record each MoveAround and MoveForward broadcast with its flag, so the
            // order of move starts and ends can be compared at the end.
            Messenger.AddListener<bool>("MoveAround", b => moves.Add("around " + b));
            Messenger.AddListener<bool>("MoveForward", b => moves.Add("forward " + b));
            var covers = new System.Collections.Generic.List<string>();
            // Each poll shoots every unit and records the current point when the player crouches
            // at a point not last recorded, so each arrival is counted once; polling stops at
            // three covers.
            Assert.True(Engine.Until(() =>
            {
                TestGame.ShootAll();
                if (PlayerController.PlayerState == PlayerState.Crouch && covers.LastOrDefault() != lm.CurrentPlayerControlPoint.name)
                    covers.Add(lm.CurrentPlayerControlPoint.name);
                return covers.Count == 3;
            }, 6000), "the covers taken " + string.Join(",", covers));
            Assert.Equal(new[] { "Player.0.0", "Player.0.1", "Player.1.0" }, covers);
            // The third cover lies 10 units forward along z from the origin.
            Assert.True((player.position - new Vector3(0, 0, 10)).magnitude < 1f);
            // Each move broadcasts true at its start and false at its end: around (right),
            // forward, then around (left).
            Assert.Equal(new[] { "around True", "around False", "forward True", "forward False", "around True", "around False" }, moves);
            TestGame.NoErrors();
        }

        [Fact]
        public void SlowMotionTakesTheLowestUnexpiredScaleEndsOnTimeAndPauseStopsGameTime()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Level();
            // The slow button sets a scale of 0.3.
            shell.Tap("Level/Combat/CombatHUD/SlowButton", "GameSlowButton.OnSlowButtonClick");
            Assert.Equal(0.3f, TimeManager.TimeScale);
            var tag = new object();
            // A tagged slow at 0.05 for 5 s and an untagged one at 0.5 for 1 s overlap the
            // button's 0.3; the lowest unexpired scale wins, giving 0.05.
            TimeManager.StartSlowTimeWithTag(tag, 0.05f, 5f);
            TimeManager.SlowTime(0.5f, 1f);
            Engine.Frames(1);
            Assert.Equal(0.05f, TimeManager.TimeScale);
            // Stopping the tag removes 0.05, so 0.3 is now the lowest, since 0.5 is higher.
            TimeManager.StopSlowTimeWithTag(tag);
            Engine.Frames(1);
            Assert.Equal(0.3f, TimeManager.TimeScale);
            // TimeManager keeps its own scale; Unity's Time.timeScale stays at 1 during slow
            // motion.
            Assert.Equal(1f, Time.timeScale);

            // Five seconds of slowed time at 0.3 last about 16.7 s.
            float game = TimeManager.GameTime;
            // At 16 s of real time the slow is still on, and game time has advanced about 16 × 0.3
            // = 4.8, inside 4.7 to 4.9.
            Engine.Seconds(16f);
            Assert.Equal(0.3f, TimeManager.TimeScale);
            Assert.InRange(TimeManager.GameTime - game, 4.7f, 4.9f);
            // One more second passes the end at about 16.7 s, so the scale is back at 1.
            Engine.Seconds(1f);
            Assert.Equal(1f, TimeManager.TimeScale);

            // PauseTime zeroes Time.timeScale, and GameTime then stays frozen through a
            // slow-button tap and 60 frames.
            TimeManager.PauseTime();
            Assert.Equal(0f, Time.timeScale);
            game = TimeManager.GameTime;
            shell.Tap("Level/Combat/CombatHUD/SlowButton", "GameSlowButton.OnSlowButtonClick");
            Engine.Frames(60);
            Assert.Equal(game, TimeManager.GameTime);
            // While paused, TimeManager.TimeScale reads 1 and the tapped slow does not apply; 0.3
            // appears only after UnpauseTime.
            Assert.Equal(1f, TimeManager.TimeScale);
            TimeManager.UnpauseTime();
            Engine.Frames(1);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(0.3f, TimeManager.TimeScale);
            TestGame.NoErrors();
        }
    
        [Fact]
        public void AKillTargetEventWinsTheLevelAtItsCount()
        {
            if (TestGame.Isolated()) return;
            // Level 1-4's first wave sets a target of 12 kills (KillTarget12); its waves hold more.
            TestGame.Level(true, null, 4);
            // CheckCount reaches 12 once the first wave has set its kill target.
            Assert.True(Engine.Until(() => WaveEventManager.Instance.CheckCount == 12, 300), "the target is set");
            // Shoots every unit on each poll until IsLastEnemy reports the target met; exactly 12
            // kills show that the level ends at the target and not when its waves run out.
            Assert.True(Engine.Until(() =>
            {
                TestGame.ShootAll();
                return WaveManager.Instance.IsLastEnemy;
            }, 30000), "the target met");
            Assert.Equal(12, AgentEnemy.EnemiesKilledCount);
            TestGame.Win();
            TestGame.NoErrors();
        }

        [Fact]
        public void AReinforcementEventBringsAnAllyToItsPoint()
        {
            if (TestGame.Isolated()) return;
            // Level 1-3's first wave calls Ally_02 to the point "Reinforce_1" (Reinforcement2).
            TestGame.Level(true, null, 3);
            // An ally with index 3 marks the reinforcement's arrival, and the last ally in the
            // list is then taken as that ally.
            Assert.True(Engine.Until(() => AllyManager.Instance.Allies.Any(a => a.AllyIndex == 3), 300), "the reinforcement comes");
            var ally = AllyManager.Instance.Allies.Last();
            Assert.Equal("Ally_02", ally.AllyComponent.AllyModel.ID);
            var point = LevelManager.Instance.GetEnemyControlPoint("Reinforce_1").transform.position;
            // The 0.5 tolerance checks that the ally has actually walked to Reinforce_1.
            Assert.True(Engine.Until(() => Vector3.Distance(ally.transform.position, point) < 0.5f, 900), "at its point");
            TestGame.NoErrors();
        }

        [Fact]
        public void BossIntroPlaysItsClipWithEnemiesHeldThenGivesControlBackAndItsArmTakesItDown()
        {
            if (TestGame.Isolated()) return;
            // Level 1-5's boss, of its second wave: its arrival broadcasts its intro clip (Host.BossArrival).
            TestGame.Level(true, null, 5);
            // The boss camera is inactive before the boss appears and already active once
            // TestGame.Unit has returned Boss_01.
            var boss = Object.FindObjectOfType<SpecialAniManager>().BossCamera;
            var gaming = GamingManager.Instance.UIManager.Gaming;
            Assert.False(boss.gameObject.activeSelf);
            var unit = TestGame.Unit<AgentEnemy>("Boss_01");
            Assert.True(boss.gameObject.activeSelf);
            // At 0.6 s the intro is mid-play: the HUD is hidden and enemies are held still by
            // CanMove and IsPresetEnemy.
            Engine.Seconds(0.6f);
            Assert.True(boss.Target.gameObject.activeSelf);
            Assert.False(boss.Source.gameObject.activeSelf);
            Assert.Equal(0f, gaming.alpha);
            Assert.True(boss.Target.GetCurrentAnimatorStateInfo(0).IsName("Boss01Arrives"));
            Assert.False(AgentEnemy.CanMove);
            Assert.True(AgentEnemy.IsPresetEnemy);

            // The clip (a nominal second) and the fade back.
            Engine.Seconds(1.6f);
            Assert.False(boss.gameObject.activeSelf);
            Assert.True(boss.Source.gameObject.activeSelf);
            Assert.Equal(1f, gaming.alpha);
            Assert.True(AgentEnemy.CanMove);
            Assert.False(AgentEnemy.IsPresetEnemy);

            // A shot at its arm, a part of its first step, takes it down and offers the takedown.
            TestGame.Shoot(unit, "Arm");
            // The arm hit switches the boss straight to EnemyTakeDownState; the close-combat
            // slider only appears afterwards.
            Assert.IsType<EnemyTakeDownState>(unit.StateMachine.currentState);
            Assert.True(Engine.Until(() => CloseCombatController.Instance.closeCombat.gameObject.activeSelf, 300), "the takedown slider shows");
            TestGame.NoErrors();
        }

        [Fact]
        public void TheTimeLimitEndsALevelNotWonInTimeInALoss()
        {
            if (TestGame.Isolated()) return;
            // Level 1-5's boss wave gives 180 s (TimeLimit180); its waves send no units here, so it is not won.
            TestGame.Level(false, null, 5);
            var loose = Object.FindObjectOfType<SpecialAniManager>().LooseCamera;
            // At exactly 180 s the loss camera is not yet active; it appears during the following
            // wait, so the limit fires at or just after 180 s.
            Engine.Seconds(180f);
            Assert.False(loose.gameObject.activeSelf);
            Assert.True(Engine.Until(() => loose.gameObject.activeSelf, 900), "the loss camera at the limit");
            // Running out of time ends the level as a game over.
            Assert.True(GameManager.IsGameOver);
            TestGame.NoErrors();
        }

        /// <summary>
        /// Reads the free camera's local yaw and maps values above 180 to negative ones; for
        /// example, 300 becomes -60, so the limits compare as signed angles.
        /// </summary>
        static float Yaw() { var y = LevelManager.FreeCamera.transform.localEulerAngles.y; return y > 180 ? y - 360 : y; }

        /// <summary>
        /// Simulates one drag: a pointer down, a drag of dx on each of the given frames, a pointer
        /// up, then 30 frames for the camera to settle; the same event object is reused throughout.
        /// </summary>
        static void Swipe(UGuiTouchSwipePad pad, float dx, int frames)
        {
            var data = new UnityEngine.EventSystems.PointerEventData { pointerId = 1, delta = new Vector2(dx, 0) };
            pad.OnPointerDown(data);
            for (int i = 0; i < frames; i++) { pad.OnDrag(data); Engine.Frames(1); }
            pad.OnPointerUp(data);
            Engine.Frames(30);
        }

        [Fact]
        public void CameraTurnsWithTheSwipePadWithinTheCoverLimitsAndTheCrosshairReportsTheEnemyUnderIt()
        {
            if (TestGame.Isolated()) return;
            TestGame.Level(true);
            Assert.True(Engine.Until(() => PlayerController.PlayerState == PlayerState.Crouch, 900), "at cover");
            var pad = Object.FindObjectOfType<UGuiTouchSwipePad>();
            float yaw = Yaw();
            // Ten frames at 5 per frame must turn the camera right by more than 5 degrees.
            Swipe(pad, 5f, 10);
            Assert.True(Yaw() > yaw + 5f, "turns right " + Yaw());
            // The cover allows -60..60; the last frame's input may pass the limit by its own size.
            Swipe(pad, 20f, 120);
            Assert.InRange(Yaw(), 58f, 63f);
            // A further swipe right leaves the yaw pinned at the right limit, and a long swipe
            // left then reaches the left limit.
            Swipe(pad, 20f, 60);
            Assert.InRange(Yaw(), 58f, 63f);
            Swipe(pad, -20f, 240);
            Assert.InRange(Yaw(), -63f, -58f);

            var cross = Object.FindObjectOfType<UGuiCrossHair>();
            Assert.True(Engine.Until(() => AgentEnemy.AgentEnemies.Count > 0, 600), "the first wave spawns");
            WaveManager.Instance.IsSkipAi = true;
            var enemy = AgentEnemy.AgentEnemies.Values.First();
            Engine.Frames(6);
            // The first enemy has not been placed in the aim yet, so the crosshair reports
            // nothing.
            Assert.False(cross.IsAimEnemy());
            var cam = cross.fpsCamera.transform;
            // The enemy is set 1.2 units below a point 8 units ahead of the FPS camera point, and
            // is set there again every frame so that nothing moves it out of the aim.
            var at = PlayerController.Instance.FPSCameraPoint + cam.forward * 8f;
            System.Action hold = () => enemy.transform.position = new Vector3(at.x, at.y - 1.2f, at.z);
            for (int i = 0; i < 6; i++) { hold(); Engine.Frames(1); }
            Assert.True(cross.IsAimEnemy(), "the enemy under the crosshair");
            for (int i = 0; i < 20; i++) { hold(); Engine.Frames(1); }
            var c = cross.CrossHairImages[0].color;
            // The crosshair counts as red within 0.01: red near 1, with green and blue near 0.
            Assert.True(System.Math.Abs(c.r - 1f) + c.g + c.b < 0.01f, "red over an enemy: " + c);
            // Moving the enemy 20 units to the camera's right takes it out of the aim.
            enemy.transform.position = at + cam.right * 20f;
            Engine.Frames(6);
            Assert.False(cross.IsAimEnemy());
            TestGame.NoErrors();
        }
    }
}
