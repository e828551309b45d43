/*
 * Checks the GameManager rules behind the player hub: experience thresholds with their level-up
 * popups and gift flag, the top bar's level and exp labels, and the refusal of cash or diamond
 * spending the player cannot cover.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The player hub's rules that the jobs rest on.</summary>
    public class HubTests
    {
        [Fact]
        public void ExpRaisesTheLevelAtItsThresholdsAndTheLevelUpReachesTheTopBar()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            var done = new List<string>();
            // After 299 exp the level stays at 2 and no gift is set, and the callback has run once
            // the popup's OK is tapped.
            GameManager.PlusPlayerExp(299, () => done.Add("no level"));
            Assert.Equal(2u, GameManager.PlayerLevel);
            Engine.Seconds(1f);
            shell.Tap("Popup/UIPopup", "UIPopup.onOK");
            Engine.Seconds(1f);
            Assert.Equal(new[] { "no level" }, done);
            Assert.Equal(0, GameManager.GiftType);

            // One more point reaches level 3, sets GiftType to 1 and shows the gift bag button on
            // the top bar.
            GameManager.PlusPlayerExp(1, () => done.Add("level 3"));
            Assert.Equal(3u, GameManager.PlayerLevel);
            Assert.Equal(1, GameManager.GiftType);
            Assert.True(UIManager.Instance.TopBarItem.GiftbagButton.activeSelf);
            Engine.Seconds(1f);
            shell.Tap("Popup/UIPopup", "UIPopup.onOK");
            Engine.Seconds(1f);
            Assert.Equal(new[] { "no level", "level 3" }, done);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheTopBarLevelLabelStepsUpToTheLevelReachedAndStaysThere()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            // The top bar's test button adds 1000 exp, and the 14 s wait lets the labels step up
            // to the level reached.
            shell.Tap("UIManager/TopBarItem", "ShopBarItem.TestAdd1000Exp");
            Engine.Seconds(14f);
            Assert.Equal(5u, GameManager.PlayerLevel);
            Assert.Equal("Lv.5", UIManager.Instance.TopBarItem.LevelLabel.text);
            Assert.Equal("0/500", UIManager.Instance.TopBarItem.ExpLabel.GetComponent<UILabel>().text);
            TestGame.NoErrors();
        }

        [Fact]
        public void PurchasesThePlayerCannotAffordRunNothing()
        {
            if (TestGame.Isolated()) return;
            TestGame.Booted();
            uint cash = GameManager.PlayerCash, diamonds = GameManager.PlayerDiamond;
            bool ran = false;
            // A cost one above the cash, or a diamond change one past the balance, is refused
            // without running the action or changing either balance.
            GameManager.PurchaseActionWithCash((int)cash + 1, () => ran = true);
            Assert.False(GameManager.PlusOrMinusPlayerDiamond(-(int)diamonds - 1));
            Assert.False(ran);
            Assert.Equal(cash, GameManager.PlayerCash);
            Assert.Equal(diamonds, GameManager.PlayerDiamond);

            // Spending exactly the whole cash balance is allowed and leaves 0.
            GameManager.PurchaseActionWithCash((int)cash, () => ran = true);
            Assert.True(ran);
            Assert.Equal(0u, GameManager.PlayerCash);
        }
    }
}
