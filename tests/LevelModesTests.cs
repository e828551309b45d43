/*
 * Plays a PvP match and the base (jidi) screens against the game's server stub, then compares what
 * the client shows with what the server stores. Server records are read back through TestGame.Get
 * and parsed with LitJson. The PvP tests start from TestGame.Pvp and the base test from a booted
 * game and its base page; each requires no engine errors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LevelModesTests
    {
        [Fact]
        public void PvpWonByThePlayersFireComputesTheScoreAndUploadsIt()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Pvp();
            TestGame.NoErrors();
            // Scores read before the match, the player's own and the opponent's, so the server's
            // figures after it can be compared.
            var before = GlobalSettingManager.Instance.PvpRank.score;
            var rival = GlobalSettingManager.Instance.PvpPlayer.pvpRank;
            // The player holds fire: at the first cover it stands up and shoots the opponent down.
            shell.Tap("PVP/GamingManager/GamingUI/Gaming/CrouchControls/Fire", "ButtonHandler.SetDownState");
            var result = Object.FindObjectOfType<PVPResultController>();
            var panel = result.transform.GetChild(0).GetComponent<CanvasGroup>();
            Assert.True(Engine.Until(() => panel.alpha == 1f, 300), "the server's reply shows the result");
            var rank = TestGame.Get("pvp/rank?playerid=" + GlobalSettingManager.Instance.PvpRank.playerId);
            var after = LitJson.JsonMapper.ToObject<PVPRank>(rank);
            Assert.True(after.score > before);
            // The result shows the gain, after minus before, with thousands separators: 1200
            // before and 1230 after shows "30".
            Assert.Equal((after.score - before).ToString("N0"), result.Score.text);
            Assert.True(result.Victory.activeSelf);
            Assert.False(result.Defeat.activeSelf);
            Assert.Equal(1, after.attackWin);
            // The rival's stored score loses what the player gained.
            var rivalAfter = LitJson.JsonMapper.ToObject<PVPRank>(TestGame.Get("pvp/rank?playerid=" + rival.playerId));
            // The opponent loses the same amount: with the gain of 30, a rival at 500 ends at 470.
            Assert.Equal(rival.score - (after.score - before), rivalAfter.score);
            TestGame.NoErrors();
        }

        [Fact]
        public void PvpPlayerWalksToTheNextPointAndTheOpponentWakesAttacksInBurstsAndStays()
        {
            if (TestGame.Isolated()) return;
            TestGame.Pvp();
            var other = PVPNPCManager.Instance.OtherAgent;
            Assert.NotNull(PVPNPCManager.Instance.MineAgent);
            Assert.True(PVPNPCManager.Instance.BeginGame, "woken");
            var shots = 0;
            // Counts only projectiles fired by the opponent agent.
            ProjectileManager.Instance.OnProjectileFinished += p => { if (p.Agent == other) shots++; };
            // One burst: AttackCounts "3" shots after the preparation, then a fixed two-second stay, then the next burst.
            Assert.True(Engine.Until(() => other.StateMachine.currentState is PVPAIStayState, 600), "stays after a burst");
            // Half a second into the stay, the burst has delivered its three shots.
            Engine.Seconds(0.5f);
            Assert.Equal(3, shots);
            // At 1.7 s into the two-second stay the opponent is still staying; the next attack
            // follows within the further bounded wait.
            Engine.Seconds(1.2f);
            Assert.IsType<PVPAIStayState>(other.StateMachine.currentState);
            Assert.True(Engine.Until(() => other.StateMachine.currentState is PVPAIAttackState, 60), "attacks again after the stay");

            // Meanwhile the match's opening advance (its waves' event) walked the player from the start to the next row's cover.
            var level = LevelManager.Instance;
            Assert.Equal(1, level.CurrentRow);
            Assert.Equal(PlayerState.Crouch, PlayerController.PlayerState);
            // The player must stand within half a unit of the current cover point.
            Assert.True(Vector3.Distance(level.CurrentPlayerControlPoint.transform.position, PlayerController.Player.transform.position) < 0.5f);
            TestGame.NoErrors();
        }

        [Fact]
        public void BaseCollectsItsCrystalsThenBuysAndEnablesTheNextBase()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            var page = TestGame.BasePage(shell);
            Assert.Equal(1, page.CurrentJidiData.model.jidiTempId);
            Assert.Equal("jidi_yuan_base1", page.YuanBg.spriteName);
            Assert.Equal("10", page.CrystalPerHourLabel.text);
            Assert.Equal("0", page.TotalCrystalLabel.text);

            // Four hours later the server gives one crystal a minute at speed level 1.
            var now = System.DateTime.UtcNow.AddHours(4);
            GameServerStub.Clock = () => now;
            shell.Tap("UIManager/JidiViewPage", "JidiViewPage.OnGetCrystalButtonClick");
            Assert.True(Engine.Until(() => GameManager.PlayerCrystal > 0, 300));
            Assert.Equal(240, GameManager.PlayerCrystal);
            Assert.Equal("240", page.TotalCrystalLabel.text);

            shell.Tap("UIManager/JidiViewPage", "JidiViewPage.OnLevelUpJidiClick");
            Engine.Seconds(1f);
            var upgrade = UIManager.Instance.JidiUpgradeViewPage;
            Assert.Same(upgrade, UIManager.Instance.CurrentViewPage);
            shell.Tap("UIManager/JidiUpgradeViewPage", "JidiUpgradeViewPage.OnRightButtonClick");
            // The right button pages to the second base, not yet bought and priced 200 crystals.
            Assert.Equal(2, upgrade.CurrentJidiData.model.jidiTempId);
            Assert.Equal("jidi_yuan_base2", upgrade.Map.spriteName);
            Assert.True(upgrade.JidiUpgradeButtons.BuyButton.activeSelf);
            Assert.Equal("200", upgrade.JidiUpgradeButtons.PriceLabel.text);
            shell.Tap("UIManager/JidiUpgradeViewPage", "JidiUpgradeViewPage.OnBuyBaseClick");
            Assert.True(Engine.Until(() => upgrade.CurrentJidiData.model.purchased, 300));
            // Buying spends 200 of the 240 crystals, leaving 40, and the buy button gives way to
            // the one that makes the base current.
            Assert.Equal(40, GameManager.PlayerCrystal);
            Assert.False(upgrade.JidiUpgradeButtons.BuyButton.activeSelf);
            Assert.True(upgrade.JidiUpgradeButtons.ChangeToCurrentButton.activeSelf);
            shell.Tap("UIManager/JidiUpgradeViewPage", "JidiUpgradeViewPage.OnChangeToCurrentClick");
            Assert.True(Engine.Until(() => upgrade.CurrentJidiData.model.enabled, 300));
            // Making it current leaves exactly one enabled base, and the server's list agrees that
            // base 2 is the one.
            Assert.Equal(1, upgrade.JidiList.Count(j => j.model.enabled));
            var bases = LitJson.JsonMapper.ToObject<System.Collections.Generic.List<JidiServerData>>(
                TestGame.Get("jidi?playerid=" + page.CurrentUserInfo.playerId));
            Assert.Equal(new[] { 2 }, bases.Where(b => b.model.enabled).Select(b => b.model.jidiTempId));
            TestGame.NoErrors();
        }
    }
}
