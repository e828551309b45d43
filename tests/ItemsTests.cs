/*
 * Drives the warehouse, shop, lottery and daily-reward screens through Host.Shell taps, then
 * checks the labels, models, currency and stored preferences that result. Each test returns early
 * when TestGame.Isolated() is true, boots the game, opens the warehouse with OpenWarehouse and
 * picks a tab with Tab. It waits with Engine.Seconds so the page's transitions finish before it
 * asserts. ReachLevel grants a level's worth of experience and dismisses the popup; the purchase
 * and upgrade tests call it first. Every test ends by requiring Engine.Errors to be empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ItemsTests
    {
        /// <summary>
        /// Scene path of the model-state view. Taps on it reach UIModelState's handlers, and child
        /// paths such as the swipe area and the slider grid are built from it.
        /// </summary>
        const string Ui = "UIManager/UIModelState";

        static void OpenWarehouse(Host.Shell shell)
        {
            // The main page's weapon button opens the warehouse on the primary-weapon tab; the
            // two-second wait lets the page and its first model load before callers read them.
            shell.Tap("UIManager/MainPage", "MainPage.OnWeaponClick");
            Engine.Seconds(2f);
        }

        static void Tab(Host.Shell shell, string tab)
        {
            // The tab is a toggle name such as "Ally", "Armor", "Item" or "PrimaryWeapon", passed
            // to the page's SetToggle; the wait lets the new tab's model state settle.
            shell.Tap("UIManager/WarehouseViewPage", "WarehouseViewPage.SetToggle", tab);
            Engine.Seconds(2f);
        }

        /// <summary>Plays the level-up popup through and waits for the popup shown next.</summary>
        static void ReachLevel(uint level)
        {
            // CalculateExp(level) is added in one step; the popup this raises is confirmed with
            // onOK so it does not block later taps.
            GameManager.PlusPlayerExp((int)GameManager.CalculateExp(level), null);
            Engine.Seconds(1f);
            belranex.UI.UIPopup.instance.onOK();
            Engine.Seconds(1f);
        }

        /// <summary>
        /// The warehouse opens in the primary-weapon state on the first showcase gun. Next moves to
        /// the second gun, whose cash price shows with thousands separators, and the armour toggle
        /// switches to the equipped armour.
        /// </summary>
        [Fact]
        public void WarehouseOpensOnGunsAndBrowsesModelsAndTabs()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            OpenWarehouse(shell);
            var ui = UIModelState.Instance;
            var guns = ItemsDataBase.Instance.GetAllGunsByTypeAndShowcase(ItemTypes.PrimaryWeapon);
            Assert.IsType<PrimaryModelState>(ui.CurrentModelState);
            Assert.Equal(Localization.Get(guns[0].PName), ui.LblName.text);
            Assert.Equal("zhuqiang01", ui.CurrentModel.name);
            shell.Tap("UIManager/UIModelState", "UIModelState.Next");
            Engine.Seconds(2f);
            Assert.Equal(Localization.Get(guns[1].PName), ui.LblName.text);
            Assert.Equal(guns[1].CashPrice.ToString("N0"), ui.PrimaryCashPrice.text);
            shell.Tap("UIManager/WarehouseViewPage/ToggleArmor", "UIToggle.OnClick");
            Engine.Seconds(2f);
            Assert.IsType<ArmorModelState>(ui.CurrentModelState);
            Assert.Equal(Localization.Get(ItemsDataBase.Instance.GetEquipedArmor().PName), ui.LblName.text);
            // The tabs are radio buttons: the guns' tab went off, and a second tap keeps the armour tab.
            var tabs = UIManager.Instance.WarehouseViewPage.UiToggles;
            // Five toggles in page order; armour is the third, index 2, so only that one is on.
            Assert.Equal(new[] { false, false, true, false, false }, tabs.Select(tab => tab.value));
            shell.Tap("UIManager/WarehouseViewPage/ToggleArmor", "UIToggle.OnClick");
            Engine.Seconds(1f);
            Assert.True(tabs[2].value);
            Assert.IsType<ArmorModelState>(ui.CurrentModelState);
            Assert.Empty(Engine.Errors);
        }
    

        /// <summary>
        /// Swipe deltas are "x,y" strings. -80 passes fifty units and moves to the second gun, -30
        /// stays short of fifty so the second gun stays, and +80 moves back to the first.
        /// </summary>
        [Fact]
        public void SwipingTheModelViewPastFiftyUnitsShowsTheNextOrPreviousModel()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            OpenWarehouse(shell);
            var ui = UIModelState.Instance;
            var guns = ItemsDataBase.Instance.GetAllGunsByTypeAndShowcase(ItemTypes.PrimaryWeapon);
            foreach (var swipe in new[] { "-80,0", "-30,0", "80,0" })
            {
                shell.Tap(Ui + "/ModelSwipe", "ModelUISwipe.OnPress", swipe);
                Engine.Seconds(2f);
                // Only the rightward +80 swipe expects index 0; both leftward swipes expect index
                // 1.
                Assert.Equal(Localization.Get(guns[swipe == "80,0" ? 0 : 1].PName), ui.LblName.text);
            }
            // After swiping back, the shown model object is named by the first gun's PName.
            Assert.Equal(guns[0].PName, ui.CurrentModel.name);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void PagingTheAllySliderShowsEachAllysModelAndName()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            OpenWarehouse(shell);
            Tab(shell, "Ally");
            // Entries under this grid are named by a two-digit index, a dash, the ally's PName, a
            // pipe and its EName. For index 1 that is "01-" followed by those names, and CenterOn
            // receives the full path.
            const string grid = Ui + "/ModelsSlider/Scroll/Grid";
            var allies = ItemsDataBase.Instance.GetAllItemsByShowcase(ItemTypes.Ally);
            // Starts at index 1, so every pass centres a different entry from the one before; the
            // shown model is the ally's PName with an "_UI" suffix.
            for (int i = 1; i < allies.Length; i++)
            {
                shell.Tap(grid, "UICenterOnChild.CenterOn", grid + "/" + i.ToString("D2") + "-" + allies[i].PName + "|" + allies[i].EName);
                Engine.Seconds(2f);
                Assert.Equal(allies[i].LocalizedName, UIModelState.Instance.LblName.text);
                Assert.Equal(allies[i].PName + "_UI", UIModelState.Instance.CurrentModel.name);
            }
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void UpgradeValuesStayBesideTheirValuesAsTheModelsChange()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            OpenWarehouse(shell);
            foreach (var tab in new[] { "Armor", "Ally" })
            {
                Tab(shell, tab);
                var detail = UIModelState.Instance.ThirdDetail;
                // Right edge of the value label, taking 8 units per character with integer
                // division: a three-character value at x = 40 ends at 40 + 3*8/2 = 52.
                float right = detail.ValueLbl.transform.localPosition.x + detail.ValueLbl.text.Length * 8 / 2;
                // The upgrade label's centre sits an 8-unit gap past that edge plus half its
                // width: with width 30 that is 52 + 8 + 15 = 75.
                Assert.Equal(right + 8 + detail.UpgradeValueLbl.width / 2f, detail.UpgradeValueLbl.transform.localPosition.x);
            }
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void BuyingWithCoinsTakesThePriceAndOwnsOrStocksTheItem()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            ReachLevel(3);
            OpenWarehouse(shell);
            Tab(shell, "Item");
            var item = ItemsDataBase.Instance.GetAllItems().First(i => i.Showcase);
            int stock = item.ItemsStock;
            shell.Tap(Ui, "UIModelState.PurchaseWithCoins");
            // The assertion takes a starting purse of 1000 coins, so an item priced 300 leaves
            // 700. This item is stocked rather than owned: its stock rises by one in the item, in
            // the "Items" preferences and in the fourth detail label.
            Assert.Equal(1000u - (uint)item.CashPrice, GameManager.PlayerCash);
            Assert.Equal(stock + 1, xDataPrefs.Get("Items", item.ID + "ItemsStock", 0));
            Assert.Equal((stock + 1).ToString("N0"), UIModelState.Instance.FourthDetail.ValueLbl.text);

            Tab(shell, "PrimaryWeapon");
            shell.Tap(Ui, "UIModelState.Next");
            Engine.Seconds(2f);
            var gun = ItemsDataBase.Instance.GetAllGunsByTypeAndShowcase(ItemTypes.PrimaryWeapon)[1];
            uint cash = GameManager.PlayerCash;
            shell.Tap(Ui, "UIModelState.PurchaseWithCoins");
            // The second gun costs more than the coins left, so the purchase changes nothing and
            // opens a popup, which onCancel closes.
            Assert.Equal(cash, GameManager.PlayerCash);
            Assert.False(gun.IsPurchased);
            belranex.UI.UIPopup.instance.onCancel();
            // Adding exactly the gun's price lets the retried purchase succeed, and cash ends at
            // the figure read before the failed attempt.
            GameManager.PlusOrMinusPlayerCash(gun.CashPrice);
            shell.Tap(Ui, "UIModelState.PurchaseWithCoins");
            Assert.Equal(cash, GameManager.PlayerCash);
            Assert.True(xDataPrefs.Get("Items", gun.ID + "IsPurchased", false));
            // Once the gun is owned, the second of the primary buttons becomes visible.
            Assert.True(UIModelState.Instance.PrimaryButtons[1].gameObject.activeSelf);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void UpgradingAGunStatTakesCoinsUpToTheCap()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            ReachLevel(3);
            GameManager.PlusOrMinusPlayerCash(10000);
            OpenWarehouse(shell);
            var gun = ItemsDataBase.Instance.GetEquipedGuns()[0];
            int price = gun.CurrentDamageUpgradePrice;
            shell.Tap(Ui, "UIModelState.FirstCompoUpgrade");
            Assert.Equal(2, gun.CurrentDamageLevel);
            // 1000 starting coins plus the 10000 added make 11000, less the damage-upgrade price
            // read before the first tap.
            Assert.Equal(11000u - (uint)price, GameManager.PlayerCash);
            Assert.Equal("2", UIModelState.Instance.FirstDetail.LevelLbl.text.Replace("LV:", "").Trim());
            shell.Tap(Ui, "UIModelState.FirstCompoUpgrade");
            Assert.Equal(3, gun.CurrentDamageLevel);
            uint cash = GameManager.PlayerCash;
            // Level 3 is the cap here: the third tap leaves both level and cash unchanged and
            // shows the highest-level message.
            shell.Tap(Ui, "UIModelState.FirstCompoUpgrade");
            Assert.Equal(3, gun.CurrentDamageLevel);
            Assert.Equal(cash, GameManager.PlayerCash);
            Assert.Equal(Localization.Get("msg-highestLevel"), TestGame.PopupText());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AdvancingTakesFragmentsOnlyWhenThereAreEnough()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            OpenWarehouse(shell);
            var gun = ItemsDataBase.Instance.GetEquipedGuns()[0];
            int need = gun.NextLevelFragments, level = gun.CurrentAdvancedLevel;
            // One fragment short of what the next advance needs.
            gun.CurrentFragments = need - 1;
            // The fragment page shows the count against the need and the advance's damage gain.
            shell.Tap(Ui, "UIModelState.ShowFragmentView");
            Engine.Seconds(1f);
            var fragments = UIManager.Instance.FragmentViewPage;
            // The count shows as "have/need", for example "9/10" when ten are needed.
            Assert.Equal((need - 1) + "/" + need, fragments.LblFragments.text);
            Assert.Equal("+" + (gun.NextAdvanceLevelDamage - gun.CurrentDamage).ToString("N"), fragments.DetailCompos[0].CompoDetail.UpgradeValueLbl.text);
            shell.Tap(Ui, "UIModelState.SpecialCompoUpgrade");
            Assert.Equal(level, gun.CurrentAdvancedLevel);
            Assert.Equal(need - 1, gun.CurrentFragments);
            Assert.Equal(Localization.Get("msg-notEnoughFragment"), TestGame.PopupText());
            belranex.UI.UIPopup.instance.onOK();
            // With two more fragments than needed, the advance spends exactly the need and leaves
            // 2. The fragment count and the new advanced level are both written to the "Items"
            // preferences under the gun's ID.
            gun.CurrentFragments = need + 2;
            shell.Tap(Ui, "UIModelState.SpecialCompoUpgrade");
            Assert.Equal(level + 1, gun.CurrentAdvancedLevel);
            Assert.Equal(2, xDataPrefs.Get("Items", gun.ID + "CurrentFragments", 0));
            Assert.Equal(level + 1, xDataPrefs.Get("Items", gun.ID + "AdvancedLevel", 0));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void EquippingAnAllyTakesASlotAndUnequippingFreesIt()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            OpenWarehouse(shell);
            Tab(shell, "Ally");
            var allies = ItemsDataBase.Instance.GetAllAllies();
            // The first ally starts equipped in some slot. Disequip removes it and leaves no ally
            // equipped, and EquipRight puts it back.
            Assert.Equal(allies[0], ItemsDataBase.Instance.GetEquipedAllies().First(a => a != null));
            shell.Tap(Ui, "UIModelState.Disequip");
            Assert.DoesNotContain(allies[0], ItemsDataBase.Instance.GetEquipedAllies());
            Assert.False(ItemsDataBase.Instance.HasEquipedAlly());
            shell.Tap(Ui, "UIModelState.EquipRight");
            // AllySlot values count from one, so the slot's value minus one is its index in the
            // equipped array.
            Assert.Equal(allies[0], ItemsDataBase.Instance.GetEquipedAllies()[(int)AllySlot.Right - 1]);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void LuckyDrawIsFreeOnceADayThenCostsDiamondsAndGrantsAndCounts()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Lottery();
            var ally = ItemsDataBase.Instance.GetAllyByID("Ally_02");
            Assert.False(ally.IsPurchased);
            // The first gold draw costs nothing: diamonds stay at 10, Ally_02 becomes owned, the
            // LotteryGold counter reads 1 and the reward page shows.
            shell.Tap("UIManager/LotteryViewPage", "LotteryViewPage.BuyOneGold");
            Assert.True(ally.IsPurchased);
            Assert.Equal(10u, GameManager.PlayerDiamond);
            Assert.Equal(1, DataCollector.Query(DataType.LotteryGold).Value);
            Assert.True(UIManager.Instance.LotteryRewardPage.gameObject.activeSelf);

            // 10 plus 90 makes 100 diamonds, and the second draw of the day spends all of them
            // while the counter moves to 2.
            GameManager.PlusOrMinusPlayerDiamond(90);
            shell.Tap("UIManager/LotteryViewPage", "LotteryViewPage.BuyOneGold");
            Assert.Equal(0u, GameManager.PlayerDiamond);
            Assert.Equal(2, DataCollector.Query(DataType.LotteryGold).Value);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheMonthlyDailyRewardIsClaimedOnceADay()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            // The reward screen needs network time; the wait is bounded at 600 and fails the test
            // if the time never arrives.
            Assert.True(Engine.Until(() => NetworkTime.UtcNow.HasValue, 600));
            shell.Tap("UIManager/MainPage", "MainPage.OnDailyRewardClick");
            var today = ItemsDataBase.Instance.DailyRewardInfo[0];
            Assert.Equal("Coin", today.ItemKey);
            uint cash = GameManager.PlayerCash;
            shell.Tap("UIManager/DailyRewardsViewPage", "DailyRewardsViewPage.OnReceive");
            Engine.Seconds(1f);
            Assert.Equal(cash + (uint)today.RewardAmount, GameManager.PlayerCash);
            Assert.Equal(1, xDataPrefs.Get("DailyRewards", "ReceiveDays", 0));
            Assert.False(DailyRewardsViewPage.IsNewDay);
            // A second claim on the same day adds nothing: cash and the stored count of received
            // days stay as they were after the first.
            shell.Tap("UIManager/DailyRewardsViewPage", "DailyRewardsViewPage.OnReceive");
            Engine.Seconds(1f);
            Assert.Equal(cash + (uint)today.RewardAmount, GameManager.PlayerCash);
            Assert.Equal(1, xDataPrefs.Get("DailyRewards", "ReceiveDays", 0));
            Assert.Empty(Engine.Errors);
        }
    }
}
