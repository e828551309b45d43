using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ItemsRewardsTests
    {
        const string Prepare = "UIManager/PrepareViewPage";

        static void NoErrors() { Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors.Select(e => e.ToString()))); }

        /// <summary>Level 1-1 picked on the map: the prepare page shows.</summary>
        static void OpenPrepare(Host.Shell shell)
        {
            shell.Tap("UIManager/MainPage", "MainPage.OnFirstBtnClick");
            Engine.Seconds(1f);
            shell.Tap("UIManager/MapViewPage", "MapViewPage.OnBtnGoOnClick");
            Engine.Seconds(1f);
            Assert.Same(UIManager.Instance.PrepareViewPage, UIManager.Instance.CurrentViewPage);
        }

        static string PopupText()
        {
            Engine.Seconds(1f);
            return belranex.UI.UIPopup.instance.msg_center.text;
        }

        [Fact]
        public void PrepareShowsTheLoadoutAndStaminaCostAndStartSpendsItAndLoadsTheLevel()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            OpenPrepare(shell);
            var page = UIManager.Instance.PrepareViewPage;
            var level = GameManager.CurrentPlayingLevel;
            Assert.Equal("-" + (level.Chapter + 5) * (level.Type + 1), page.UsePower.text);
            Assert.Equal(GameManager.CalcCurrentPower(level.PortableArms).ToString("N0"), page.CurrentPower.text);
            Assert.Equal(level.RecommendPower.ToString("N0"), page.RecommendPower.text);
            Assert.True(page.StartBtn.activeSelf);
            var gun = ItemsDataBase.Instance.GetEquipedGuns()[(int)ItemTypes.PrimaryWeapon];
            Assert.Equal(gun.LocalizedName, page.Primary.NameLabel.text);
            Assert.Equal(gun.DPS.ToString("N0"), page.Primary.HuoliLabel.text);
            Assert.Equal(ItemsDataBase.Instance.GetEquipedArmor().LocalizedName, page.Armor.NameLabel.text);
            var ally = ItemsDataBase.Instance.GetEquipedAllies().First(a => a != null);
            Assert.Equal(ally.LocalizedName, page.Ally.AllyInfoItem1.AllyName.text);
            Assert.Same(page.Ally.Target0.GetComponentInChildren<AgentPlayer>(), AgentPlayer.Player);
            Assert.True(AgentPlayer.Player.Animator.GetBool(GlobalKeys.ANIMATOR_HASH_UI_SHOW));

            int stamina = ActionManager.Instance.Stamina;
            shell.Tap(Prepare, "PrepareViewPage.OnBtnStartClick");
            Assert.Equal(stamina - 6, ActionManager.Instance.Stamina);
            Assert.True(Engine.Until(() => Application.loadedLevelName == "ZLevel.1.1.0", 3000));
            NoErrors();
        }

        [Fact]
        public void PrepareStartsNothingWithoutAnAllyOrWithTooLittleStamina()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            OpenPrepare(shell);
            var ally = ItemsDataBase.Instance.GetEquipedAllies().First(a => a != null);
            ItemsDataBase.Instance.Equip(ally, false, AllySlot.Null);
            int stamina = ActionManager.Instance.Stamina;
            shell.Tap(Prepare, "PrepareViewPage.OnBtnStartClick");
            Assert.Equal("msg-need-ally", PopupText());
            Assert.Equal(stamina, ActionManager.Instance.Stamina);
            belranex.UI.UIPopup.instance.onOK();

            ItemsDataBase.Instance.Equip(ally, true, AllySlot.Left);
            ActionManager.Instance.Add(5 - stamina);
            shell.Tap(Prepare, "PrepareViewPage.OnBtnStartClick");
            Assert.Equal("msg-stamina-not-enouth", PopupText());
            Assert.Equal(5, ActionManager.Instance.Stamina);
            Engine.Seconds(2f);
            Assert.Equal("UI", Application.loadedLevelName);
            Assert.Same(UIManager.Instance.PrepareViewPage, UIManager.Instance.CurrentViewPage);
            NoErrors();
        }

        [Fact]
        public void TheEquippedAllySpawnsAtItsControlPointWhenTheLevelStarts()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            OpenPrepare(shell);
            var ally = ItemsDataBase.Instance.GetEquipedAllies().First(a => a != null);
            shell.Tap(Prepare, "PrepareViewPage.OnBtnStartClick");
            Assert.True(Engine.Until(() => Application.loadedLevelName == "ZLevel.1.1.0" && AllyManager.Instance != null && AllyManager.Instance.IsInited, 3000));
            var spawned = AllyManager.Instance.Allies.Single();
            Assert.Same(ally, spawned.AllyComponent.AllyModel);
            Assert.Equal(0, spawned.AllyIndex);
            Assert.Equal(LevelManager.Instance.GetAlliesControlPoint(0).transform.position, spawned.transform.position);
            Assert.True(AllyManager.Instance.UI_Ally1.activeSelf);
            Assert.False(AllyManager.Instance.UI_Ally2.activeSelf);
            Assert.Equal(new[] { ally }, AllyManager.GetAllies());
            NoErrors();
        }
    }
}
