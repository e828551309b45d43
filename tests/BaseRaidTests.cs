using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BaseRaidTests
    {
        /// <summary>The base page opened from the main page, with the player's base and rank loaded.</summary>
        static JidiViewPage BasePage()
        {
            var page = UIManager.Instance.JidiViewPage;
            UIManager.Instance.TranslatePage(UIManager.Instance.MainPage, page);
            Assert.True(Engine.Until(() => page.CurrentJidiData != null && page.CurrentUserInfo != null, 300));
            Engine.Seconds(1f);
            return page;
        }

        /// <summary>An NGUI drag of the item onto the surface: press, drag start, then release over the surface.</summary>
        static void Drag(GameObject item, GameObject surface)
        {
            var touch = new UICamera.MouseOrTouch { pressed = item, current = item };
            UICamera.currentTouch = touch;
            UICamera.Notify(item, "OnPress", true);
            UICamera.Notify(item, "OnDragStart", null);
            var dragged = touch.dragged ?? item;
            touch.current = surface;
            UICamera.Notify(dragged, "OnDragEnd", null);
            UICamera.currentTouch = null;
        }

        [Fact]
        public void DefendersDraggedOntoTheSlotsAreUploadedWithTheBase()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            var page = BasePage();
            shell.Tap("UIManager/JidiViewPage", "JidiViewPage.OnDefendButtonClick");
            Engine.Seconds(1f);
            var defense = UIManager.Instance.JidiDefenseViewPage;
            Assert.Same(defense, UIManager.Instance.CurrentViewPage);
            var items = defense.DefenderList.GetComponentsInChildren<JidiDefenderItem>();
            Assert.Equal(ItemsDataBase.Instance.GetAllAllies().Length, items.Length);
            var slots = defense.CurrentJidiMapItem.GetComponentsInChildren<JidiMapSlotItem>();
            var ally = items[0].Ally;

            // From the list onto point 2: a clone is dragged, the list item greys out.
            Drag(items[0].gameObject, slots.Single(s => s.PointId == 2).gameObject);
            Assert.Same(ally, defense.CurrentSlotAllies[2]);
            Assert.False(items[0].GetComponent<JidiDragDropItem>().interactable);
            Assert.Equal(items.Length, defense.DefenderList.GetComponentsInChildren<JidiDefenderItem>().Length);
            var placed = slots.Single(s => s.PointId == 2).GetComponentInChildren<JidiDefenderItem>();
            Assert.Equal(2, placed.SlotId);

            // From point 2 to point 3: the point it left is freed.
            Drag(placed.gameObject, slots.Single(s => s.PointId == 3).gameObject);
            Assert.Equal(new[] { 3 }, defense.CurrentSlotAllies.Keys.ToArray());
            Assert.Null(slots.Single(s => s.PointId == 2).GetComponentInChildren<JidiDefenderItem>());
            Assert.Same(ally, slots.Single(s => s.PointId == 3).GetComponentInChildren<JidiDefenderItem>().Ally);

            shell.Tap("UIManager/JidiDefenseViewPage", "JidiDefenseViewPage.OnBackButtonClick");
            Assert.True(Engine.Until(() => UIManager.Instance.CurrentViewPage == page, 300));
            var bases = LitJson.JsonMapper.ToObject<System.Collections.Generic.List<JidiServerData>>(TestGame.Get("jidi?playerid=" + page.CurrentUserInfo.playerId));
            var stored = bases.Single(b => b.model.enabled).defenderDataList.Single();
            Assert.Equal(3, stored.pointId);
            Assert.Equal(ally.ID, stored.allyKey);
            TestGame.NoErrors();
        }

        [Fact]
        public void RaidOnAMatchedBaseWinsItsCrystalAndUploadsTheResult()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            // A rival with crystals and a defended base, through the server's own routes.
            TestGame.Post("users/77", "{\"name\":\"Rival\",\"crystal\":5}");
            TestGame.Get("pvp/rank?playerid=77");
            TestGame.Get("jidi?playerid=77");
            TestGame.Post("jidi/update?playerid=77", "{\"model\":{\"id\":771},\"defenderDataList\":[{\"pointId\":1,\"allyKey\":\"Ally_01\"}]}");
            var page = BasePage();
            shell.Tap("UIManager/JidiViewPage", "JidiViewPage.OnAttackButtonClick");
            Assert.True(Engine.Until(() => UIManager.Instance.CurrentViewPage == UIManager.Instance.JidiMatchConfirmViewPage, 300));
            Assert.Equal(771u, GlobalSettingManager.Instance.JidiAgainst.model.id);
            Assert.Equal("Rival", UIManager.Instance.JidiMatchConfirmViewPage.RedName.text);
            Engine.Seconds(1f);
            shell.Tap("UIManager/JidiMatchConfirmViewPage", "JidiMatchConfirmViewPage.OnStartBtnClick");
            Assert.True(Engine.Until(() => Application.loadedLevelName == "jidimoshi1" && Object.FindObjectOfType<LoadingSceneManager>() == null, 3000),
                "raid up " + string.Join("\n", Engine.Errors.Take(3)));
            Assert.True(JidiManager.Instance.CanBeginJidi);

            Assert.True(Engine.Until(() => AgentEnemy.AgentEnemies.Count == 2, 600), "the defenders stand at their points");
            var player = PlayerController.Player;
            foreach (var enemy in AgentEnemy.AgentEnemies.Values.ToList())
            {
                enemy.transform.Find("Body").GetComponent<HitZone>().OnMeleeDamage(new DamageData { Attacker = player, Damage = 100000f, WeaponType = E_DamageType.Melee });
                Engine.Frames(2);
            }
            var result = Object.FindObjectOfType<JidiResultController>();
            Assert.True(Engine.Until(() => result.Score.text == "1", 300), "the server's reply shows the crystal won");
            Assert.True(result.Victory.activeSelf);
            Assert.False(result.Defeat.activeSelf);
            Assert.Equal(1, GameManager.PlayerCrystal);
            var rival = LitJson.JsonMapper.ToObject(TestGame.Get("users/77"));
            Assert.Equal(4, (int)rival["crystal"]);
            Engine.Seconds(5f);
            TestGame.NoErrors();
        }
    }
}
