/*
 * Checks the shop offers of a booted game: the first-purchase bonus popup before and after paying,
 * the sale popups drawn for a promotion gun, the time-limited gift pack on the top bar and the VIP
 * page's level stepping. GameManager.FirstPayTag sets the first-purchase state: the test sets it
 * to 1 to stand for paid-but-unclaimed, and the claim sets it to -1. Popups are drawn by tapping
 * their Draw handlers with string arguments, and each test ends with TestGame.NoErrors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ShopTests
    {
        /// <summary>
        /// Scene paths of the main page and the first-purchase popup, tapped repeatedly below.
        /// </summary>
        const string Main = "UIManager/MainPage";
        const string First = "UIManager/FirstIAPPopup";

        [Fact]
        public void FirstPurchaseBonusIsClaimedOnceAndUnpaidItOpensTheShop()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            // Before any payment, the popup's button opens the IAP page and sets
            // FirstIAPPopupToIAPViewPage.
            shell.Tap(Main, "MainPage.OnFirstIapClick");
            Engine.Seconds(1f);
            shell.Tap(First, "FirstIAPPopup.OnBtnShopClick");
            Engine.Seconds(1f);
            Assert.Same(UIManager.Instance.IapViewPage, UIManager.Instance.CurrentViewPage);
            Assert.True(FirstIAPPopup.FirstIAPPopupToIAPViewPage);

            // With FirstPayTag at 1 the same button claims the bonus instead of opening the shop.
            GameManager.FirstPayTag = 1;
            UIManager.Instance.BackPage();
            Engine.Seconds(1f);
            shell.Tap(Main, "MainPage.OnFirstIapClick");
            Engine.Seconds(1f);
            var db = ItemsDataBase.Instance;
            var gun = db.GetGunByID("32");
            Assert.False(gun.IsPurchased);
            uint cash = GameManager.PlayerCash;
            int slow = db.GetItem("Decelerate").ItemsStock, rpg = db.GetItem("RPG").ItemsStock;
            // Tapped twice, yet the bonus is granted once: cash rises by 10000, not 20000, and
            // each item stock by 2.
            shell.Tap(First, "FirstIAPPopup.OnBtnShopClick");
            shell.Tap(First, "FirstIAPPopup.OnBtnShopClick");
            Assert.Equal(cash + 10000, GameManager.PlayerCash);
            Assert.True(db.GetGunByID("32").IsPurchased);
            Assert.Equal(slow + 2, db.GetItem("Decelerate").ItemsStock);
            Assert.Equal(rpg + 2, db.GetItem("RPG").ItemsStock);
            // After the claim FirstPayTag is -1 and the button reads as already received.
            Assert.Equal(-1, GameManager.FirstPayTag);
            Assert.Equal(Localization.Get("lb-daily-received"), UIManager.Instance.FirstIAPViewPage.buttonLabel.text);
            TestGame.NoErrors();
        }

        [Fact]
        public void FirstPurchaseBonusGivesFiveFragmentsWhenTheGunIsOwned()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            var gun = ItemsDataBase.Instance.GetGunByID("32");
            // When gun 32 is already owned, the bonus gives 5 of its fragments in its place.
            gun.IsPurchased = true;
            int fragments = gun.CurrentFragments;
            GameManager.FirstPayTag = 1;
            shell.Tap(Main, "MainPage.OnFirstIapClick");
            Engine.Seconds(1f);
            shell.Tap(First, "FirstIAPPopup.OnBtnShopClick");
            Assert.Equal(fragments + 5, ItemsDataBase.Instance.GetGunByID("32").CurrentFragments);
            TestGame.NoErrors();
        }

        [Fact]
        public void SalePopupsOpenedWithAPromoGunShowItsModelNameAndPrice()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            var weapon = Object.FindObjectOfType<UISaleWeapon>();
            var pname = SaleManager.GetPName(SaleManager.Promotion.GoldAK47);
            // Drawing with True shows the store price and no diamond sprite; the same gun drawn
            // with False shows its discounted diamond price and the sprite.
            shell.Tap("UIManager/UISaleWeapon", "UISaleWeapon.Draw", pname, "True");
            var gun = ItemsDataBase.Instance.GetGunByPName(pname);
            Assert.Equal(gun.LocalizedName, weapon.lbGunName.text);
            // The store stand-in lists the products without prices, so the store price is blank.
            Assert.Equal(IAP.IAPInitialize.GetIAPInfo(IAPSKU.GoldAK47).Details.Price ?? "", weapon.lbGunPrice.text ?? "");
            Assert.False(weapon.sprite.enabled);
            // The gun's model is placed as the single child of goModel.
            Assert.Equal(1, weapon.goModel.transform.childCount);
            // Purge runs before the second Draw.
            shell.Tap("UIManager/UISaleWeapon", "UISaleWeapon.Purge");
            shell.Tap("UIManager/UISaleWeapon", "UISaleWeapon.Draw", pname, "False");
            Assert.Equal(gun.DiscountDiamondPrice.ToString(), weapon.lbGunPrice.text);
            Assert.True(weapon.sprite.enabled);

            var awp = SaleManager.GetPName(SaleManager.Promotion.GoldAWP);
            shell.Tap("UIManager/UISalePackage", "UISalePackage.Draw", awp);
            var package = Object.FindObjectOfType<UISalePackage>();
            var sp = SaleManager.GetInfo();
            // Each package amount comes from SaleManager.GetInfo, formatted with thousands
            // separators.
            Assert.Equal(sp.Diamond.ToString("N0"), package.lbDiamond.text);
            Assert.Equal(sp.Coin.ToString("N0"), package.lbCoin.text);
            Assert.Equal(sp.Revive.ToString("N0"), package.lbRevive.text);
            Assert.Equal(sp.Decelerate.ToString("N0"), package.lbDecelerate.text);
            // The sprite name is sp_ plus the lower-cased Variable, so a Variable of AB gives
            // sp_ab.
            Assert.Equal("sp_" + GameManager.Variable.ToLower(), package.spVariable.spriteName);
            shell.Tap("UIManager/UISpecialSale", "UISpecialSale.Draw", awp);
            var special = Object.FindObjectOfType<UISpecialSale>();
            Assert.Equal(ItemsDataBase.Instance.GetGunByPName(awp).Range.ToString("N0"), special.gunRange.label.text);
            Assert.Equal(1, special.goModel.transform.childCount);
            TestGame.NoErrors();
        }

        [Fact]
        public void TheGiftPackShowsFromLevelThreeForFortyEightHoursAndHidesOnceBought()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            var bar = UIManager.Instance.TopBarItem;
            Assert.False(bar.GiftbagButton.activeSelf);
            // Adding the experience for level 3 makes the gift pack available; onOK closes the
            // level-up popup that follows.
            GameManager.PlusPlayerExp((int)GameManager.CalculateExp(3), null);
            Engine.Seconds(1f);
            belranex.UI.UIPopup.instance.onOK();
            // 61 frames pass before the gift type and the top bar are read.
            Engine.Frames(61);
            Assert.Equal(1, GameManager.GiftType);
            Assert.True(bar.GiftbagButton.activeSelf);
            // The countdown shows (hours:minutes) of a 48-hour window, so just after it starts it
            // reads (47:xx) or (48:00).
            Assert.Matches(@"^\(4[78]:\d\d\)$", bar.GiftTimeLabel.text);

            shell.Tap("UIManager/TopBarItem", "ShopBarItem.OnBtnGiftbagClick");
            Engine.Seconds(1f);
            var bags = belranex.UI.UIGiftbag.Instance.Bags;
            // Gift type 1 shows only the first bag.
            Assert.True(bags[0].activeSelf && !bags[1].activeSelf && !bags[2].activeSelf);
            belranex.UI.UIGiftbag.Instance.OnBtnCloseClick();
            Engine.Seconds(1f);

            // Owning gun zhuqiang06 ends the offer: after the next refresh GiftTime is 0 and the
            // button is hidden.
            ItemsDataBase.Instance.GetGunByPName("zhuqiang06").IsPurchased = true;
            Engine.Frames(61);
            Assert.Equal(0L, GameManager.GiftTime);
            Assert.False(bar.GiftbagButton.activeSelf);
            TestGame.NoErrors();
        }

        [Fact]
        public void TheVipPageStepsThroughLevelsZeroToNine()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            var page = UIManager.Instance.IapDetailPage;
            TestGame.FromMainPage(shell, "IAPDetailPage");
            Engine.Seconds(1f);
            Assert.Same(page, UIManager.Instance.CurrentViewPage);
            // Level 0 has no left arrow, as no level lies below it.
            Assert.False(page.LeftArrow.activeSelf);
            Assert.True(page.RightArrow.activeSelf);
            Assert.StartsWith("累计充值0元", page.detailLabel.text);
            // Nine right taps reach level 9, the last, where the right arrow is hidden.
            for (int i = 0; i < 9; i++) shell.Tap("UIManager/IAPDetailPage", "IAPDetailPage.OnRightClick");
            Engine.Seconds(1f);
            Assert.Equal(9, page.CurrentSelectVIPLevel);
            Assert.Equal("9", page.SelectVIPSprite.spriteName);
            // The amount in the detail text rises from 0 at level 0 to 90 at level 9.
            Assert.StartsWith("累计充值90元", page.detailLabel.text);
            Assert.True(page.LeftArrow.activeSelf);
            Assert.False(page.RightArrow.activeSelf);
            shell.Tap("UIManager/IAPDetailPage", "IAPDetailPage.OnLeftClick");
            Assert.Equal("8", page.SelectVIPSprite.spriteName);
            Assert.True(page.RightArrow.activeSelf);
            TestGame.NoErrors();
        }
    }
}
