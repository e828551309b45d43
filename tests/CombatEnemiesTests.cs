using System.Linq;
using System.Reflection;
using com.lanbenex;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class CombatEnemiesTests
    {
        // The game's messenger is internal to it: its broadcasts and listeners are reached by name.
        static readonly System.Type Msg = typeof(WaveManager).Assembly.GetType("Messenger");

        static void Listen(string ev, System.Delegate handler, string callback, params System.Type[] args)
        {
            var t = typeof(WaveManager).Assembly.GetType(callback);
            if (args.Length > 0) t = t.MakeGenericType(args);
            var add = Msg.GetMethods().Single(m => m.Name == "AddListener" && m.GetGenericArguments().Length == args.Length);
            if (args.Length > 0) add = add.MakeGenericMethod(args);
            add.Invoke(null, new object[] { ev, System.Delegate.CreateDelegate(t, handler.Target, handler.Method) });
        }

        [Fact]
        public void ZombiePicksTheAllyOrThePlayerRushesAndHitsItInReach()
        {
            if (TestGame.Isolated()) return;
            TestGame.Level(true);
            TestGame.Unit<AgentEnemyZombie>("Zombie_01");
            // Their targets: the ally at the player's side and the player; the pick is redrawn as they go.
            var targets = new Agent[] { AgentPlayer.Player }.Concat(AllyManager.Instance.Allies).ToArray();
            Assert.Equal(2, targets.Length);
            var hp = targets.Select(t => t.CurrentHP + t.CurrentArmor).ToArray();
            Agent hit = null;
            float lost = 0;
            Assert.True(Engine.Until(() =>
            {
                // The player shoots down the other kinds (a ranged zombie's spit and a blast hurt too);
                // the allies' fire may kill a Zombie_01 before it lands its claw, others come on.
                foreach (var enemy in AgentEnemy.AgentEnemies.Values.Where(e => e.IsAlive && e.AiComponet.AISetting.Key != "Zombie_01").ToList()) TestGame.Shoot(enemy);
                for (int i = 0; i < targets.Length; i++)
                {
                    float now = targets[i].CurrentHP + targets[i].CurrentArmor;
                    if (now < hp[i]) { hit = targets[i]; lost = hp[i] - now; }
                    hp[i] = now;
                }
                // Claw 103 deals its model's damage, 10 grown by 10% a level of the last zombie
                // spawned (a drop with a spit in it, or two claws, waits for the next).
                return hit != null && lost == ItemsDataBase.Instance.GetGunByID("103").Damage;
            }, 3000), "a zombie reaches a target and its claw hits it");
            // The zombie that hit it had picked it and stands in melee reach.
            Assert.Contains(Object.FindObjectsOfType<AgentEnemyZombie>(), z => z.CurrentAttackTarget == hit && Vector3.Distance(z.transform.position, hit.transform.position) < 2.7f);
            TestGame.NoErrors();
        }

        [Fact]
        public void EnemySoldierOfAWaveThinksAttacksReactsToInjuryAndOnDeathCountsTheKillAndDespawns()
        {
            if (TestGame.Isolated()) return;
            // Level 1-4's soldier, of its second wave (one ally fires at the waves there, not two).
            TestGame.Level(true, null, 4);
            var enemy = TestGame.Unit<AgentEnemy>("Enemy_01");
            // 120 HP, grown by 10% for its level 2.
            Assert.Equal(132f, enemy.MaxHP, 3);
            int shots = 0;
            ProjectileManager.Instance.OnProjectileFinished += p => { if (p.Agent == enemy) shots++; };
            Assert.True(Engine.Until(() => enemy.StateMachine.currentState is EnemyAttackState, 1500), "walks to its point, then attacks");
            var attack = (EnemyAttackState)enemy.StateMachine.currentState;
            Assert.True(attack.CurrentAttackTarget == AgentPlayer.Player || attack.CurrentAttackTarget is AgentAlly);
            Assert.True(Engine.Until(() => shots == 5, 600), "its burst of 5 shots at the target");
            Assert.True(Engine.Until(() => enemy.StateMachine.currentState is EnemyThinkingState, 1500), "thinks again after its shots");

            // Below the next of its injury steps (0.75, 0.5, 0.25 of its HP), whatever the allies' fire took.
            float left = new[] { 0.75f, 0.5f, 0.25f }.First(b => b < enemy.CurrentHpPercent) - 0.1f;
            TestGame.Hit(enemy, AgentPlayer.Player, enemy.CurrentHP - left * enemy.MaxHP, E_DamageType.Projectile);
            Assert.True(enemy.IsInjured);
            Assert.IsType<EnemyInjuredState>(enemy.StateMachine.currentState);
            // The hit shows its tag bar over the head, with its level and what is left of its HP.
            Engine.Frames(1);
            var tag = Object.FindObjectsOfType<tag_Text>().Single(t => t.m_Transform == enemy.HeadPoint);
            Assert.Equal("LV:2", tag.LevelText.text);
            Assert.True(Engine.Until(() => Mathf.Abs(tag.Slider.value - enemy.CurrentHP / enemy.MaxHP) < 0.001f, 60), "the tag bar shows the HP left");
            Assert.True(Engine.Until(() => !enemy.IsInjured, 600), "the injury passes");

            var counts = new System.Collections.Generic.List<int>();
            Listen("EnemyCount", (System.Action<int>)(n => counts.Add(n)), "Callback`1", typeof(int));
            int alive = AgentEnemy.AgentEnemies.Count, killed = AgentEnemy.EnemiesKilledCount, kills = DataCollector.Query(DataType.KillEnemy).Value;
            // A hit just before the killing one counts no kill of its own.
            TestGame.Hit(enemy, AgentPlayer.Player, 1f, E_DamageType.Projectile);
            TestGame.Hit(enemy, AgentPlayer.Player, 500f, E_DamageType.Projectile);
            Assert.False(enemy.IsAlive);
            Assert.False(AgentEnemy.AgentEnemies.ContainsKey(enemy.gameObject));
            Assert.Equal(new[] { alive - 1 }, counts);
            Assert.Equal(killed < 0 ? 1 : killed + 1, AgentEnemy.EnemiesKilledCount);
            Engine.Frames(5);
            Assert.Equal(kills + 1, DataCollector.Query(DataType.KillEnemy).Value);
            Assert.True(Engine.Until(() => !enemy.gameObject.activeSelf, 400), "despawned after the ragdoll delay");
            TestGame.NoErrors();
        }

        [Fact]
        public void AnExploderKilledByABodyShotBlastsTheZonesInItsRadiusOnly()
        {
            if (TestGame.Isolated()) return;
            // Level 1-1's exploder, of its third wave, with the zombies of its wave.
            TestGame.Level(true);
            var exploder = TestGame.Unit<AgentEnemyZombie>("Zombie_03");
            Assert.True(Engine.Until(() => AgentEnemy.AgentEnemies.Count >= 3, 300), "its wave is out");
            WaveManager.Instance.IsSkipAi = true;
            var others = AgentEnemy.AgentEnemies.Values.Where(e => e != exploder).ToList();
            var neighbour = others[0];
            var far = others[1];
            // Beyond the reach of the ally's rifle (60 m), so that only the blast hurts them.
            exploder.transform.position = new Vector3(0, 0, 100);
            neighbour.transform.position = exploder.transform.position + Vector3.right;
            far.transform.position = exploder.transform.position + Vector3.right * 6f;
            float hp = neighbour.CurrentHP, farHp = far.CurrentHP;
            TestGame.Hit(exploder, AgentPlayer.Player, 1000f, E_DamageType.Projectile);
            Assert.False(exploder.IsAlive);
            Engine.Frames(3);
            // Zombie_03's weapon 103 hurts friends too, within the blast's 4 m.
            Assert.True(neighbour.CurrentHP < hp);
            Assert.Equal(farHp, far.CurrentHP);
            TestGame.NoErrors();
        }

        [Fact]
        public void ARopeDropsFromItsPointFinishesItsEventWhenDownAndIsPulledBack()
        {
            if (TestGame.Isolated()) return;
            // Level 1-2's first wave drops a rope at SpawnPoint_4 (DropRope4); its second pulls it.
            TestGame.Level(true, null, 2);
            RopeController rope = null;
            Assert.True(Engine.Until(() => (rope = Object.FindObjectOfType<RopeController>()) != null, 600), "the rope drops");
            Assert.Equal(LevelManager.Instance.GetEnemyControlPoint("SpawnPoint_4").transform.position, rope.transform.position);
            Assert.False(WaveManager.Instance.IsRopePulled);
            Assert.True(Engine.Until(() => WaveEventManager.Instance.RopeInstance == rope.transform, 600), "the rope reaches the ground in 6 s");
            Assert.Equal(8.8f, rope.transform.localScale.y, 3);
            Assert.True(Engine.Until(() =>
            {
                TestGame.ShootAll();
                return WaveManager.Instance.IsRopePulled;
            }, 3000), "the next wave pulls it");
            Assert.Null(WaveEventManager.Instance.RopeInstance);
            Assert.True(Engine.Until(() => !rope.gameObject.activeSelf, 600), "pulled up and back in the pool");
            TestGame.NoErrors();
        }

        [Fact]
        public void AHostageWalksItsPointsAndCountsARescueAtTheEndAndKillingOneCostsCash()
        {
            if (TestGame.Isolated()) return;
            // Level 1-4: a hostage in its first wave, another in its third.
            TestGame.Level(true, null, 4);
            var hostage = TestGame.Unit<AgentHostage>("Hostage_01");
            Assert.Same(hostage, AgentHostage.AgentUnits[hostage.gameObject]);
            var last = LevelManager.Instance.GetEnemyControlPoint("SpawnPoint_3").transform.position;
            Assert.True(Engine.Until(() => Vector3.Distance(hostage.transform.position, last) < 0.1f, 900), "walks to its last point");
            int rescued = DataCollector.Query(DataType.RescueHostage).Value;
            Assert.True(Engine.Until(() => !hostage.gameObject.activeSelf, 300), "leaves at the end");
            Assert.Equal(rescued + 1, DataCollector.Query(DataType.RescueHostage).Value);
            Assert.False(AgentHostage.AgentUnits.ContainsKey(hostage.gameObject));

            AgentHostage victim = null;
            Assert.True(Engine.Until(() =>
            {
                TestGame.ShootAll();
                victim = Object.FindObjectsOfType<AgentHostage>().FirstOrDefault(h => h.IsAlive);
                return victim != null;
            }, 6000), "the second hostage");
            uint cash = GameManager.PlayerCash;
            Assert.True(cash > 0);
            for (int i = 0; i < 50 && victim.IsAlive; i++) TestGame.Shoot(victim, "Body");
            Assert.False(victim.IsAlive);
            Assert.Equal(cash - (uint)(int)(cash * 0.3f), GameManager.PlayerCash);
            Assert.Equal(rescued + 1, DataCollector.Query(DataType.RescueHostage).Value);
            TestGame.NoErrors();
        }

        [Fact]
        public void TheAllyDroneFollowsThePlayerForwardAndAttacksAVisibleEnemy()
        {
            if (TestGame.Isolated()) return;
            // The drone equipped in the second ally slot, as the warehouse does it; level 1-2's last
            // wave takes the player forward (its Advance event).
            TestGame.Level(true, () => ItemsDataBase.Instance.Equip(ItemsDataBase.Instance.GetAllyByID("Ally_03"), true, AllySlot.Right), 2);
            Assert.True(Engine.Until(() => AgentAllyDrone.Instance != null, 900), "the drone is up");
            var drone = AgentAllyDrone.Instance;
            Assert.Contains(drone, AllyManager.Instance.Allies);
            Assert.Equal(150f, drone.MaxHP);
            int shots = 0;
            ProjectileManager.Instance.OnProjectileFinished += p => { if (p.Agent == drone) shots++; };
            var player = AgentPlayer.Player;
            Assert.True(Engine.Until(() =>
            {
                foreach (var enemy in AgentEnemy.AgentEnemies.Values.Where(e => e.IsAlive && e.CurrentHP == e.MaxHP).ToList()) TestGame.Shoot(enemy);
                return player.transform.position.z > 1f;
            }, 9000), "the player runs forward");
            Assert.True(shots > 0, "the drone's shots at the waves");
            var offset = drone.transform.position - player.transform.position;
            Assert.True(Engine.Until(() => player.transform.position.z > 5f, 300));
            Assert.True(Vector3.Distance(offset, drone.transform.position - player.transform.position) < 0.01f, "keeps its offset while following");
            Assert.True(Engine.Until(() => LevelManager.Instance.CurrentPlayerControlPoint.name == "Player.1.0" && PlayerController.PlayerState == PlayerState.Crouch, 900), "at the next cover");
            Engine.Seconds(2f);
            Assert.True(Vector3.Distance(player.transform.position + Vector3.up * GlobalKeys.ALLY_DRONE_HEIGHT, drone.transform.position) < 0.01f, "hovers over the player");
            TestGame.NoErrors();
        }

        [Fact]
        public void ATankTurnsToItsTargetAndFiresEachWeaponsBurstAtItsCadence()
        {
            if (TestGame.Isolated()) return;
            // Level 1-4's tank, of its second wave.
            TestGame.Level(true, null, 4);
            var tank = TestGame.Unit<AgentEnemyWarGear>("Tank_01");
            var wc = tank.GetComponent<EnemyWarGearWeaponController>();
            Assert.True(Engine.Until(() => tank.StateMachine.currentState is EnemyTankAttackState, 300), "thinks, then attacks");
            var attack = (EnemyTankAttackState)tank.StateMachine.currentState;
            var count = typeof(AIAttackState).GetField("AttackCount", BindingFlags.Instance | BindingFlags.NonPublic);
            // Each shot: the game time it was fired at and the weapon slot that fired it.
            var shots = new System.Collections.Generic.List<System.Tuple<float, int>>();
            int last = 0;
            Assert.True(Engine.Until(() =>
            {
                int n = (int)count.GetValue(attack);
                if (n > last) shots.Add(System.Tuple.Create(TimeManager.GameTime, wc.CurrentWeaponIndex));
                last = n;
                return tank.StateMachine.currentState is EnemyWarGearThinkingState;
            }, 1800), "fires both bursts, then thinks again");
            // AttackCounts "3,2" in AttackOrder "1,2": three shots of the primary, then two of the secondary.
            Assert.Equal(new[] { 0, 0, 0, 1, 1 }, shots.Select(s => s.Item2).ToArray());
            // Within a burst the shots keep the fixed 0.5 s cadence of AttackFrequency (to the frame),
            // counted from the time each was allowed: the first fires a frame or so after the end of
            // its aim allowed it, so the next comes that much sooner.
            float frame = 1f / 30f + 0.001f;
            Assert.InRange(shots[2].Item1 - shots[1].Item1, 0.5f - frame, 0.5f + frame);
            foreach (var pair in new[] { (0, 1), (3, 4) })
                Assert.InRange(shots[pair.Item2].Item1 - shots[pair.Item1].Item1, frame - 0.002f, 0.5f + frame);
            // The pedestal has turned the primary cannon level toward the target.
            var target = attack.CurrentAttackTarget.BodyPoint.position - wc.Pedestal.position;
            target.y = 0;
            Assert.True(Vector3.Angle(wc.Pedestal.forward, target) < 1f, "faces the target");
            TestGame.NoErrors();
        }

        [Fact]
        public void AHelicopterShotDownCountsAsAKillAndLeavesNoHelicopter()
        {
            if (TestGame.Isolated()) return;
            // Level 1-4's helicopter, of its third wave.
            TestGame.Level(true, null, 4);
            var heli = TestGame.Unit<AgentEnemyWarGear>("Helicopter_01");
            Assert.Same(heli.transform, WaveEventManager.Instance.HelicopterInstance);
            int killed = AgentEnemy.EnemiesKilledCount;
            TestGame.Hit(heli, AgentPlayer.Player, 1000f, E_DamageType.Projectile);
            Assert.False(heli.IsAlive);
            Assert.Equal(killed + 1, AgentEnemy.EnemiesKilledCount);
            Assert.Null(WaveEventManager.Instance.HelicopterInstance);
            TestGame.NoErrors();
        }

        [Fact]
        public void AShieldSoldierMovesSidewaysKeepingItsShieldToItsTargetThenAttacks()
        {
            if (TestGame.Isolated()) return;
            // Level 1-2's shield soldier, of its second wave.
            TestGame.Level(true, null, 2);
            var shield = TestGame.Unit<AgentEnemyShield>("Enemy_04");
            Assert.True(Engine.Until(() => shield.StateMachine.currentState is AIMoveAndRotateState, 900), "moves on after its first think");
            var start = shield.transform.position;
            Assert.True(Engine.Until(() => Vector3.Distance(shield.transform.position, start) > 2f, 300), "walks across");
            // Walking along x, it faces its target (the player or the ally, both towards -z), not the way it goes.
            Assert.False(shield.NavMeshAgent.updateRotation);
            Assert.True(Vector3.Angle(shield.transform.forward, Vector3.right) > 45f, "not turned to the way ahead");
            Assert.True(shield.transform.forward.z < -0.5f, "its front towards the player's side");
            Assert.True(Engine.Until(() => shield.StateMachine.currentState is EnemyAttackState, 900), "then attacks");
            Assert.True(shield.NavMeshAgent.updateRotation, "turns with its path again");
            TestGame.NoErrors();
        }
    }
}
