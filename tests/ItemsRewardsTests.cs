/*
 * Walks the UI side of preparing and rewards: the prepare page, starting a level with its stamina
 * and ally checks, the spawned ally, the daily streak calendar, VIP and stamina bought through
 * in-app billing, the seven-day sign-in, and the lottery and golden chests. The calendar tests run
 * on a clock the test controls: BootedAt points GameServerStub.Clock at a lambda over a local, so
 * changing that local and calling PauseAndResume makes the game fetch the new time. Purchases are
 * either answered through OnePF.OpenIAB.AnswerPending or left pending until they time out. Popups
 * are confirmed with Ok.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ItemsRewardsTests
    {
        const string Prepare = "UIManager/PrepareViewPage";

        /// <summary>Level 1-1 picked on the map: the prepare page shows.</summary>
        static void OpenPrepare(Host.Shell shell)
        {
            TestGame.ToPrepare(shell);
            Assert.Same(UIManager.Instance.PrepareViewPage, UIManager.Instance.CurrentViewPage);
        }

        /// <summary>OK on the popup; its answer comes once the board has faded out.</summary>
        static void Ok()
        {
            belranex.UI.UIPopup.instance.onOK();
            Engine.Seconds(0.5f);
        }

        [Fact]
        public void PrepareShowsTheLoadoutAndStaminaCostAndStartSpendsItAndLoadsTheLevel()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            OpenPrepare(shell);
            var page = UIManager.Instance.PrepareViewPage;
            var level = GameManager.CurrentPlayingLevel;
            // The stamina cost shown is (Chapter + 5) * (Type + 1). For Chapter 1 and Type 0 that
            // is 6, the amount the start tap is later asserted to take.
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
            // The player model shown on the prepare page is AgentPlayer.Player, with the UI show
            // flag set on its animator.
            Assert.Same(page.Ally.Target0.GetComponentInChildren<AgentPlayer>(), AgentPlayer.Player);
            Assert.True(AgentPlayer.Player.Animator.GetBool(GlobalKeys.ANIMATOR_HASH_UI_SHOW));

            int stamina = ActionManager.Instance.Stamina;
            shell.Tap(Prepare, "PrepareViewPage.OnBtnStartClick");
            Assert.Equal(stamina - 6, ActionManager.Instance.Stamina);
            Assert.True(Engine.Until(() => Application.loadedLevelName == "ZLevel.1.1.0", 3000));
            // The loading screen waits for the scenery's opening animation and the ready weapons, then goes.
            Assert.True(Engine.Until(() => UnityEngine.Object.FindObjectOfType<LoadingSceneManager>() == null, 3000), "the loading screen closes");
            Assert.Null(GlobalSettingManager.Instance.additional);
            TestGame.NoErrors();
        }

        [Fact]
        public void PrepareStartsNothingWithoutAnAllyOrWithTooLittleStamina()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            OpenPrepare(shell);
            var ally = ItemsDataBase.Instance.GetEquipedAllies().First(a => a != null);
            // Unequipping the only ally makes Start refuse with msg-need-ally and leaves stamina
            // untouched.
            ItemsDataBase.Instance.Equip(ally, false, AllySlot.Null);
            int stamina = ActionManager.Instance.Stamina;
            shell.Tap(Prepare, "PrepareViewPage.OnBtnStartClick");
            Assert.Equal(Localization.Get("msg-need-ally"), TestGame.PopupText());
            Assert.Equal(stamina, ActionManager.Instance.Stamina);
            belranex.UI.UIPopup.instance.onOK();

            ItemsDataBase.Instance.Equip(ally, true, AllySlot.Left);
            // Adding 5 − stamina sets stamina to 5 (for example, 20 plus −15), one short of the 6
            // the level costs.
            ActionManager.Instance.Add(5 - stamina);
            shell.Tap(Prepare, "PrepareViewPage.OnBtnStartClick");
            Assert.Equal(Localization.Get("msg-stamina-not-enouth"), TestGame.PopupText());
            Assert.Equal(5, ActionManager.Instance.Stamina);
            // Two seconds later the UI scene and the prepare page are still current, so nothing
            // was loaded.
            Engine.Seconds(2f);
            Assert.Equal("UI", Application.loadedLevelName);
            Assert.Same(UIManager.Instance.PrepareViewPage, UIManager.Instance.CurrentViewPage);
            TestGame.NoErrors();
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
            // The single spawned ally is the equipped model at index 0, standing on allies'
            // control point 0, with only the first ally panel shown.
            var spawned = AllyManager.Instance.Allies.Single();
            Assert.Same(ally, spawned.AllyComponent.AllyModel);
            Assert.Equal(0, spawned.AllyIndex);
            Assert.Equal(LevelManager.Instance.GetAlliesControlPoint(0).transform.position, spawned.transform.position);
            Assert.True(AllyManager.Instance.UI_Ally1.activeSelf);
            Assert.False(AllyManager.Instance.UI_Ally2.activeSelf);
            Assert.Equal(new[] { ally }, AllyManager.GetAllies());
            TestGame.NoErrors();
        }
        const string Calendar = "UIManager/MainPage/DailyRewards";

        /// <summary>A game whose network time comes from the server stand-in's clock, booted at <paramref name="now"/>.</summary>
        static Host.Shell BootedAt(Func<DateTime> now)
        {
            var shell = TestGame.New();
            // The clock is set before Boot so the first network-time fetch already reads it, and
            // the tests move time by reassigning the local the lambda captures.
            GameServerStub.Clock = now;
            Assert.True(shell.Boot());
            // Waits until NetworkTime has a value, then two frames so the pages can react to it.
            Assert.True(Engine.Until(() => NetworkTime.UtcNow.HasValue, 600));
            Engine.Frames(2);
            return shell;
        }

        /// <summary>The player leaves the game and comes back: the network time is fetched anew.</summary>
        static void PauseAndResume()
        {
            // Pausing and then resuming makes the game fetch the network time again, and the wait
            // returns once it has a value.
            Engine.SendToAll("OnApplicationPause", true);
            Engine.SendToAll("OnApplicationPause", false);
            Assert.True(Engine.Until(() => NetworkTime.UtcNow.HasValue, 600));
            Engine.Frames(2);
        }

        [Fact]
        public void TheStreakCalendarPaysOnceADayAndRestartsAfterMissedDays()
        {
            if (TestGame.Isolated()) return;
            var now = new DateTime(2026, 3, 10, 12, 0, 0, DateTimeKind.Utc);
            var shell = BootedAt(() => now);
            var daily = Host.Shell.Find(Calendar).GetComponent<DailyRewards>();
            Assert.True(daily.btnReceive.activeSelf);
            uint cash = GameManager.PlayerCash;
            // Day one pays 500 cash and sets ReceiveDays to 1. The button then hides, a second tap
            // pays nothing, and the label shows the remaining time.
            shell.Tap(Calendar, "DailyRewards.OnReceive");
            Assert.Equal(cash + 500, GameManager.PlayerCash);
            Assert.Equal(1, xDataPrefs.Get("DailyRewards", "ReceiveDays", 0));
            Assert.False(daily.btnReceive.activeSelf);
            shell.Tap(Calendar, "DailyRewards.OnReceive");
            Assert.Equal(cash + 500, GameManager.PlayerCash);
            Assert.Equal(Localization.Format("lb-daily-remain-time", DailyRewards.RemainTime), daily.labRemainTime.text);

            // The next day the button is back, and the claim pays 800 more (1300 in total) plus
            // one Revive.
            now = now.AddDays(1);
            PauseAndResume();
            Assert.True(daily.btnReceive.activeSelf);
            int revive = ItemsDataBase.Instance.GetItem("Revive").ItemsStock;
            shell.Tap(Calendar, "DailyRewards.OnReceive");
            Assert.Equal(cash + 1300, GameManager.PlayerCash);
            Assert.Equal(revive + 1, ItemsDataBase.Instance.GetItem("Revive").ItemsStock);
            Assert.Equal(2, xDataPrefs.Get("DailyRewards", "ReceiveDays", 0));

            // Three more days break the streak, so ReceiveDays reads 0 and the next claim pays day
            // one's 500 again, 1800 in total.
            now = now.AddDays(3);
            PauseAndResume();
            Assert.Equal(0, xDataPrefs.Get("DailyRewards", "ReceiveDays", 0));
            shell.Tap(Calendar, "DailyRewards.OnReceive");
            Assert.Equal(cash + 1800, GameManager.PlayerCash);
            Assert.Equal(1, xDataPrefs.Get("DailyRewards", "ReceiveDays", 0));
            TestGame.NoErrors();
        }

        [Fact]
        public void VipThroughBillingFailsUnpaidAndAPaidAnswerMakesItOwnedAndClaimsDoubleOnce()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            Assert.True(Engine.Until(() => NetworkTime.UtcNow.HasValue, 600));
            uint cash = GameManager.PlayerCash;
            // Since the player is not yet VIP, the tap offers VIP at its price, and OK starts a
            // purchase that is left pending.
            shell.Tap(Calendar, "DailyRewards.VIP");
            Assert.Equal(Localization.Format("msg-not-vip", IAP.IAPInitialize.GetIAPInfo(IAPSKU.VIP).Details.Price), TestGame.PopupText());
            Ok();
            Assert.Equal("VIP", OnePF.OpenIAB.PendingSku);
            // Waiting past PendingSeconds with no answer fails the purchase, and nothing is
            // granted or owned.
            Engine.Seconds(OnePF.OpenIAB.PendingSeconds + 1f);
            Assert.Null(OnePF.OpenIAB.PendingSku);
            Assert.Equal("Purchase failed.", TestGame.PopupText());
            Assert.Equal(0, GameManager.VIP);
            Assert.Equal(cash, GameManager.PlayerCash);
            Assert.False(IAP.IAPInitialize.GetIAPInfo(IAPSKU.VIP).IsOwned);
            Ok();

            // The second attempt is answered as paid while the purchasing indicator is showing.
            shell.Tap(Calendar, "DailyRewards.VIP");
            Engine.Seconds(1f);
            Ok();
            Engine.Seconds(0.3f);
            Assert.Equal(Localization.Get("msg-purchasing"), belranex.UI.UIPopup.instance.msg_ActivityIndicator.text);
            // The paid answer marks VIP as owned and stores IAP_VIP as 1. After OK, VIP is 1 and
            // the day's 500 is paid doubled, 1000.
            Assert.True(OnePF.OpenIAB.AnswerPending(true));
            Assert.Equal(Localization.Get("msg-purchase-succeed"), TestGame.PopupText());
            Assert.True(IAP.IAPInitialize.GetIAPInfo(IAPSKU.VIP).IsOwned);
            Assert.Equal(1, PlayerPrefs.GetInt("IAP_VIP", 0));
            Ok();
            Assert.Equal(1, GameManager.VIP);
            Assert.Equal(cash + 500 * 2, GameManager.PlayerCash);
            // No purchase is left pending, and a further VIP tap pays nothing more.
            Assert.False(OnePF.OpenIAB.AnswerPending(true));
            shell.Tap(Calendar, "DailyRewards.VIP");
            Engine.Seconds(1f);
            Assert.Equal(cash + 500 * 2, GameManager.PlayerCash);
            TestGame.NoErrors();
        }

        [Fact]
        public void AStaminaRefillBoughtForRealMoneyFillsOnlyWhenPaidAndIsNotOwned()
        {
            if (TestGame.Isolated()) return;
            TestGame.Booted();
            var stamina = StaminaManager.Instance;
            // Using 6 stamina leaves room for the refill to show.
            Assert.True(stamina.UseStamina(6));
            stamina.ShowPurchaseStamina();
            Engine.Seconds(1f);
            Ok();
            Assert.Equal("RecoverStamina", OnePF.OpenIAB.PendingSku);
            // The unanswered purchase times out silently: stamina stays at MAX_STAMINA − 6 and no
            // popup text is shown.
            Engine.Seconds(OnePF.OpenIAB.PendingSeconds + 1f);
            Assert.Null(OnePF.OpenIAB.PendingSku);
            Assert.Equal(StaminaManager.MAX_STAMINA - 6, stamina.Stamina);
            Assert.Equal("", TestGame.PopupText());

            stamina.ShowPurchaseStamina();
            Engine.Seconds(1f);
            Ok();
            Engine.Seconds(0.3f);
            // A paid answer fills stamina to MAX_STAMINA. The item is not owned, and
            // IAP_RecoverStamina reads 0 against a default of 1, so it is stored as 0.
            Assert.True(OnePF.OpenIAB.AnswerPending(true));
            Engine.Seconds(1f);
            Assert.Equal(StaminaManager.MAX_STAMINA, stamina.Stamina);
            Assert.False(IAP.IAPInitialize.GetIAPInfo(IAPSKU.RecoverStamina).IsOwned);
            Assert.Equal(0, PlayerPrefs.GetInt("IAP_RecoverStamina", 1));
            TestGame.NoErrors();
        }

        [Fact]
        public void TheSevenDaySignInGrantsEachDaysRewardOnce()
        {
            if (TestGame.Isolated()) return;
            var now = new DateTime(2026, 3, 10, 12, 0, 0, DateTimeKind.Utc);
            var shell = BootedAt(() => now);
            // The sign-in page opens from the main page, and SignInItem0 offers its reward.
            shell.Tap("UIManager/MainPage", "MainPage.OnSevenDaySignInClick");
            Engine.Seconds(1f);
            var page = UIManager.Instance.servenDayPopupPage;
            var days = ItemsDataBase.Instance.SevenDayRewardInfo;
            var first = page.SignInGrid.transform.Find("SignInItem0").GetComponent<SignInItemInfo>();
            Assert.True(first.GetButton.gameObject.activeSelf);
            uint cash = GameManager.PlayerCash, diamond = GameManager.PlayerDiamond;
            // The first claim pays day 0's coins, sets SignInCount to 1 and swaps the item's get
            // button for its got button, and a repeat claim pays nothing.
            shell.Tap("UIManager/SevenDayPopup", "SevenDayPopup.OnReceive");
            Assert.Equal(cash + (uint)days[0].Coins, GameManager.PlayerCash);
            Assert.Equal(1, xDataPrefs.Get("SignInRewards", "SignInCount", 0));
            Assert.True(first.GotBtn.gameObject.activeSelf);
            Assert.False(first.GetButton.gameObject.activeSelf);
            shell.Tap("UIManager/SevenDayPopup", "SevenDayPopup.OnReceive");
            Assert.Equal(cash + (uint)days[0].Coins, GameManager.PlayerCash);

            // A day later SignInItem1 can be claimed and pays its coins, its diamonds and its
            // ItemAmount of its item.
            now = now.AddDays(1);
            PauseAndResume();
            Engine.Seconds(1f);
            var second = page.SignInGrid.transform.Find("SignInItem1").GetComponent<SignInItemInfo>();
            Assert.True(second.GetButton.gameObject.activeSelf);
            var item = ItemsDataBase.Instance.GetItem(days[1].ItemName);
            int stock = item.ItemsStock;
            shell.Tap("UIManager/SevenDayPopup", "SevenDayPopup.OnReceive");
            Assert.Equal(cash + (uint)(days[0].Coins + days[1].Coins), GameManager.PlayerCash);
            Assert.Equal(diamond + (uint)days[1].Diamonds, GameManager.PlayerDiamond);
            Assert.Equal(stock + days[1].ItemAmount, item.ItemsStock);
            Assert.Equal(2, xDataPrefs.Get("SignInRewards", "SignInCount", 0));
            TestGame.NoErrors();
        }

        [Fact]
        public void TheLotteryChestDropsOpensOnATapAndRevealsTheGrantedReward()
        {
            if (TestGame.Isolated()) return;
            // Buying one gold draw here grants Ally_02 at once.
            var shell = TestGame.Lottery();
            var ally = ItemsDataBase.Instance.GetAllyByID("Ally_02");
            shell.Tap("UIManager/LotteryViewPage", "LotteryViewPage.BuyOneGold");
            Assert.True(ally.IsPurchased);
            var reward = UIManager.Instance.LotteryRewardPage;
            // After 2 s the idle gold chest sits at height 0 with its message showing, while the
            // reward grid and buttons stay hidden.
            Engine.Seconds(2f);
            var chest = Host.Shell.Find("UIManager/TreasureBox/Model/goModel").transform.GetChild(0);
            Assert.Equal("baoxiang_daiji_gold", chest.name);
            Assert.Equal(0f, chest.localPosition.y);
            Assert.True(Host.Shell.Find("UIManager/TreasureBox/msg").activeSelf);
            Assert.False(reward.grid.gameObject.activeSelf);
            Assert.False(reward.buttonsGroup.activeSelf);

            // Clicking swaps in the opening model, whose clip then removes it and reveals one
            // reward along with the buttons.
            shell.Tap("UIManager/TreasureBox/Model", "TreasureBoxModel.ClickBox");
            var open = Host.Shell.Find("UIManager/TreasureBox/Model/goModel").transform.GetChild(0);
            Assert.Equal("baoxiang_dakai_gold", open.name);
            // The opening clip's curve drives BoxOpen below zero at its end.
            Engine.Seconds(2.5f);
            Assert.Equal(0, Host.Shell.Find("UIManager/TreasureBox/Model/goModel").transform.childCount);
            Assert.True(reward.buttonsGroup.activeSelf);
            Assert.True(reward.btnOK.activeSelf);
            Assert.True(reward.grid.gameObject.activeSelf);
            Assert.Equal(1, reward.grid.transform.childCount);
            TestGame.NoErrors();
        }

        [Fact]
        public void AGoldenChestGrantsAFreeReward()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            // Seeding Unity's random number generator makes the free reward the same on every run.
            UnityEngine.Random.seed = 1;
            uint cash = GameManager.PlayerCash, diamond = GameManager.PlayerDiamond;
            int stocks = ItemsDataBase.Instance.GetAllItems().Sum(i => i.ItemsStock);
            // Shows a golden chest directly, then opens it the same way as the lottery chest.
            belranex.UI.UITreasureBox.Show(TreasureBoxType.Golden, "msg");
            Engine.Seconds(2f);
            shell.Tap("UIManager/TreasureBox/Model", "TreasureBoxModel.ClickBox");
            Engine.Seconds(2.5f);
            // Exactly one entry of the free-reward table is paid: 1000 coins, 10 diamonds or one item.
            Assert.Equal(1, (GameManager.PlayerCash - cash) / 1000 + (GameManager.PlayerDiamond - diamond) / 10
                + ItemsDataBase.Instance.GetAllItems().Sum(i => i.ItemsStock) - stocks);
            Assert.Equal(0, Host.Shell.Find("UIManager/TreasureBox/Model/goModel").transform.childCount);
            TestGame.NoErrors();
        }
    }
}
