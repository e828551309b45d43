/*
 * Runs end-to-end game scenarios through the TestGame harness: each test returns early when
 * TestGame.Isolated() is true, otherwise sets up a mode (PVP, a base raid, a fresh boot or the
 * first level), drives it with hits, a file or broadcast messages, and steps the engine with
 * Engine.Until, Seconds or Frames before checking UI state. The PVP and raid tests read records
 * back from the stub server with TestGame.Get and LitJson, so each result screen is compared with
 * what the server stored. Four of the five tests end with TestGame.NoErrors().
 */
using System.Collections.Generic;
using System.Linq;
using com.lanbenex;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Loss branches of PVP and the base raid, Batch's automatic restore, ally tips and reinforcements.</summary>
    public class ExtrasTests
    {
        [Fact]
        public void PvpLostByThePlayersDeathUploadsTheLossAndShowsTheScoreDrop()
        {
            if (TestGame.Isolated()) return;
            TestGame.Pvp();
            // The score is read before the fight so that the drop can be compared with the
            // server's rank afterwards.
            var before = GlobalSettingManager.Instance.PvpRank.score;

            // The damage is far beyond any player health, so this one hit, with the player as the
            // one struck, ends the match as a loss.
            TestGame.Hit(PlayerController.Player, PVPNPCManager.Instance.OtherAgent, 100000f);
            var result = Object.FindObjectOfType<PVPResultController>();
            var panel = result.transform.GetChild(0).GetComponent<CanvasGroup>();
            // Full panel alpha marks that the result screen has been shown, which happens only
            // after the server replies.
            Assert.True(Engine.Until(() => panel.alpha == 1f, 300), "the server's reply shows the result");
            var after = LitJson.JsonMapper.ToObject<PVPRank>(TestGame.Get("pvp/rank?playerid=" + GlobalSettingManager.Instance.PvpRank.playerId));
            Assert.True(after.score < before);
            // The shown score is the signed difference formatted with N0; for example, a drop from
            // 1500 to 1480 gives "-20".
            Assert.Equal((after.score - before).ToString("N0"), result.Score.text);
            Assert.True(result.Defeat.activeSelf);
            Assert.False(result.Victory.activeSelf);
            Assert.Equal(Color.red, result.Result.color);
            Assert.Equal(1, after.attackLose);
            Assert.Equal(0, after.attackWin);
            // The opponent's rank, fetched by PvpPlayer's id, must record the same match as a
            // defensive win, so one upload updates both sides.
            Assert.Equal(1, LitJson.JsonMapper.ToObject<PVPRank>(TestGame.Get("pvp/rank?playerid=" + GlobalSettingManager.Instance.PvpPlayer.pvpRank.playerId)).defendWin);
            TestGame.NoErrors();
        }

        [Fact]
        public void PvpResultWhoseUploadGetsNoAnswerStillShowsTheOutcomeAndItsButtons()
        {
            if (TestGame.Isolated()) return;
            TestGame.Pvp();
            // With the stub server stopped the result upload is never answered, so the screen must
            // appear through the failure path.
            GameServerStub.Stop();
            TestGame.Hit(PlayerController.Player, PVPNPCManager.Instance.OtherAgent, 100000f);
            var result = Object.FindObjectOfType<PVPResultController>();
            var panel = result.transform.GetChild(0).GetComponent<CanvasGroup>();
            Assert.True(Engine.Until(() => panel.alpha == 1f, 300), "the failed upload shows the result");
            // blocksRaycasts being true means the result's buttons accept taps even without a
            // server answer.
            Assert.True(panel.blocksRaycasts);
            Assert.True(result.Defeat.activeSelf);
            Assert.Equal(Color.red, result.Result.color);
        }

        [Fact]
        public void RaidLostByThePlayersDeathWinsNoCrystalAndLeavesTheRivalsBase()
        {
            if (TestGame.Isolated()) return;
            TestGame.Raid(TestGame.Booted());
            Assert.True(Engine.Until(() => AgentEnemy.AgentEnemies.Count == 2, 600), "the defenders stand at their points");

            var result = Object.FindObjectOfType<JidiResultController>();
            // Before the fight the score label holds a nonzero figure, so the later "0" shows that
            // the loss replaced it.
            Assert.NotEqual("0", result.Score.text);
            TestGame.Hit(PlayerController.Player, AgentEnemy.AgentEnemies.Values.First(), 100000f);
            // Defeat shows immediately on death, while the score waits for the server's reply
            // below.
            Assert.True(result.Defeat.activeSelf, "Jidi_Lose shows the defeat at once");
            Assert.False(result.Victory.activeSelf);
            Assert.True(Engine.Until(() => result.Score.text == "0", 300), "the server's reply shows no crystal won");
            Assert.Equal(Color.red, result.Result.color);
            Assert.Equal(0, GameManager.PlayerCrystal);
            // The rival's server record still holds 12 crystals, so a lost raid takes nothing from
            // the defender.
            Assert.Equal(12, (int)LitJson.JsonMapper.ToObject(TestGame.Get("users/" + GlobalSettingManager.Instance.JidiAgainst.playerInfo.pvpRank.playerId))["crystal"]);
            Assert.False(GameManager.IsGameOver, "a raid is not the normal level's game over");
            TestGame.NoErrors();
        }

        [Fact]
        public void AutoRestoreOfRemoveAdsRemovesTheAdsAndMarksTheRestoreDone()
        {
            if (TestGame.Isolated()) return;
            // New gives a shell that has not booted yet, so the redeemed-code file can be written
            // before Boot reads it.
            var shell = TestGame.New();
            // The Batch service's record: an earlier install of this player redeemed the code.
            System.IO.File.WriteAllText(System.IO.Path.Combine(Application.DataDir, "Batch-redeemed.txt"), "NOADS\n");
            Assert.True(shell.Boot());
            Engine.Seconds(2f);
            Assert.True(GameManager.RemoveAds);
            // The TBAAutoRestore pref reads 1 once the automatic restore has run; it defaults to 0
            // when absent.
            Assert.Equal(1, PlayerPrefs.GetInt("TBAAutoRestore", 0));
            TestGame.NoErrors();
        }

        [Fact]
        public void AReinforcementDuringALevelSpawnsTheNamedAllyOutsideTheUiSlots()
        {
            if (TestGame.Isolated()) return;
            TestGame.FirstLevel();
            // The wait covers both the scene load and AllyManager's init, because Allies is read
            // right after.
            Assert.True(Engine.Until(() => Application.loadedLevelName == "ZLevel.1.1.0" && AllyManager.Instance != null && AllyManager.Instance.IsInited, 3000));
            // Single asserts that the level starts with exactly one own ally, which later lets
            // Single(a => a != own) pick out the reinforcement.
            var own = AllyManager.Instance.Allies.Single();
            var model = ItemsDataBase.Instance.GetAllAllies().Single(a => a.ID == "Ally_01");
            // The points a level with reinforcements holds on its AllyManager (no level data here has one).
            AllyManager.Instance.ReinforcementPoints.Add("SpawnPoint_1");

            // The payload is "allyId;point"; an unknown id must spawn nothing, which the Same
            // check on the sole ally confirms.
            Messenger.Broadcast<string, string>(WaveManager.WaveEvent.Reinforcement.ToString(), "", "NoSuchAlly;P1");
            Engine.Frames(3);
            Assert.Same(own, AllyManager.Instance.Allies.Single());
            // The point named in the payload becomes the ally's special point and move target,
            // while its attack points are the shared ReinforcementPoints list.
            Messenger.Broadcast<string, string>(WaveManager.WaveEvent.Reinforcement.ToString(), "", model.ID + ";SpawnPoint_2");
            Engine.Frames(3);
            var extra = AllyManager.Instance.Allies.Single(a => a != own);
            Assert.Same(model, extra.AllyComponent.AllyModel);
            // An index of 3 puts the reinforcement past the UI slots used by the level's own
            // allies.
            Assert.Equal(3, extra.AllyIndex);
            Assert.Equal("SpawnPoint_2", extra.SpecialPoint);
            Assert.Same(AllyManager.Instance.ReinforcementPoints, extra.AllyComponent.AttackPoints);
            var point = LevelManager.Instance.GetEnemyControlPoint("SpawnPoint_2").transform.position;
            Assert.Equal(point, extra.GetCurrentMoveTarget());
            // GetAllies returns the models in spawn order: the own ally's first, then the
            // reinforcement's.
            Assert.Equal(new[] { own.AllyComponent.AllyModel, model }, AllyManager.GetAllies());
            Assert.True(Engine.Until(() => Vector3.Distance(extra.transform.position, point) < 1f, 900), "walks to its point " + extra.transform.position);
            Assert.True(extra.IsAlive);
            TestGame.NoErrors();
        }
    }
}
