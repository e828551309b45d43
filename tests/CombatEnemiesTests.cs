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

        static void Broadcast(string ev, string a, string b)
        {
            Msg.GetMethods().Single(m => m.Name == "Broadcast" && m.GetGenericArguments().Length == 2)
                .MakeGenericMethod(typeof(string), typeof(string)).Invoke(null, new object[] { ev, a, b });
        }

        static void Listen(string ev, System.Delegate handler, string callback, params System.Type[] args)
        {
            var t = typeof(WaveManager).Assembly.GetType(callback);
            if (args.Length > 0) t = t.MakeGenericType(args);
            var add = Msg.GetMethods().Single(m => m.Name == "AddListener" && m.GetGenericArguments().Length == args.Length);
            if (args.Length > 0) add = add.MakeGenericMethod(args);
            add.Invoke(null, new object[] { ev, System.Delegate.CreateDelegate(t, handler.Target, handler.Method) });
        }

        /// <summary>The player's shots at the zone until the agent dies (at most 50), as the first weapon fires them.</summary>
        static void ShootDead(AgentAI target, string zone = "Body")
        {
            var center = target.transform.Find(zone).GetComponent<HitZone>().Center;
            for (int i = 0; i < 50 && target.IsAlive; i++)
            {
                var shot = TestGame.Shoot(center);
                Engine.Until(() => shot.IsFinished(), 60);
            }
        }

        [Fact]
        public void ZombiePicksTheAllyOrThePlayerRushesAndHitsItInReach()
        {
            if (TestGame.Isolated()) return;
            TestGame.Level();
            var zombie = (AgentEnemyZombie)TestGame.Spawn(false, "Zombie_01", "SpawnPoint_1");
            // Its targets: the ally at the player's side and the player; the pick is redrawn as it goes.
            var targets = new Agent[] { AgentPlayer.Player }.Concat(AllyManager.Instance.Allies).ToArray();
            Assert.Equal(2, targets.Length);
            var hp = targets.Select(t => t.CurrentHP + t.CurrentArmor).ToArray();
            Agent hit = null;
            float lost = 0;
            Assert.True(Engine.Until(() =>
            {
                for (int i = 0; i < targets.Length; i++)
                {
                    float now = targets[i].CurrentHP + targets[i].CurrentArmor;
                    if (now < hp[i]) { hit = targets[i]; lost = hp[i] - now; }
                    hp[i] = now;
                }
                return hit != null;
            }, 3000), "the zombie reaches a target and hits");
            Assert.Same(hit, zombie.CurrentAttackTarget);
            Assert.True(Vector3.Distance(zombie.transform.position, hit.transform.position) < 2.7f, "in melee reach");
            // Claw 103 deals 10 at level 1.
            Assert.Equal(10f, lost);
            TestGame.NoErrors();
        }

        [Fact]
        public void EnemySoldierOfAWaveThinksAttacksReactsToInjuryAndOnDeathCountsTheKillAndDespawns()
        {
            if (TestGame.Isolated()) return;
            TestGame.Level();
            // The sturdiest soldier, so that the ally at the player's side cannot bring it down first.
            var enemy = (AgentEnemy)TestGame.Spawn(false, "Enemy_03", "SpawnPoint_1", "SpawnPoint_2");
            Assert.Equal(300f, enemy.MaxHP);
            int shots = 0;
            ProjectileManager.Instance.OnProjectileFinished += p => { if (p.Agent == enemy) shots++; };
            Assert.True(Engine.Until(() => enemy.StateMachine.currentState is EnemyAttackState, 1500), "walks to its point, then attacks");
            var attack = (EnemyAttackState)enemy.StateMachine.currentState;
            Assert.True(attack.CurrentAttackTarget == AgentPlayer.Player || attack.CurrentAttackTarget is AgentAlly);
            Assert.True(Engine.Until(() => shots == 5, 600), "its burst of 5 shots at the target");
            Assert.True(Engine.Until(() => enemy.StateMachine.currentState is EnemyThinkingState, 1500), "thinks again after its shots");

            // Down to 40%: below the 0.5 band.
            TestGame.Hit(enemy, AgentPlayer.Player, enemy.CurrentHP - 0.4f * enemy.MaxHP, E_DamageType.Projectile);
            Assert.True(enemy.IsInjured);
            Assert.IsType<EnemyInjuredState>(enemy.StateMachine.currentState);
            // The hit shows its tag bar over the head, with its level and what is left of its HP.
            Engine.Frames(1);
            var tag = Object.FindObjectsOfType<tag_Text>().Single(t => t.m_Transform == enemy.HeadPoint);
            Assert.Equal("LV:1", tag.LevelText.text);
            Engine.Seconds(0.5f);
            Assert.Equal(0.4f, tag.Slider.value, 3);
            Assert.True(Engine.Until(() => !enemy.IsInjured, 600), "the injury passes");

            var counts = new System.Collections.Generic.List<int>();
            Listen("EnemyCount", (System.Action<int>)(n => counts.Add(n)), "Callback`1", typeof(int));
            int alive = AgentEnemy.AgentEnemies.Count, killed = AgentEnemy.EnemiesKilledCount;
            TestGame.Hit(enemy, AgentPlayer.Player, 500f, E_DamageType.Projectile);
            Assert.False(enemy.IsAlive);
            Assert.False(AgentEnemy.AgentEnemies.ContainsKey(enemy.gameObject));
            Assert.Equal(new[] { alive - 1 }, counts);
            Assert.Equal(killed < 0 ? 1 : killed + 1, AgentEnemy.EnemiesKilledCount);
            Engine.Frames(5);
            Assert.Equal(1, DataCollector.Query(DataType.KillEnemy).Value);
            Assert.True(Engine.Until(() => !enemy.gameObject.activeSelf, 400), "despawned after the ragdoll delay");
            TestGame.NoErrors();
        }

        [Fact]
        public void AnExploderKilledByABodyShotBlastsTheZonesInItsRadiusOnly()
        {
            if (TestGame.Isolated()) return;
            TestGame.Level();
            var exploder = (AgentEnemyZombie)TestGame.Spawn(false, "Zombie_03", "SpawnPoint_1");
            var neighbour = (AgentEnemyZombie)TestGame.Spawn(false, "Zombie_01", "SpawnPoint_1");
            var far = (AgentEnemyZombie)TestGame.Spawn(false, "Zombie_01", "SpawnPoint_2");
            Engine.Frames(2);
            // Beyond the reach of the ally's rifle (60 m), so that only the blast hurts them.
            exploder.transform.position = new Vector3(0, 0, 100);
            neighbour.transform.position = exploder.transform.position + Vector3.right;
            far.transform.position = exploder.transform.position + Vector3.right * 6f;
            float hp = neighbour.CurrentHP, farHp = far.CurrentHP;
            TestGame.Hit(exploder, AgentPlayer.Player, 1000f, E_DamageType.Projectile);
            Assert.False(exploder.IsAlive);
            Engine.Frames(3);
            // Zombie_03's weapon 103 deals 10 at level 1, to friends too, within the blast's 4 m.
            Assert.Equal(hp - 10f, neighbour.CurrentHP);
            Assert.Equal(farHp, far.CurrentHP);
            TestGame.NoErrors();
        }

        [Fact]
        public void ARopeDropsFromItsPointBroadcastsWhenDownAndIsPulledBack()
        {
            if (TestGame.Isolated()) return;
            TestGame.Level();
            bool down = false;
            Listen("RopeDown", (System.Action)(() => down = true), "Callback");
            Broadcast(WaveManager.WaveEvent.DropRope.ToString(), "RopeDown", "0SpawnPoint_2");
            var rope = Object.FindObjectOfType<RopeController>();
            Assert.NotNull(rope);
            Assert.Equal(LevelManager.Instance.GetEnemyControlPoint("SpawnPoint_2").transform.position, rope.transform.position);
            Assert.False(WaveManager.Instance.IsRopePulled);
            Assert.True(Engine.Until(() => down, 600), "the rope reaches the ground in 6 s");
            Assert.Equal(8.8f, rope.transform.localScale.y, 3);
            Assert.Same(rope.transform, WaveEventManager.Instance.RopeInstance);

            Broadcast(WaveManager.WaveEvent.PullRope.ToString(), "", "");
            Assert.True(WaveManager.Instance.IsRopePulled);
            Assert.Null(WaveEventManager.Instance.RopeInstance);
            Assert.True(Engine.Until(() => !rope.gameObject.activeSelf, 600), "pulled up and back in the pool");
            TestGame.NoErrors();
        }

        [Fact]
        public void AHostageWalksItsPointsAndCountsARescueAtTheEndAndKillingOneCostsCash()
        {
            if (TestGame.Isolated()) return;
            TestGame.Level();
            var hostage = (AgentHostage)TestGame.Spawn(false, "Hostage_01", "SpawnPoint_1", "SpawnPoint_2", "SpawnPoint_3");
            Assert.Same(hostage, AgentHostage.AgentUnits[hostage.gameObject]);
            var last = LevelManager.Instance.GetEnemyControlPoint("SpawnPoint_3").transform.position;
            Assert.True(Engine.Until(() => Vector3.Distance(hostage.transform.position, last) < 0.1f, 900), "walks to its last point");
            Assert.Equal(0, DataCollector.Query(DataType.RescueHostage).Value);
            Assert.True(Engine.Until(() => !hostage.gameObject.activeSelf, 300), "leaves at the end");
            Assert.Equal(1, DataCollector.Query(DataType.RescueHostage).Value);
            Assert.False(AgentHostage.AgentUnits.ContainsKey(hostage.gameObject));

            var victim = (AgentHostage)TestGame.Spawn(false, "Hostage_01", "SpawnPoint_4", "SpawnPoint_4", "SpawnPoint_4", "SpawnPoint_4", "SpawnPoint_4");
            uint cash = GameManager.PlayerCash;
            Assert.True(cash > 0);
            ShootDead(victim);
            Assert.False(victim.IsAlive);
            Assert.Equal(cash - (uint)(int)(cash * 0.3f), GameManager.PlayerCash);
            Assert.Equal(1, DataCollector.Query(DataType.RescueHostage).Value);
            TestGame.NoErrors();
        }

        [Fact]
        public void TheAllyDroneFollowsThePlayerForwardAndAttacksAVisibleEnemy()
        {
            if (TestGame.Isolated()) return;
            // The drone equipped in the second ally slot, as the warehouse does it.
            TestGame.Level(false, () => ItemsDataBase.Instance.Equip(ItemsDataBase.Instance.GetAllyByID("Ally_03"), true, AllySlot.Right));
            Assert.True(Engine.Until(() => AgentAllyDrone.Instance != null && PlayerController.PlayerState == PlayerState.Crouch, 900), "the drone is up, the player at cover");
            var drone = AgentAllyDrone.Instance;
            Assert.Contains(drone, AllyManager.Instance.Allies);
            Assert.Equal(150f, drone.MaxHP);
            Engine.Seconds(2f);
            var player = AgentPlayer.Player;

            // A wave's PlayerMoveForward event takes the player to the next row of covers.
            Broadcast(WaveManager.WaveEvent.PlayerMoveForward.ToString(), "", "0");
            Assert.True(Engine.Until(() => player.transform.position.z > 1f, 300), "the player runs forward");
            var offset = drone.transform.position - player.transform.position;
            Assert.True(Engine.Until(() => player.transform.position.z > 5f, 300));
            Assert.True(Vector3.Distance(offset, drone.transform.position - player.transform.position) < 0.01f, "keeps its offset while following");
            Assert.True(Engine.Until(() => PlayerController.PlayerState == PlayerState.Crouch, 600), "at the next cover");
            Engine.Seconds(2f);
            Assert.True(Vector3.Distance(player.transform.position + Vector3.up * GlobalKeys.ALLY_DRONE_HEIGHT, drone.transform.position) < 0.01f, "hovers over the player");

            var enemy = TestGame.Spawn(false, "Enemy_01", "SpawnPoint_2");
            int shots = 0;
            ProjectileManager.Instance.OnProjectileFinished += p => { if (p.Agent == drone) shots++; };
            bool aimed = false;
            Assert.True(Engine.Until(() =>
            {
                var attack = drone.StateMachine.currentState as AllyAttackState;
                aimed |= attack != null && attack.CurrentAttackTarget == enemy;
                return enemy.CurrentHP < enemy.MaxHP;
            }, 600), "the drone's shots hit the enemy");
            Assert.True(aimed, "attacks the enemy it sees");
            Assert.True(shots > 0);
            TestGame.NoErrors();
        }

        [Fact]
        public void ATankTurnsToItsTargetAndFiresEachWeaponsBurstAtItsCadence()
        {
            if (TestGame.Isolated()) return;
            TestGame.Level();
            var tank = (AgentEnemyWarGear)TestGame.Spawn(false, "Tank_01", "SpawnPoint_2");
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
            // Within a burst the shots keep the fixed 0.5 s cadence of AttackFrequency (to the frame), without drift.
            float frame = 1f / 30f + 0.001f;
            foreach (var pair in new[] { (0, 1), (1, 2), (3, 4) })
                Assert.InRange(shots[pair.Item2].Item1 - shots[pair.Item1].Item1, 0.5f - frame, 0.5f + frame);
            Assert.InRange(shots[2].Item1 - shots[0].Item1, 1f - frame, 1f + frame);
            // The pedestal has turned the primary cannon level toward the target.
            var target = attack.CurrentAttackTarget.BodyPoint.position - wc.Pedestal.position;
            target.y = 0;
            Assert.True(Vector3.Angle(wc.Pedestal.forward, target) < 1f, "faces the target");
            TestGame.NoErrors();
        }

        [Fact]
        public void AHelicopterShotDownWithItsRopeOutBroadcastsTheCrashAndDropsTheRope()
        {
            if (TestGame.Isolated()) return;
            TestGame.Level();
            var heli = (AgentEnemyWarGear)TestGame.Spawn(false, "Helicopter_01", "SpawnPoint_1", "SpawnPoint_2", "SpawnPoint_3");
            Assert.Same(heli.transform, WaveEventManager.Instance.HelicopterInstance);
            int crashes = 0;
            Listen(WaveManager.WaveEvent.HelicopterCrashed.ToString(), (System.Action<string, string>)((a, b) => crashes++), "Callback`2", typeof(string), typeof(string));
            // A wave drops the rope from the helicopter ("1" + the point under it).
            Broadcast(WaveManager.WaveEvent.DropRope.ToString(), "RopeDown", "1SpawnPoint_2");
            var rope = Object.FindObjectOfType<RopeController>();
            Assert.Same(rope.transform, heli.RelatedRope);
            WaveManager.Instance.IsSkipAi = false;
            Engine.Seconds(1f);

            TestGame.Hit(heli, AgentPlayer.Player, 1000f, E_DamageType.Projectile);
            Assert.False(heli.IsAlive);
            Assert.True(Engine.Until(() => crashes > 0, 300), "the crash is broadcast");
            Assert.Equal(1, crashes);
            Assert.False(rope.gameObject.activeSelf);
            Assert.Null(WaveEventManager.Instance.HelicopterInstance);
            // The rope was never pulled: the soldiers it would have carried are skipped.
            Assert.True(WaveManager.Instance.IsSkipAi);
            Engine.Seconds(1f);
            Assert.Equal(1, crashes);
            TestGame.NoErrors();
        }

        [Fact]
        public void AShieldSoldierMovesSidewaysKeepingItsShieldToItsTargetThenAttacks()
        {
            if (TestGame.Isolated()) return;
            TestGame.Level();
            var shield = (AgentEnemyShield)TestGame.Spawn(false, "Enemy_04", "SpawnPoint_1", "SpawnPoint_3");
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
