/*
 * Drives combat scenes through the test harness and checks player-side outcomes. Each test opens a
 * level through TestGame and waits on game state with Engine.Until, Frames and Seconds. It presses
 * HUD buttons by path and method name through the shell, hits agents directly with TestGame.Hit,
 * and reads counters from DataCollector. Tests that need an enemy share FirstEnemy. Every test
 * ends with TestGame.NoErrors.
 */
using System.Collections.Generic;
using System.Linq;
using com.lanbenex;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class CombatPlayerTests
    {
        /// <summary>The first unit the waves send.</summary>
        static AgentEnemy FirstEnemy()
        {
            // Fails the calling test if no enemy is registered within the bound of 600.
            Assert.True(Engine.Until(() => AgentEnemy.AgentEnemies.Count > 0, 600), "the first wave spawns");
            // The unit taken is whichever comes first when the registry's values are enumerated,
            // not a named unit.
            var enemy = AgentEnemy.AgentEnemies.Values.First();
            Engine.Frames(2);
            return enemy;
        }

        /// <summary>
        /// Crouched and standing buttons sit under separate paths. Pressing fire stands the player
        /// up, so a press made on the crouched set is released on the standing set.
        /// </summary>
        const string crouched = "Level/GamingManager/GamingUI/Gaming/CrouchControls/", standing = "Level/GamingManager/GamingUI/Gaming/StandControls/";

        [Fact]
        public void PlayerLosesHpSlowsOnceAtLowHpDiesWithItsMessageAndRevives()
        {
            // When Isolated() is true, the test returns at once and passes without checking
            // anything. Every test here starts this way.
            if (TestGame.Isolated()) return;
            TestGame.Level(true);
            var zombie = FirstEnemy();
            var player = PlayerController.Player;
            // Maximum HP is the base player HP plus the HP bonus of the equipped armour, and the
            // player starts with no armour.
            Assert.Equal(GameManager.PlayerHP + ItemsDataBase.Instance.GetEquipedArmor().CurrentPlayerHP, player.MaxHP);
            Assert.Equal(0f, player.CurrentArmor);

            float max = player.MaxHP;
            // Example: with a maximum of 200, a hit of 100 leaves 100 HP, so the HUD slider reads
            // 0.5, checked to three decimals.
            TestGame.Hit(player, zombie, max * 0.5f);
            Assert.Equal(max * 0.5f, player.CurrentHP);
            // The HUD's HP bar follows.
            Engine.Frames(1);
            Assert.Equal(0.5f, Object.FindObjectsOfType<UIMsgUGUISlider>().Single(g => g.msg == UIMsg.GamingPlayerHP).slider.value, 3);
            // A hit whose source is the player itself leaves HP unchanged.
            TestGame.Hit(player, player, max * 0.3f);
            Assert.Equal(max * 0.5f, player.CurrentHP);

            // A further 0.35 of the maximum leaves 0.15 of it, which is low enough to slow time
            // while the game goes on.
            TestGame.Hit(player, zombie, max * 0.35f);
            Engine.Frames(1);
            Assert.True(TimeManager.TimeScale < 1f, "slow motion at low HP");
            Assert.False(GameManager.IsGameOver);
            // A hit equal to the full maximum kills regardless of what HP is left.
            TestGame.Hit(player, zombie, max);
            Assert.False(player.IsAlive);
            Assert.True(GameManager.IsGameOver, "PlayerDying in a normal level");

            player.Revive();
            Assert.Equal(max, player.CurrentHP);
            // The time scale read after 10 s is the baseline. A later hit down to 0.1 of the
            // maximum, lower than the earlier 0.15, must not bring it down again.
            Engine.Seconds(10f);
            float scale = TimeManager.TimeScale;
            TestGame.Hit(player, zombie, max * 0.9f);
            Engine.Frames(1);
            Assert.True(TimeManager.TimeScale >= scale, "no second slowdown after revive");
            TestGame.NoErrors();
        }
    
        [Fact]
        public void FiringSpendsAmmoAndSpreadsReloadRefillsAfterItsTimeAndChangeWeaponSwitchesSlots()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Level();
            var wc = PlayerController.WeaponsCtrl;
            // The slot order matters below: index 1 is the second gun and index 2 the Gatling.
            Assert.Equal(new[] { "PrimaryWeapon", "SecondaryWeapon", "Gatling", "RPG" }, wc.Weapons.Select(w => w.name).ToArray());
            Assert.Equal(0, wc.CurrentWeaponIndex);
            // The player starts standing and only reaches cover after the level's opening moves.
            Assert.True(Engine.Until(() => PlayerController.PlayerState == PlayerState.Crouch, 900), "at cover");
            var gun = wc.ActiveWeapon;
            Assert.Equal(30, gun.WeaponAmmo);

            shell.Tap(crouched + "Fire", "ButtonHandler.SetDownState");
            Assert.True(Engine.Until(() => PlayerController.PlayerState == PlayerState.StandUp, 30), "fire stands the player up");
            // Once the turn to the aim has ended, fire is released and held again.
            Engine.Seconds(0.5f);
            // Releasing and pressing again after the turn gives the held fire below a clean start,
            // so its first shot can be checked for zero spread.
            shell.Tap(standing + "Fire", "ButtonHandler.SetUpState");
            Engine.Seconds(0.5f);
            Assert.True(gun.WeaponAmmo < 30, "shoots at its rate");
            // The angle of each player shot off the line from the camera to the aim point.
            var aims = new List<float>();
            // Records, for each finished projectile, the angle in degrees between its forward and
            // the line from the FPS camera point to the aim point.
            ProjectileManager.Instance.OnProjectileFinished += p =>
                aims.Add(Vector3.Angle(p.Transform.forward, PlayerController.AimPoint - PlayerController.Instance.FPSCameraPoint));
            shell.Tap(standing + "Fire", "ButtonHandler.SetDownState");
            // Holding fire until 18 rounds or fewer remain means at least 12 shots from a full 30.
            Assert.True(Engine.Until(() => gun.WeaponAmmo <= 18, 300));
            shell.Tap(standing + "Fire", "ButtonHandler.SetUpState");
            Engine.Frames(2);
            Assert.False(gun.Firing);
            // The HUD's ammo count follows each shot.
            var hudAmmo = Object.FindObjectOfType<UIMsgUGUIText>().text;
            // The HUD text begins with the rounds left and a slash, for example "18/".
            Assert.StartsWith(gun.WeaponAmmo + "/", hudAmmo.text);
            // The first shot flies straight at the aim point; later ones deviate as spread grows.
            Engine.Seconds(1f);
            Assert.True(aims.Count >= 6);
            // Close to zero degrees means the first recorded shot flies along the camera-to-aim
            // line.
            Assert.True(aims[0] < 0.01f, "the first shot has no spread");
            Assert.True(aims.Skip(1).Max() > 0.1f, "spread grows with held fire");

            shell.Tap(standing + "Reload", "ButtonHandler.SetDownState");
            shell.Tap(standing + "Reload", "ButtonHandler.SetUpState");
            Engine.Frames(2);
            Assert.True(gun.Reloading);
            Assert.True(Object.FindObjectOfType<UIMsgWeaponReload>().slider.gameObject.activeSelf, "the reload bar shows");
            float duration = gun.FirearmSetting.CurrentReloadDuration;
            // Just before the reload duration ends, the magazine is not yet refilled. 0.5 s later,
            // which is 0.2 s past the duration, it holds 30 again.
            Engine.Seconds(duration - 0.3f);
            Assert.True(gun.WeaponAmmo <= 22);
            Engine.Seconds(0.5f);
            Assert.False(gun.Reloading);
            Assert.Equal(30, gun.WeaponAmmo);

            var changes = new List<bool>();
            // Collects the bool of each OnChangeWeapon broadcast in order of arrival.
            Messenger.AddListener<bool>("OnChangeWeapon", b => changes.Add(b));
            shell.Tap(crouched + "ChangeWeapon", "ButtonHandler.SetDownState");
            shell.Tap(crouched + "ChangeWeapon", "ButtonHandler.SetUpState");
            Engine.Frames(2);
            Assert.True(wc.ChangingWeapon);
            // The change clip's curve ends the change; its end is broadcast once the clip is over.
            Assert.True(Engine.Until(() => !wc.ChangingWeapon, 60), "the change clip plays through");
            Assert.Equal(1, wc.CurrentWeaponIndex);
            Assert.True(Engine.Until(() => changes.Count == 2, 30), "the end of the change is broadcast");
            // Two broadcasts arrive, false first and then true, which the test reads as the start
            // and the end of the change.
            Assert.Equal(new[] { false, true }, changes);
            // The second slot's gun is identified by its setting ID, which is "13".
            Assert.Equal("13", wc.ActiveWeapon.FirearmSetting.ID);

            // A reload cut short by a weapon change in its first 0.2 s does not crouch the player afterwards.
            var second = wc.ActiveWeapon;
            shell.Tap(crouched + "Fire", "ButtonHandler.SetDownState");
            // The second gun must fire more than two of its rounds, whatever its magazine size.
            Assert.True(Engine.Until(() => second.WeaponAmmo < second.FirearmSetting.Ammo - 2, 300), "the second gun fires");
            shell.Tap(standing + "Fire", "ButtonHandler.SetUpState");
            Engine.Seconds(0.5f);
            shell.Tap(standing + "Reload", "ButtonHandler.SetDownState");
            shell.Tap(standing + "Reload", "ButtonHandler.SetUpState");
            // No frame passes between the reload tap and the change tap, so the change lands
            // within the reload's first moments.
            Assert.True(second.Reloading);
            shell.Tap(crouched + "ChangeWeapon", "ButtonHandler.SetDownState");
            shell.Tap(crouched + "ChangeWeapon", "ButtonHandler.SetUpState");
            Assert.True(Engine.Until(() => !wc.ChangingWeapon, 60), "the change clip plays through");
            // After the cut-short reload the player remains standing rather than crouching.
            Assert.Equal(PlayerState.StandUp, PlayerController.PlayerState);
            TestGame.NoErrors();
        }

        [Fact]
        public void StandingUpFromCoverLocksTheHeadOfTheEnemyAlongTheAimAndItsShotsHitIt()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Level(true);
            Assert.True(Engine.Until(() => PlayerController.PlayerState == PlayerState.StandUp, 900), "up at the cover");
            shell.Tap(standing + "Crouch", "ButtonHandler.SetDownState");
            // Pressing crouch on the standing set returns the player to cover, where the crosshair
            // can pick a target.
            shell.Tap(standing + "Crouch", "ButtonHandler.SetUpState");
            // Crouched, the crosshair finds the enemy nearest along the aim.
            Assert.True(Engine.Until(() => UGuiCrossHair.ClosestTarget != null, 1800), "an enemy along the aim");
            Assert.Equal(PlayerState.Crouch, PlayerController.PlayerState);
            var target = UGuiCrossHair.ClosestTarget;
            shell.Tap(crouched + "Fire", "ButtonHandler.SetDownState");
            Assert.True(Engine.Until(() => PlayerController.PlayerState == PlayerState.StandUp, 30));
            // Standing up with fire held locks the camera on the target's head, not its body.
            Assert.Equal(FPSCameraLockTarget.Type.Head, FPSCameraLockTarget.LockType);
            // Unity's Vector3 equality is approximate, so the aim point only needs to come within
            // a tiny distance of the head position.
            Assert.True(Engine.Until(() => PlayerController.AimPoint == target.HeadPosition, 30), "aims at its head");
            Assert.True(Engine.Until(() => DataCollector.Query(DataType.HeadshotEnemy).Value > 0, 300), "its shots hit the head");
            TestGame.NoErrors();
        }

        [Fact]
        public void GatlingButtonUsesItsItemSwitchesWeaponStartsItsCooldownAndCountsTheUse()
        {
            if (TestGame.Isolated()) return;
            var shell = TestGame.Level();
            var wc = PlayerController.WeaponsCtrl;
            // The Gatling is armed through an item button, which spends stock and runs a cooldown
            // shown as a fill amount.
            var button = Object.FindObjectOfType<ItemButtonGatling>();
            var item = ItemsDataBase.Instance.GetItem("Gatling");
            int stock = item.ItemsStock;
            Assert.Equal(stock.ToString(), button.stockLabel.text);
            Assert.True(Engine.Until(() => PlayerController.PlayerState == PlayerState.Crouch, 900), "at cover");

            shell.Tap(TestGame.PathOf(button), "ItemButtonGatling.OnClick");
            Assert.Equal(stock - 1, item.ItemsStock);
            Assert.Equal(1, DataCollector.Query(DataType.UseItem, "Gatling").Value);
            Assert.True(button.spCooldown.fillAmount > 0.95f, "cooldown starts full");
            // Index 2 is the Gatling slot in the order checked by the previous test.
            Assert.True(Engine.Until(() => wc.CurrentWeaponIndex == 2, 60), "the change clip arms the Gatling");
            Assert.Equal("Gatling", wc.ActiveWeapon.FirearmSetting.CName);
            Assert.Equal((stock - 1).ToString(), button.stockLabel.text);
            // Held fire spends the Gatling's ammo.
            var gatling = wc.ActiveWeapon;
            int ammo = gatling.WeaponAmmo;
            shell.Tap(crouched + "Fire", "ButtonHandler.SetDownState");
            // More than three rounds must be spent within the bound of 90 while fire is held.
            Assert.True(Engine.Until(() => gatling.WeaponAmmo < ammo - 3, 90), "the Gatling fires");
            shell.Tap(standing + "Fire", "ButtonHandler.SetUpState");

            shell.Tap(TestGame.PathOf(button), "ItemButtonGatling.OnClick");
            // A second click during the cooldown spends no stock.
            Assert.Equal(stock - 1, item.ItemsStock);
            Engine.Seconds(5f);
            // The cooldown is partly filled at 5 s and empty by 10.5 s, after which the first gun
            // is armed again.
            Assert.InRange(button.spCooldown.fillAmount, 0.05f, 0.95f);
            Engine.Seconds(5.5f);
            Assert.Equal(0f, button.spCooldown.fillAmount);
            Assert.True(Engine.Until(() => wc.CurrentWeaponIndex == 0, 60), "back to the first gun");
            TestGame.NoErrors();
        }

        [Fact]
        public void TakedownKillsThroughTheHeadAndRaisesTheComboWhichCountsDownAndResets()
        {
            if (TestGame.Isolated()) return;
            TestGame.Level(true);
            var enemy = FirstEnemy();
            WaveManager.Instance.IsSkipAi = true;
            Assert.True(Engine.Until(() => PlayerController.PlayerState == PlayerState.Crouch, 900), "at cover");
            // The all-time best combo is read first, so the check below works whatever earlier
            // runs recorded.
            int best = DataCollector.Query(DataType.HighestCombo).Value;

            Assert.True(CloseCombatController.Instance.ShowCloseCombat(enemy));
            // Offering the takedown drops time to below a tenth of normal speed.
            Assert.True(TimeManager.TimeScale < 0.1f, "slow motion");
            Engine.Frames(10);
            var slider = CloseCombatController.Instance.closeCombat;
            Assert.True(slider.gameObject.activeSelf);
            // Setting the slider to its full value completes the takedown and hides the slider.
            slider.value = 1f;
            Engine.Frames(2);
            Assert.False(slider.gameObject.activeSelf);
            Assert.True(Engine.Until(() => !enemy.IsAlive, 60), "the takedown clip deals its damage");
            Engine.Frames(2);
            Assert.Equal(1, ComboManager.Instance.Combo);
            Assert.Equal("1", ComboManager.Instance.ComboText.text);
            // Example: a stored best of 5 stays 5, while a stored best of 0 becomes 1.
            Assert.Equal(System.Math.Max(best, 1), DataCollector.Query(DataType.HighestCombo).Value);
            Assert.Equal(1, DataCollector.Query(DataType.LevelBestCombo).Value);
            // After the kill, time is back at normal speed.
            Assert.Equal(1f, TimeManager.TimeScale);

            Engine.Seconds(9f);
            Assert.Equal(1, ComboManager.Instance.Combo);
            Engine.Seconds(1.5f);
            // The combo survives 9 s and is gone by 10.5 s, so it resets between those two times.
            Assert.Equal(0, ComboManager.Instance.Combo);
            TestGame.NoErrors();
        }

        [Fact]
        public void PlayerShotHasItsShadowAndAHeadHitTakesArmourThenHpCountsAHeadshotAndKills()
        {
            if (TestGame.Isolated()) return;
            TestGame.Level(true);
            var enemy = FirstEnemy();
            WaveManager.Instance.IsSkipAi = true;
            // The equipped ally fights too; its kills would not be the player's.
            foreach (var ally in Object.FindObjectsOfType<AgentAlly>()) ally.gameObject.SetActive(false);
            var gun = (WeaponFirearm)PlayerController.WeaponsCtrl.ActiveWeapon.Weapon;
            var head = enemy.transform.Find("Head").GetComponent<HitZone>();
            int headshots = DataCollector.Query(DataType.HeadshotEnemy).Value;
            // A critical first shot may already kill.
            int kills = DataCollector.Query(DataType.KillEnemy).Value, headKills = DataCollector.Query(DataType.HeadshotKillEnemy).Value;
            float hp = enemy.CurrentHP, armor = enemy.CurrentArmor;
            // Level with the top of the head, above the body zone.
            var to = head.Center + Vector3.up * 0.15f;
            int before = Object.FindObjectsOfType<Projectile>().Count(p => p.gameObject.activeInHierarchy);

            System.Func<Projectile> fire = () => TestGame.Shoot(to);
            var shot = fire();
            // A single Shoot call leaves two more projectiles active than there were before it.
            Assert.Equal(before + 2, Object.FindObjectsOfType<Projectile>().Count(p => p.gameObject.activeInHierarchy));
            Assert.True(Engine.Until(() => shot.IsFinished(), 60));
            Engine.Frames(5);
            // Armour takes the hit first, the rest goes to HP; a critical doubles it.
            float damage = gun.ProjectileInitSetting.Damage * head.DamageModifier;
            float lost = armor + hp - enemy.CurrentArmor - enemy.CurrentHP;
            Assert.True(System.Math.Abs(lost - damage) < 0.01f || System.Math.Abs(lost - 2 * damage) < 0.01f, "lost " + lost);
            // Armour absorbs first and stops at zero. Example: 50 armour against a loss of 80
            // leaves 0 armour, and HP takes the other 30.
            Assert.Equal(System.Math.Max(0f, armor - lost), enemy.CurrentArmor);
            Assert.Equal(headshots + 1, DataCollector.Query(DataType.HeadshotEnemy).Value);

            // Firing is capped at 50 shots and stops as soon as the enemy dies.
            for (int i = 0; i < 50 && enemy.IsAlive; i++) { shot = fire(); Engine.Until(() => shot.IsFinished(), 60); }
            Assert.False(enemy.IsAlive);
            Engine.Frames(5);
            Assert.Equal(kills + 1, DataCollector.Query(DataType.KillEnemy).Value);
            // Both the kill count and the headshot-kill count rise by exactly one.
            Assert.Equal(headKills + 1, DataCollector.Query(DataType.HeadshotKillEnemy).Value);
            TestGame.NoErrors();
        }
    
        [Fact]
        public void PlayerDeathPlaysTheLossCameraAndOnlyTheFirstResultCounts()
        {
            if (TestGame.Isolated()) return;
            TestGame.Level(true);
            var zombie = FirstEnemy();
            var special = Object.FindObjectOfType<SpecialAniManager>();
            var player = (AgentPlayerAirJetFP)PlayerController.Player;
            Assert.False(special.LooseCamera.gameObject.activeSelf);
            Assert.True(special.Gaming.activeSelf);

            // Damage of twice the maximum HP kills even a player who carries armour.
            TestGame.Hit(player, zombie, player.MaxHP * 2);
            Engine.Frames(2);
            // Death swaps the gaming view for the loss camera and shows the player's result model.
            Assert.True(special.LooseCamera.gameObject.activeSelf);
            Assert.False(special.Gaming.activeSelf);
            Assert.True(player.Mod.activeSelf, "the result model of the player shows");

            // Once a loss has been shown, calling for the victory camera does not activate it.
            special.BeginVictoryCamera();
            Engine.Frames(2);
            Assert.False(special.VictoryCamera.gameObject.activeSelf);
            TestGame.NoErrors();
        }
    }
}
