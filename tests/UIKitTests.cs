/*
 * Checks the shared UI kit in a booted game: the UIPopup queue with its styles, activity indicator
 * and gift bag, UIDropDown toasts, centre tips, UITweenSpecial panel tweens, the top bar's rolling
 * coin label, UIPrefabPoolManager, enemy and name tag bars, language switching, the warehouse
 * upgrade rows and the level catalogue. Most checks pair a call with a timed wait and then read
 * labels, active flags or alpha, so the waits chosen must cover each animation or queue step. One
 * test builds its own camera, pool and canvas on TestGame.New instead of booting, and one runs a
 * level.
 */
using System.Collections.Generic;
using System.Linq;
using belranex.UI;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class UIKitTests
    {
        // Popups queue, show one at a time and answer their callers.
        [Fact]
        public void QueuedPopupsShowOneAtATimeAndAnswerTheirCallers()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            var results = new List<string>();
            // The first message shows and the alert waits in the queue; the message key is
            // localised and the title defaults to Notice.
            UIPopup.ShowMessage("msg-PowerIsFull", r => results.Add("first " + r));
            UIPopup.ShowAlert("Are you sure?", r => results.Add("second " + r), "title-iap");
            // Fifteen frames let the first popup open.
            Engine.Frames(15);
            var popup = UIPopup.instance;
            Assert.True(popup.Popup.activeSelf);
            Assert.Equal("Your stamina is full.", popup.msg_center.text);
            Assert.Equal("Notice", popup.lbTitle.text);
            Assert.False(popup.btnCancel.activeSelf);

            // OK answers the first caller with OK, and then the queued alert shows with its title
            // key translated and a cancel button.
            shell.Tap("Popup/UIPopup", "UIPopup.onOK");
            Engine.Seconds(1f);
            Assert.Equal(new[] { "first OK" }, results);
            Assert.Equal("Are you sure?", popup.msg_center.text);
            Assert.Equal("Purchase", popup.lbTitle.text);
            Assert.True(popup.btnCancel.activeSelf);

            // Cancel answers the alert's caller, and with the queue empty the popup hides.
            shell.Tap("Popup/UIPopup", "UIPopup.onCancel");
            Engine.Seconds(0.5f);
            Assert.Equal(new[] { "first OK", "second Cancel" }, results);
            Assert.False(popup.Popup.activeSelf);
            Assert.Empty(Engine.Errors);
        }

        // The indicator and the gift bag hold the queue: a message waits until the indicator
        // is stopped and until the gift bag is closed.
        [Fact]
        public void IndicatorAndGiftBagHoldTheQueueUntilClosed()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            var popup = UIPopup.instance;
            var stopped = false;
            UIPopup.StartActivityIndicator("Loading");
            UIPopup.ShowGiftBag(1);
            // The gift bag and the message are queued behind the running indicator.
            UIPopup.ShowMessage("After");
            Engine.Seconds(0.5f);
            Assert.True(popup.AI.activeSelf);
            Assert.Equal("Loading", popup.msg_ActivityIndicator.text);
            // OK does not dismiss the indicator; only StopActivityIndicator does.
            shell.Tap("Popup/UIPopup", "UIPopup.onOK");
            Engine.Seconds(0.5f);
            Assert.True(popup.AI.activeSelf);
            // The callback runs once the indicator has been hidden.
            UIPopup.StopActivityIndicator(() => stopped = true);
            Engine.Seconds(0.5f);
            Assert.True(stopped);
            Assert.False(popup.AI.activeSelf);

            var gift = UIGiftbag.Instance;
            Assert.True(gift.Board.activeSelf);
            // ShowGiftBag(1) activates the second bag alone.
            Assert.Equal(new[] { false, true, false }, gift.Bags.Select(b => b.activeSelf));
            Engine.Seconds(1f);
            // The message board MA stays hidden for as long as the gift bag is open.
            Assert.False(popup.MA.activeSelf);
            shell.Tap("Popup/UIGiftbag", "UIGiftbag.OnBtnCloseClick");
            Engine.Seconds(0.5f);
            Assert.False(gift.Board.activeSelf);
            Assert.True(popup.MA.activeSelf);
            Assert.Equal("After", popup.msg_center.text);
            Assert.Empty(Engine.Errors);
        }

        // The styled types fill their own parts: level up with the stamina caps, a free reward
        // with its amounts, stamina short with the recovery countdown; Alert is refused by ShowCustomized.
        [Fact]
        public void StyledPopupsFillTheirParts()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            var popup = UIPopup.instance;
            // Nothing shows for the Alert, so the level-up is the first popup on screen.
            UIPopup.ShowCustomized(UIPopup.Type.Alert, "refused");
            UIPopup.ShowCustomized(UIPopup.Type.LevelUp, "Level up!");
            // The reward gives 1500 coins, 20 diamonds and 3 of the medkit item.
            UIPopup.ShowReward(UIPopup.Type.FreeReward, "", 1500, 20, 3, "medkit", null);
            UIPopup.ShowCustomized(UIPopup.Type.NotEnoughPower, "Buy stamina?");
            Engine.Seconds(1f);
            Assert.True(popup.styleLevelUp.activeSelf);
            Assert.Equal("Level up!", popup.msg_LevelUp.text);
            // A new player is level 1 and the first stamina cap label reads 30.
            Assert.Equal("Level 1", popup.label_LevelUp_Level.text);
            Assert.Equal("30", popup.styleLevelUp.transform.Find("power1").GetComponent<UILabel>().text);
            Assert.False(popup.btnCancel.activeSelf);

            shell.Tap("Popup/UIPopup", "UIPopup.onOK");
            Engine.Seconds(1.5f);
            Assert.Equal("Congratulations", popup.lbTitle.text);
            Assert.Equal("1500", popup.label_FreeReward_coin.text);
            Assert.Equal("20", popup.label_FreeReward_diamond.text);
            Assert.Equal("x3", popup.label_FreeReward_itemAmount.text);
            Assert.Equal("medkit", popup.sprite_rewardItem.spriteName);

            // The reward popup is closed through onDone, not onOK.
            shell.Tap("Popup/UIPopup", "UIPopup.onDone");
            Engine.Seconds(1.5f);
            Assert.Equal("Buy", popup.lbOK.text);
            // Spending stamina starts its recovery, so the bottom text puts the countdown before
            // the message on a new line.
            ActionManager.Instance.UseStamina(5);
            Engine.Seconds(1.5f);
            Assert.StartsWith("Next stamina in ", popup.msg_bottom.text);
            Assert.EndsWith("\nBuy stamina?", popup.msg_bottom.text);
            shell.Tap("Popup/UIPopup", "UIPopup.onCancel");
            Engine.Seconds(1.5f);
            Assert.False(popup.Popup.activeSelf);
            Assert.Empty(Engine.Errors);
        }

        // KillAll cancels the popup on show and drops the queued ones.
        [Fact]
        public void KillAllCancelsTheShownPopupAndEmptiesTheQueue()
        {
            if (TestGame.Isolated()) return;
            TestGame.Booted();
            var results = new List<UIPopupResult>();
            UIPopup.ShowMessage("one", results.Add);
            UIPopup.ShowMessage("two", results.Add);
            Engine.Frames(15);
            UIPopup.KillAll();
            Engine.Seconds(1f);
            // Only the shown popup's caller is answered, with Cancel; the queued one never gets a
            // result.
            Assert.Equal(new[] { UIPopupResult.Cancel }, results);
            Assert.False(UIPopup.instance.Popup.activeSelf);
            // KillAll also clears the message text.
            Assert.Equal("", UIPopup.instance.msg_center.text);
            Assert.Empty(Engine.Errors);
        }

        // A toast shows its text for its duration, then goes, and the next one follows.
        [Fact]
        public void AToastShowsForItsDurationAndGoes()
        {
            if (TestGame.Isolated()) return;
            TestGame.Booted();
            var drop = Object.FindObjectOfType<UIDropDown>();
            // The first toast has an icon and a localised key; the second is plain text.
            UIDropDown.Show("msg-PowerIsFull", "icon", 1f);
            UIDropDown.Show("Second", 1f);
            Engine.Seconds(0.5f);
            Assert.True(drop.Board.activeSelf);
            Assert.Equal("Your stamina is full.", drop.msg.text);
            Assert.Equal("icon", drop.sprite.spriteName);
            // At one second the first toast is still shown for the full length of its duration.
            Engine.Seconds(0.5f);
            Assert.Equal("Your stamina is full.", drop.msg.text);
            // By two seconds the second toast has taken the board; two more seconds later it has
            // gone too.
            Engine.Seconds(1f);
            Assert.True(drop.Board.activeSelf);
            Assert.Equal("Second", drop.msg.text);
            Engine.Seconds(2f);
            Assert.False(drop.Board.activeSelf);
            Assert.Empty(Engine.Errors);
        }

        // Centre tips queue; each shows for 2 s, fades over 2 s, then the next shows.
        [Fact]
        public void CentreTipsQueueAndFade()
        {
            if (TestGame.Isolated()) return;
            TestGame.Booted();
            var tips = UITipsManager.Instance.WaveTips;
            // The wave tip is given the number 3, shown as Wave 3; the hit tip waits behind it.
            tips.SetTips(CentralTips.Type.WaveTip, 3);
            tips.SetTips(CentralTips.Type.HitTip);
            Engine.Frames(5);
            var group = tips.WaveTipText.GetComponent<CanvasGroup>();
            Assert.Equal("Wave 3", tips.WaveTipText.text);
            Assert.Equal(1f, group.alpha);
            // Three seconds in, the first tip is partway through its fade.
            Engine.Seconds(3f);
            Assert.Equal("Wave 3", tips.WaveTipText.text);
            Assert.InRange(group.alpha, 0.01f, 0.99f);
            // At 4.5 s the queued tip shows at full alpha.
            Engine.Seconds(1.5f);
            Assert.Equal("Don't shoot the survivors!", tips.WaveTipText.text);
            Assert.Equal(1f, group.alpha);
            Assert.Empty(Engine.Errors);
        }

        // The popup board's tweeners play forward and back; the group reports the longest
        // delay+duration and calls back once each way.
        [Fact]
        public void PanelTweensPlayForwardAndBackAndCallBackOnce()
        {
            if (TestGame.Isolated()) return;
            TestGame.Booted();
            var ma = UIPopup.instance.MA;
            var panel = ma.GetComponent<UIPanel>();
            var board = ma.transform.Find("Board");
            var special = ma.GetComponent<UITweenSpecial>();
            ma.SetActive(true);
            // Initialize returns the longest delay plus duration of the board's tweeners, compared
            // to three decimals.
            Assert.Equal(0.35f, special.Initialize(), 3);
            int shown = 0, hidden = 0;
            special.Play(true, () => shown++);
            Engine.Seconds(0.1f);
            // At 0.1 s the panel is partway through fading in.
            Assert.InRange(panel.alpha, 0.01f, 0.99f);
            Engine.Seconds(0.3f);
            Assert.Equal(1, shown);
            Assert.Equal(1f, panel.alpha);
            Assert.Equal(Vector3.one, board.localScale);
            // Playing backwards ends at alpha 0 and zero scale and calls only the new callback.
            special.Play(false, () => hidden++);
            Engine.Seconds(0.5f);
            Assert.Equal(1, hidden);
            Assert.Equal(1, shown);
            Assert.Equal(0f, panel.alpha);
            Assert.Equal(Vector3.zero, board.localScale);
            Assert.Empty(Engine.Errors);
        }

        // The top bar's coin label rolls up to the new amount (10 coins a second, at most 2 s).
        [Fact]
        public void CoinLabelRollsToTheNewAmount()
        {
            if (TestGame.Isolated()) return;
            TestGame.Booted();
            var cash = GameObject.Find("UIManager/TopBarItem/Cash").GetComponent<UILabel>();
            // The label starts at 1,000 with a thousands separator.
            Assert.Equal("1,000", cash.text);
            GameManager.PlusOrMinusPlayerCash(500);
            Engine.Seconds(1f);
            // Commas are stripped so the shown amount parses as a number.
            var midway = long.Parse(cash.text.Replace(",", ""));
            // After one second the label sits strictly between the old and new amounts.
            Assert.InRange(midway, 1001, 1499);
            Engine.Seconds(1.5f);
            Assert.Equal("1,500", cash.text);
            Assert.Empty(Engine.Errors);
        }

        // A pooled prefab comes back from the pool; an object without a pool is copied and destroyed.
        [Fact]
        public void PoolsReuseDespawnedObjectsAndLeaveOthersUnpooled()
        {
            if (TestGame.Isolated()) return;
            TestGame.Booted();
            var first = UIPrefabPoolManager.Spawn("SignInItem");
            Assert.True(first.activeSelf);
            Assert.NotNull(first.GetComponent<SignInItemInfo>());
            // Despawn deactivates the object and moves it under the pool's Recycle parent.
            UIPrefabPoolManager.Despawn(first);
            Assert.False(first.activeSelf);
            Assert.Same(UIPrefabPoolManager.Instance.Recycle, first.transform.parent);
            // The next spawn reuses the despawned object; with the pool empty again, the one after
            // builds a new instance.
            Assert.Same(first, UIPrefabPoolManager.Spawn("SignInItem"));
            Assert.NotSame(first, UIPrefabPoolManager.Spawn("SignInItem"));

            var plain = new GameObject("Plain");
            // An object with no pool is copied, so it takes Unity's (Clone) name suffix.
            var copy = UIPrefabPoolManager.Spawn(plain);
            Assert.Equal("Plain(Clone)", copy.name);
            UIPrefabPoolManager.Despawn(copy);
            // Unity destroys objects at the end of a frame, and a destroyed object then compares
            // equal to null through Unity's == operator.
            Engine.Frames(1);
            Assert.True(copy == null);
            Assert.Empty(Engine.Errors);
        }

        // A wave's enemy shows its tag bar when hit, over it on the FPS camera's screen, with its level and HP; its death takes the tag back to the pool.
        [Fact]
        public void AnEnemysTagBarShowsOverItWhenHitWithItsHpAndGoesBackToThePoolAtItsDeath()
        {
            if (TestGame.Isolated()) return;
            // Starts a level and waits for enemies to spawn.
            TestGame.Level(true);
            Assert.True(Engine.Until(() => AgentEnemy.AgentEnemies.Count > 0, 600), "the first wave spawns");
            var enemy = AgentEnemy.AgentEnemies.Values.First();
            Engine.Frames(2);
            // An enemy that has not been hit has no tag bar.
            Assert.Empty(Object.FindObjectsOfType<tag_Text>().Where(t => t.m_Transform == enemy.HeadPoint));

            // A quarter of max HP is dealt, so the HP fraction falls below 0.8.
            TestGame.Hit(enemy, PlayerController.Player, enemy.MaxHP * 0.25f);
            Engine.Seconds(0.5f);
            var tag = Object.FindObjectsOfType<tag_Text>().Single(t => t.m_Transform == enemy.HeadPoint);
            Assert.True(tag.gameObject.activeSelf);
            Assert.Equal("LV:1", tag.LevelText.text);
            Assert.Equal(enemy.CurrentHpPercent, tag.Slider.value, 3);
            Assert.True(enemy.CurrentHpPercent < 0.8f);
            // The anchor is in viewport terms: across the screen, in its upper half; a second
            // later the bar has moved with its target.
            var at = tag.Rect.anchorMin;
            Assert.InRange(at.x, 0f, 1f);
            Assert.InRange(at.y, 0.5f, 1f);
            Engine.Seconds(1f);
            Assert.NotEqual(at, tag.Rect.anchorMin);

            // Dealing full HP kills the enemy, and its tag is reparented to the POOL_WILL_DESTROY
            // pool.
            TestGame.Hit(enemy, PlayerController.Player, enemy.MaxHP);
            Engine.Frames(2);
            Assert.Same(PoolManager.Pools["POOL_WILL_DESTROY"].transform, tag.transform.parent);
            TestGame.NoErrors();
        }

        // Name tags get increasing ids; HideText takes that tag back to the pool.
        [Fact]
        public void NameTagsGetIdsThatHideTextRemoves()
        {
            if (TestGame.Isolated()) return;
            TestGame.New();
            // The tag manager is given a camera tagged MainCamera, a pool and a canvas, because
            // this test does not boot the game.
            var cam = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            var pool = PoolManager.Pools.Create("POOL_WILL_DESTROY");
            var canvas = new GameObject("Gaming", typeof(RectTransform), typeof(Canvas));
            var ally = new GameObject("Ally");
            ally.AddComponent<BoxCollider>();
            // The ally stands 10 units along +z, in front of the camera at the origin.
            ally.transform.position = new Vector3(0f, 0f, 10f);
            var tags = new GameObject("Tags").AddComponent<TagText>();
            tags.fpsCamera = cam;
            tags.TextPrefab = Resources.Load<GameObject>("HUD/TagBar").transform;
            tags.CanvasParent = canvas.transform;
            // A FadeSpeed of 0 removes the fade, so shown tags can be read without waiting.
            tags.FadeSpeed = 0f;
            // One frame lets the components start before tags are created.
            Engine.Frames(1);

            int first = tags.NewText("Rex", "Lv 2", ally.transform, Color.yellow, Color.white, 20, TagText.TextType.StaticText);
            int second = tags.NewText("Max", "Lv 4", ally.transform, Color.yellow, Color.white, 20, TagText.TextType.StaticText);
            Engine.Frames(2);
            Assert.Equal(first + 1, second);
            var shown = canvas.GetComponentsInChildren<tag_Text>();
            Assert.Equal(new[] { "Rex", "Max" }, shown.Select(t => t.m_Text.text));
            // Hiding the same id a second time raises no error.
            tags.HideText(first);
            tags.HideText(first);
            Engine.Frames(1);
            Assert.Equal(new[] { "Max" }, canvas.GetComponentsInChildren<tag_Text>().Select(t => t.m_Text.text));
            // The hidden tag is moved under the pool's transform.
            Assert.Same(pool.transform, shown[0].transform.parent);
            Assert.Empty(Engine.Errors);
        }

        // Switching the language on the settings page switches the uGUI title, the language
        // mark and the main page's logo.
        [Fact]
        public void LanguageSwitchRelocalisesTextsObjectsAndLogo()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            var logo = Object.FindObjectOfType<LogoController>();
            Assert.True(logo.LogoEn.enabled);
            Assert.False(logo.LogoChs.enabled);
            shell.Tap("UIManager/TopBarItem", "ShopBarItem.OnBtnSettingClick");
            Engine.Seconds(0.5f);
            // The title is a uGUI Text, read again after each language switch.
            var title = GameObject.Find("UIManager/SettingViewPage/Title").GetComponent<Text>();
            Assert.Equal("Settings", title.text);
            Assert.NotNull(GameObject.Find("UIManager/SettingViewPage/LanguageMark/English"));

            // Each language has its own mark object: the Chinese mark appears and the English one
            // is removed.
            shell.Tap("UIManager/SettingViewPage", "SettingViewPage.onChangeLanguageCH");
            Assert.Equal("设置", title.text);
            Assert.NotNull(GameObject.Find("UIManager/SettingViewPage/LanguageMark/Chinese"));
            Assert.Null(GameObject.Find("UIManager/SettingViewPage/LanguageMark/English"));
            Assert.True(logo.LogoChs.enabled);
            Assert.False(logo.LogoEn.enabled);

            // For traditional Chinese the English logo is shown again, not the simplified one.
            shell.Tap("UIManager/SettingViewPage", "SettingViewPage.onChangeLanguageCH_Traditional");
            Assert.Equal("設定", title.text);
            Assert.NotNull(GameObject.Find("UIManager/SettingViewPage/LanguageMark/Chinese_Traditional"));
            Assert.True(logo.LogoEn.enabled);
            Assert.Equal("Chinese_Traditional", PlayerPrefs.GetString("Language"));
            Assert.Empty(Engine.Errors);
        }

        // The warehouse's upgrade rows (CompoDetailInfo) show the shown gun's levels, prices and values.
        [Fact]
        public void UpgradeRowsShowTheGunsStats()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Booted();
            shell.Tap("UIManager/MainPage", "MainPage.OnWeaponClick");
            Engine.Seconds(2f);
            var ui = UIModelState.Instance;
            // The page shows the first primary weapon in the showcase, so its values are the ones
            // expected.
            var gun = ItemsDataBase.Instance.GetAllGunsByTypeAndShowcase(ItemTypes.PrimaryWeapon)[0];
            Assert.Equal("LV: " + gun.CurrentDamageLevel, ui.FirstDetail.LevelLbl.text);
            Assert.Equal(gun.CurrentDamageUpgradePrice.ToString("N0"), ui.FirstDetail.UpgradePriceLbl.text);
            Assert.Equal(gun.CurrentDamage.ToString("N0"), ui.FirstDetail.ValueLbl.text);
            Assert.Equal("+" + (gun.NextLevelDamage - gun.CurrentDamage).ToString("N0"), ui.FirstDetail.UpgradeValueLbl.text);
            // Reload time has two decimals and a unit, so 1.5 reads "1.50 s".
            Assert.Equal(gun.CurrentReloadDuration.ToString("F2") + " s", ui.FourthDetail.ValueLbl.text);
            Assert.Empty(Engine.Errors);
        }

        // The level catalogue groups the level settings into chapters, each with an unlock record.
        [Fact]
        public void LevelCatalogueGroupsTheLevelsIntoChapters()
        {
            if (TestGame.Isolated()) return;
            TestGame.Booted();
            var db = GameMapDataBase.Instance;
            // Chapter maps are keyed by the chapter's string from ToChapterString.
            var maps = db.chapterMaps[1.ToChapterString()];
            // Each map reads as UnLockIndex.Branch, sorted: chapter 1 has three branches at unlock
            // index 1 and a single map at each index from 2 to 6.
            Assert.Equal(new[] { "1.0", "1.1", "1.4", "2.0", "3.0", "4.0", "5.0", "6.0" },
                maps.Select(m => m.UnLockIndex + "." + m.Branch).OrderBy(n => n).ToArray());
            Assert.All(maps, m => Assert.Equal(MapMode.Chapter, m.Infinity));
            // Every chapter with maps has an unlock record, and chapter 1's starts at 0.
            Assert.Equal(db.chapterMaps.Keys.OrderBy(k => k), db.ChapterUnlockIndex.Keys.OrderBy(k => k));
            Assert.Equal(0, db.ChapterUnlockIndex[1.ToChapterString()].CurrentUnlockIndex);
            // Every map in the endless catalogue is marked MapMode.Infinity.
            Assert.All(db.infinityChapterMaps.Values.SelectMany(l => l), m => Assert.Equal(MapMode.Infinity, m.Infinity));
            Assert.Empty(Engine.Errors);
        }
    }
}
