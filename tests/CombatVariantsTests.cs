using System.Linq;
using com.lanbenex;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class CombatVariantsTests
    {
        [Fact]
        public void AMeleeSoldierRunsToTheMeleePointBeforeThePlayerAndOffersTheTakedown()
        {
            if (TestGame.Isolated()) return;
            // Level 1-2's melee soldier, of its first wave.
            TestGame.Level(true, null, 2);
            var melee = TestGame.Unit<AgentEnemyMelee>("Enemy_05");
            var point = LevelManager.Instance.GetTargetMeleeControlPoint();
            Assert.Equal("Melee.0.0", point.name);
            Assert.True(Engine.Until(() => melee.StateMachine.currentState is EnemyMeleeAttackState, 1500), "runs to the melee point, then attacks");
            Assert.True(Vector3.Distance(melee.transform.position, point.transform.position) < 1f, "within reach of the point");
            // In reach, it offers the takedown once: the crouching player stands and the slider shows.
            Assert.True(melee.startCloseCombat);
            Assert.True(Engine.Until(() => CloseCombatController.Instance.closeCombat.gameObject.activeSelf, 300), "the takedown slider shows");
            Assert.Equal(PlayerState.StandUp, PlayerController.PlayerState);
            TestGame.NoErrors();
        }

        /// <summary>The player and the ally at its side, with their HP plus armour.</summary>
        static Agent[] Targets() { return new Agent[] { AgentPlayer.Player }.Concat(AllyManager.Instance.Allies).ToArray(); }
        static float[] Health(Agent[] targets) { return targets.Select(t => t.CurrentHP + t.CurrentArmor).ToArray(); }

        [Fact]
        public void AZombieHitsTheBarricadeBeforeThePlayerUntilItBreaksThenGoesThrough()
        {
            if (TestGame.Isolated()) return;
            // Level 1-2's scenery: a barricade of the first row, just before the start cover.
            TestGame.Level(true, null, 2);
            var barricade = Object.FindObjectOfType<FortificationController>();
            Assert.Contains(barricade, FortificationManager.Instance.Fortifications["1"]);
            var zombie = TestGame.Unit<AgentEnemyZombie>("Zombie_01");
            // The ally falls first (to the zombie's blows): its shots, which pass over the barricade, would take
            // the zombie down on its way.
            foreach (var ally in AllyManager.Instance.Allies) TestGame.Hit(ally, zombie, 1000f);
            var targets = Targets();
            var hp = Health(targets);
            // The player takes down the others of its wave (their shots and blows would hurt too).
            System.Func<System.Func<bool>, System.Func<bool>> alone = done => () =>
            {
                foreach (var enemy in AgentEnemy.AgentEnemies.Values.Where(e => e.IsAlive && e != zombie).ToList()) TestGame.Hit(enemy, AgentPlayer.Player, 1000f, E_DamageType.Projectile);
                return done();
            };
            Assert.True(Engine.Until(alone(() => barricade.CurrentHP < barricade.MaxHP), 3000), "the zombie reaches the barricade and hits it");
            Assert.Same(barricade, zombie.CurrentFortification);
            // The barricade takes the claw's damage (10 at level 1, see the zombie test), the player
            // nothing.
            Assert.Equal(barricade.MaxHP - ItemsDataBase.Instance.GetGunByID("103").Damage, barricade.CurrentHP);
            Assert.Equal(hp, Health(targets));
            Assert.True(Engine.Until(alone(() => barricade.IsDestroyed), 600), "the second hit breaks it");
            Assert.False(barricade.gameObject.activeSelf);
            Assert.Equal(hp, Health(targets));
            Assert.True(Engine.Until(alone(() => !Health(targets).SequenceEqual(hp)), 3000), "then the zombie goes through to its target");
            TestGame.NoErrors();
        }

        [Fact]
        public void ARangedZombieShootsItsTargetFromItsPoint()
        {
            if (TestGame.Isolated()) return;
            TestGame.Level(true);
            var ranger = TestGame.Unit<AgentEnemyZombie>("Zombie_02");
            var targets = Targets();
            var hp = Health(targets);
            int shots = 0;
            ProjectileManager.Instance.OnProjectileFinished += p => { if (p.Agent == ranger) shots++; };
            var point = LevelManager.Instance.GetEnemyControlPoint("Ranged_1").transform.position;
            // The player shoots down the zombies of its wave that rush in.
            Assert.True(Engine.Until(() =>
            {
                TestGame.ShootAll(ranger);
                return !Health(targets).SequenceEqual(hp);
            }, 3000), "its shots reach a target");
            Assert.True(shots > 0);
            Assert.Equal(ZombieSetting.ZombieType.Ranger, (ZombieSetting.ZombieType)ranger.AiComponet.AISetting.Type);
            // It keeps to its point: it never rushes to the target.
            Assert.True(Vector3.Distance(point, ranger.transform.position) < 1f, "shoots from its point");
            TestGame.NoErrors();
        }

        [Fact]
        public void ASurvivorWalksToTheSafeHouseSpeaksThereAndCountsARescueAfterItsLine()
        {
            if (TestGame.Isolated()) return;
            // Level 1-2's survivor, the last of its second wave.
            TestGame.Level(true, null, 2);
            var survivor = TestGame.Unit<AgentSurvivor>("Survivor_01");
            var safe = SafeHouse.Instance.transform.position;
            Assert.True(Engine.Until(() => Vector3.Distance(survivor.transform.position, safe) < 0.1f, 1500), "walks its points, then to the safe house");
            Assert.Equal("SafeHouse", survivor.EnemyComponet.AttackPoints.Last());
            Assert.Equal(0, DataCollector.Query(DataType.RescueHostage).Value);
            Assert.True(Engine.Until(() => !survivor.gameObject.activeSelf, 300), "leaves after its line");
            // Once: it leaves a single time, however long it stood thinking there.
            Engine.Seconds(3f);
            Assert.Equal(1, DataCollector.Query(DataType.RescueHostage).Value);
            TestGame.NoErrors();
        }

        [Fact]
        public void TheEnemyPlayerStandsWithArmourAndHpOf2000TakesArmourFirstAndAttacksThePlayerSide()
        {
            if (TestGame.Isolated()) return;
            // The rival player guards the matched base with its defenders (the raid's waves).
            TestGame.Raid(TestGame.Booted());
            var rival = TestGame.Unit<AgentEnemyPlayer>("EnemyPlayer_01");
            Assert.Equal(2000f, rival.MaxHP);
            Assert.Equal(2000f, rival.MaxArmor);
            // A hit goes to its armour first (the ally's fire may already have taken some).
            float armour = rival.CurrentArmor;
            TestGame.Hit(rival, AgentPlayer.Player, 300f, E_DamageType.Projectile);
            Assert.Equal(armour - 300f, rival.CurrentArmor);
            Assert.Equal(2000f, rival.CurrentHP);
            int shots = 0;
            Agent aimed = null;
            ProjectileManager.Instance.OnProjectileFinished += p => { if (p.Agent == rival) shots++; };
            Assert.True(Engine.Until(() =>
            {
                var attack = rival.StateMachine.currentState as EnemyAttackState;
                if (attack != null && attack.CurrentAttackTarget != null) aimed = attack.CurrentAttackTarget;
                return shots > 0;
            }, 1500), "attacks after its walk");
            Assert.True(aimed == AgentPlayer.Player || aimed is AgentAlly, "at the player or its ally");
            TestGame.NoErrors();
        }

        [Fact]
        public void AMoveAttackSoldierFiresWhileItWalksBetweenItsPoints()
        {
            if (TestGame.Isolated()) return;
            // Level 1-3's move-attack soldier, of its first wave.
            TestGame.Level(true, null, 3);
            var enemy = TestGame.Unit<AgentEnemy>("EnemyMoveAttack_01");
            int shotsOnTheMove = 0;
            ProjectileManager.Instance.OnProjectileFinished += p => { if (p.Agent == enemy && enemy.StateMachine.currentState is AIMoveAndAttackState) shotsOnTheMove++; };
            var start = enemy.transform.position;
            Assert.True(Engine.Until(() => shotsOnTheMove > 0, 1500), "shoots while moving");
            Assert.IsType<AIMoveAndAttackState>(enemy.StateMachine.currentState);
            Assert.True(Vector3.Distance(start, enemy.transform.position) > 0.5f, "has moved on from its spawn point");
            TestGame.NoErrors();
        }

        [Fact]
        public void ASoloTimeSoldierSlowsTimeOnEveryHitAndNeverAttacks()
        {
            if (TestGame.Isolated()) return;
            // Level 1-3's solo-time soldier, of its third wave.
            TestGame.Level(true, null, 3);
            var enemy = TestGame.Unit<AgentEnemy>("EnemySoloTime_01");
            int shots = 0;
            ProjectileManager.Instance.OnProjectileFinished += p => { if (p.Agent == enemy) shots++; };
            Engine.Seconds(5f);
            Assert.Equal(0, shots);
            Assert.False(enemy.StateMachine.currentState is AIAttackState);
            // (Any earlier hit, the ally's too, slows time for 6 s.)
            Assert.True(Engine.Until(() => TimeManager.TimeScale == 1f, 900), "time at its normal pace");
            // One shot of the player's first gun at its body.
            var shot = TestGame.Shoot(enemy, "Body");
            Assert.True(shot.IsFinished(), "the shot lands");
            Assert.True(shot.hitProcessed, "on the soldier");
            Assert.Equal(0.1f, TimeManager.TimeScale, 3);
            TestGame.NoErrors();
        }

        [Fact]
        public void AnEnemyAllyKilledCountsTheKillWithoutTheEnemyCountBroadcastAndDespawns()
        {
            if (TestGame.Isolated()) return;
            // Level 1-3's enemy ally, of its second wave.
            TestGame.Level(true, null, 3);
            var enemy = TestGame.Unit<AgentEnemyAlly>("EnemyAlly_01");
            Assert.True(AgentEnemy.AgentEnemies.ContainsKey(enemy.gameObject));
            int killed = AgentEnemy.EnemiesKilledCount, counts = 0;
            var msg = typeof(WaveManager).Assembly.GetType("Messenger");
            var cb = typeof(WaveManager).Assembly.GetType("Callback`1").MakeGenericType(typeof(int));
            System.Action<int> onCount = n => counts++;
            msg.GetMethods().Single(m => m.Name == "AddListener" && m.GetGenericArguments().Length == 1).MakeGenericMethod(typeof(int))
                .Invoke(null, new object[] { "EnemyCount", System.Delegate.CreateDelegate(cb, onCount.Target, onCount.Method) });
            TestGame.Hit(enemy, AgentPlayer.Player, 1000000f, E_DamageType.Projectile);
            Assert.False(enemy.IsAlive);
            Assert.Null(enemy.StateMachine);
            Assert.False(AgentEnemy.AgentEnemies.ContainsKey(enemy.gameObject));
            Assert.Equal(killed < 0 ? 1 : killed + 1, AgentEnemy.EnemiesKilledCount);
            // Unlike the soldier's, its removal tells the HUD nothing.
            Assert.Equal(0, counts);
            Assert.True(Engine.Until(() => !enemy.gameObject.activeSelf, 400), "despawned after the ragdoll delay");
            TestGame.NoErrors();
        }

        [Fact]
        public void AnAirJetSoldiersThrustGoesOutWithItsDeath()
        {
            if (TestGame.Isolated()) return;
            // Level 1-3's air-jet soldier, of its second wave.
            TestGame.Level(true, null, 3);
            var jet = TestGame.Unit<AgentEnemyAirJet>("EnemyAirJet_01");
            // Its flight clip shows the thrust (an animation event of the asset).
            jet.ShowAirJetFx();
            Assert.True(jet.AirJetFx.activeSelf);
            TestGame.Hit(jet, AgentPlayer.Player, 1000000f, E_DamageType.Projectile);
            Assert.False(jet.IsAlive);
            Assert.False(jet.AirJetFx.activeSelf);
            TestGame.NoErrors();
        }
    }
}
