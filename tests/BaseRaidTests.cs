/*
 * Drives the booted game end to end through its UI and the game server. One test places a defender
 * on base slots with simulated NGUI drags and then reads back what the server stored for the base.
 * The other runs a raid against a matched base and checks the crystals won, both on screen and on
 * the rival's server record. Both tests return early when TestGame.Isolated() is true, move game
 * time forward with Engine.Seconds or poll with Engine.Until, and finish by requiring
 * TestGame.NoErrors().
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BaseRaidTests
    {
        /// <summary>An NGUI drag of the item onto the surface: press, drag start, then release over the surface.</summary>
        static void Drag(GameObject item, GameObject surface)
        {
            // Handlers that read UICamera.currentTouch see this touch for the whole drag. It is
            // cleared at the end so that no later notification picks it up.
            var touch = new UICamera.MouseOrTouch { pressed = item, current = item };
            UICamera.currentTouch = touch;
            UICamera.Notify(item, "OnPress", true);
            UICamera.Notify(item, "OnDragStart", null);
            // OnDragStart may put another object in touch.dragged, such as the clone the first
            // test expects. If it stays null, the item itself receives OnDragEnd.
            var dragged = touch.dragged ?? item;
            // Pointing current at the surface before OnDragEnd is the only thing that marks where
            // the item is dropped.
            touch.current = surface;
            UICamera.Notify(dragged, "OnDragEnd", null);
            UICamera.currentTouch = null;
        }

        [Fact]
        public void DefendersDraggedOntoTheSlotsAreUploadedWithTheBase()
        {
            // When TestGame.Isolated() is true the test returns before asserting anything, so it
            // passes without exercising the game.
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            var page = TestGame.BasePage(shell);
            shell.Tap("UIManager/JidiViewPage", "JidiViewPage.OnDefendButtonClick");
            // One simulated second lets the defense page open before it is compared with
            // CurrentViewPage.
            Engine.Seconds(1f);
            var defense = UIManager.Instance.JidiDefenseViewPage;
            Assert.Same(defense, UIManager.Instance.CurrentViewPage);
            var items = defense.DefenderList.GetComponentsInChildren<JidiDefenderItem>();
            // The list holds exactly one item for each ally in ItemsDataBase.
            Assert.Equal(ItemsDataBase.Instance.GetAllAllies().Length, items.Length);
            var slots = defense.CurrentJidiMapItem.GetComponentsInChildren<JidiMapSlotItem>();
            var ally = items[0].Ally;

            // From the list onto point 2: a clone is dragged, the list item greys out.
            Drag(items[0].gameObject, slots.Single(s => s.PointId == 2).gameObject);
            Assert.Same(ally, defense.CurrentSlotAllies[2]);
            Assert.False(items[0].GetComponent<JidiDragDropItem>().interactable);
            // The list keeps its length after the drop: the original item stays in place and is
            // only made non-interactable.
            Assert.Equal(items.Length, defense.DefenderList.GetComponentsInChildren<JidiDefenderItem>().Length);
            var placed = slots.Single(s => s.PointId == 2).GetComponentInChildren<JidiDefenderItem>();
            Assert.Equal(2, placed.SlotId);

            // From point 2 to point 3: the point it left is freed.
            Drag(placed.gameObject, slots.Single(s => s.PointId == 3).gameObject);
            // Keys holds only 3. Moving a placed defender removes the entry for point 2 rather
            // than leaving the ally on two points.
            Assert.Equal(new[] { 3 }, defense.CurrentSlotAllies.Keys.ToArray());
            Assert.Null(slots.Single(s => s.PointId == 2).GetComponentInChildren<JidiDefenderItem>());
            Assert.Same(ally, slots.Single(s => s.PointId == 3).GetComponentInChildren<JidiDefenderItem>().Ally);

            shell.Tap("UIManager/JidiDefenseViewPage", "JidiDefenseViewPage.OnBackButtonClick");
            // Leaving the page is what sends the base to the server, so the read-back waits until
            // the base page is current again, giving Engine.Until a limit of 300.
            Assert.True(Engine.Until(() => UIManager.Instance.CurrentViewPage == page, 300));
            // Single() throws unless exactly one enabled base holds exactly one defender. That
            // defender must sit at point 3 with the dragged ally's ID.
            var bases = LitJson.JsonMapper.ToObject<System.Collections.Generic.List<JidiServerData>>(TestGame.Get("jidi?playerid=" + page.CurrentUserInfo.playerId));
            var stored = bases.Single(b => b.model.enabled).defenderDataList.Single();
            Assert.Equal(3, stored.pointId);
            Assert.Equal(ally.ID, stored.allyKey);
            TestGame.NoErrors();
        }

        [Fact]
        public void RaidOnAMatchedBaseWonByThePlayersFireWinsItsCrystalAndUploadsTheResult()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            var confirm = UIManager.Instance.JidiMatchConfirmViewPage;
            // The confirm page is fetched before TestGame.Raid walks through it, so its labels can
            // still be checked against the matched rival afterwards.
            TestGame.Raid(shell);
            // The confirm page showed the base of the stored player nearest in score (Eli, 12 crystals), and the raid keeps it.
            var against = GlobalSettingManager.Instance.JidiAgainst;
            Assert.True(against.model.enabled);
            Assert.Equal("Eli", against.playerInfo.name);
            Assert.Equal("Eli", confirm.RedName.text);
            Assert.True(JidiManager.Instance.CanBeginJidi);

            // Two enemies must be present once the raid starts.
            Assert.True(Engine.Until(() => AgentEnemy.AgentEnemies.Count == 2, 600), "the defenders stand at their points");
            // The player holds fire: the aim locks onto the defenders along it, then the player drags it toward the rival.
            const string pad = "jidimoshi1/Combat/CombatHUD/TouchSwipePad";
            shell.Tap("jidimoshi1/GamingManager/GamingUI/Gaming/CrouchControls/Fire", "ButtonHandler.SetDownState");
            // Waits until every remaining enemy is an AgentEnemyPlayer, meaning the other soldiers
            // are gone. Single() then requires exactly one defender to be left.
            Assert.True(Engine.Until(() => AgentEnemy.AgentEnemies.Values.All(e => e is AgentEnemyPlayer), 6000), "the soldiers fall");
            var defender = AgentEnemy.AgentEnemies.Values.Single();
            shell.Tap(pad, "UGuiTouchSwipePad.OnPointerDown", "0,0");
            // Each OnDrag of "5,0" moves the aim right, for at most 100 steps, stopping as soon as
            // UGuiCrossHair.ClosestTarget is the defender. If the aim never reaches it, the loop
            // just ends and the result wait below times out.
            for (int i = 0; i < 100 && UGuiCrossHair.ClosestTarget != defender; i++) shell.Tap(pad, "UGuiTouchSwipePad.OnDrag", "5,0");
            shell.Tap(pad, "UGuiTouchSwipePad.OnPointerUp", "0,0");
            // The controller is looked up once, right after release, and its Score text is polled
            // next.
            var result = Object.FindObjectOfType<JidiResultController>();
            // The base's crystalLose (2) is what a victory takes.
            Assert.True(Engine.Until(() => result.Score.text == "2", 12000), "the server's reply shows the crystals won");
            Assert.True(result.Victory.activeSelf);
            Assert.False(result.Defeat.activeSelf);
            // The player's crystal count must equal the 2 shown in the result.
            Assert.Equal(2, GameManager.PlayerCrystal);
            var rival = LitJson.JsonMapper.ToObject(TestGame.Get("users/" + against.playerInfo.pvpRank.playerId));
            // The rival's server record drops from 12 to 10, which is exactly the crystalLose of 2
            // taken by the victory.
            Assert.Equal(10, (int)rival["crystal"]);
            // Five more simulated seconds run before the error check, so errors raised after the
            // result appears are also caught.
            Engine.Seconds(5f);
            TestGame.NoErrors();
        }
    }
}
