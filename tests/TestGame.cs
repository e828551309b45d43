// Starts the game as the host does, for each test on a fresh data folder and with the game's
// classes loaded anew, so that no static state of one test reaches the next, as for a new run.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using com.lanbenex;
using Host;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public static class TestGame
    {
        /// <summary>Seconds a test may run before it counts as hung.</summary>
        const int Limit = 180;

        /// <summary>
        /// Call first in a test: outside, it runs the calling test again with the game, the
        /// stand-ins and the host loaded anew, and returns true (the test is done); inside, false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Isolated()
        {
            if (AssemblyLoadContext.GetLoadContext(typeof(TestGame).Assembly) != AssemblyLoadContext.Default) return false;
            var caller = new StackFrame(1).GetMethod();
            var context = new FreshContext();
            try
            {
                var type = context.LoadFromAssemblyName(typeof(TestGame).Assembly.GetName()).GetType(caller.DeclaringType.FullName);
                var test = type.GetMethod(caller.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                Environment.SetEnvironmentVariable("GAME_SERVER_PORT", FreePort().ToString());
                Exception failure = null;
                var run = new System.Threading.Thread(() =>
                {
                    try
                    {
                        using (context.EnterContextualReflection()) test.Invoke(Activator.CreateInstance(type), null);
                    }
                    catch (TargetInvocationException e) { failure = e.InnerException; }
                    catch (Exception e) { failure = e; }
                }, 16 << 20) { IsBackground = true };
                try
                {
                    run.Start();
                    if (!run.Join(TimeSpan.FromSeconds(Limit))) throw new TimeoutException(caller.Name + " ran past " + Limit + " s");
                    if (failure != null) ExceptionDispatchInfo.Capture(failure).Throw();
                }
                finally
                {
                    var server = context.LoadFromAssemblyName(typeof(GameServerStub).Assembly.GetName()).GetType("GameServerStub");
                    server.GetMethod("Stop").Invoke(null, null);
                }
            }
            finally { context.Unload(); }
            return true;
        }

        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        class FreshContext : AssemblyLoadContext
        {
            static readonly string Dir = Path.GetDirectoryName(typeof(TestGame).Assembly.Location);

            public FreshContext() : base(true) { }

            protected override Assembly Load(AssemblyName name)
            {
                var path = Path.Combine(Dir, name.Name + ".dll");
                if (name.Name.StartsWith("System") || name.Name.StartsWith("Microsoft") || name.Name.StartsWith("xunit") || !File.Exists(path))
                    return null;
                return LoadFromAssemblyPath(path);
            }
        }

        /// <summary>A game not started yet: the scene table registered, the server stand-in up.</summary>
        public static Shell New()
        {
            var dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
            foreach (var meta in typeof(TestGame).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>())
                if (meta.Key == "Resources" && Environment.GetEnvironmentVariable("GAME_RESOURCES") == null)
                    Environment.SetEnvironmentVariable("GAME_RESOURCES", Path.GetFullPath(meta.Value));
            UnityEngine.Debug.Out = TextWriter.Null;
            return new Shell(TextWriter.Null);
        }

        /// <summary>The map, tapped to from the main page.</summary>
        public static void ToMap(Shell shell)
        {
            shell.Tap("UIManager/MainPage", "MainPage.OnFirstBtnClick");
            Engine.Seconds(1f);
        }

        /// <summary>Level 1-1 picked on the map: the prepare page, tapped to from the main page.</summary>
        public static void ToPrepare(Shell shell)
        {
            ToMap(shell);
            shell.Tap("UIManager/MapViewPage", "MapViewPage.OnBtnGoOnClick");
            Engine.Seconds(1f);
        }

        /// <summary>
        /// The first level, entered as a player does: main page, map, Go, Prepare, Start; then the
        /// player's weapons are ready and the seed is fixed. before runs once the game is booted.
        /// </summary>
        public static Shell FirstLevel(Action before = null)
        {
            return Play(1, before);
        }

        /// <summary>
        /// Level 1-number, entered as a player does: each level before it won in turn (the player
        /// shoots down each enemy as it comes), its card tapped on the map, Go, Prepare, Start.
        /// </summary>
        public static Shell Play(int number, Action before = null)
        {
            var shell = Booted();
            if (before != null) before();
            for (int n = 1; ; n++)
            {
                ToMap(shell);
                var cards = UIManager.Instance.MapViewPage.MapLevelList.GetComponentsInChildren<MapLevelItem>();
                shell.Tap(PathOf(cards[n - 1]), "MapLevelItem.OnLevelClick");
                shell.Tap("UIManager/MapViewPage", "MapViewPage.OnBtnGoOnClick");
                Engine.Seconds(1f);
                shell.Tap("UIManager/PrepareViewPage", "PrepareViewPage.OnBtnStartClick");
                Xunit.Assert.True(Engine.Until(() => Application.loadedLevelName == "ZLevel.1." + n + ".0" && WaveManager.Instance != null
                    && LevelManager.IsSceneDoneLoaded && AgentPlayer.Player != null && PlayerController.WeaponsCtrl != null
                    && PlayerController.WeaponsCtrl.IsReady, 3000), "level up");
                UnityEngine.Random.seed = 7;
                if (n == number) return shell;
                Win();
                Leave(shell);
            }
        }

        /// <summary>The victory screen's menu button tapped: back through "Loading" to the hub's main page.</summary>
        public static void Leave(Shell shell)
        {
            shell.Tap("Level/GamingManager/GamingUI/Result/VictoryResult/MenuButton", "MenuButton.OnPointerClick");
            Xunit.Assert.True(Engine.Until(() => Application.loadedLevelName == "UI" && UIManager.Instance != null
                && UIManager.Instance.CurrentViewPage == UIManager.Instance.MainPage, 3000), "back at the main page");
        }

        /// <summary>The player shoots each enemy of the waves as it comes, until the victory screen shows.</summary>
        public static void Win()
        {
            var victory = GamingManager.Instance.VictoryResult;
            Xunit.Assert.True(Engine.Until(() =>
            {
                ShootAll();
                return victory.activeInHierarchy;
            }, 30000), "won " + Application.loadedLevelName + " " + string.Join("\n", Engine.Errors.Take(3)));
            Xunit.Assert.True(Engine.Until(() => victory.GetComponent<VictoryResultController>().TotalScore.text != "", 300), "the result fills in");
        }

        /// <summary>
        /// FirstLevel (or level 1-number) with the errors of the screens before it cleared (from here
        /// on, errors are the level's) and, unless waves, no AI sent.
        /// </summary>
        public static Shell Level(bool waves = false, Action before = null, int number = 1)
        {
            var shell = Play(number, before);
            Engine.Errors.Clear();
            WaveManager.Instance.IsSkipAi = !waves;
            return shell;
        }

        /// <summary>The player shoots each living enemy of the waves once, all but the spared one.</summary>
        public static void ShootAll(Agent spared = null)
        {
            foreach (var enemy in AgentEnemy.AgentEnemies.Values.Where(e => e.IsAlive && !ReferenceEquals(e, spared)).ToList()) Shoot(enemy);
        }

        /// <summary>The first unit of the waves with that id, once spawned; meanwhile the player shoots down the others.</summary>
        public static T Unit<T>(string id) where T : AgentAI
        {
            T unit = null;
            Xunit.Assert.True(Engine.Until(() =>
            {
                unit = UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(a => a.AiComponet != null && a.AiComponet.AISetting != null && a.AiComponet.AISetting.Key == id);
                if (unit == null)
                    ShootAll();
                return unit != null;
            }, 6000), id + " spawns");
            return unit;
        }

        /// <summary>
        /// The player's shot at the target's zone (its most vulnerable one unless named), as the
        /// first weapon fires it: the projectile from the gun's fire point, run until it lands.
        /// None (null) at a target that has no zone left to hit (it died since the caller saw it).
        /// </summary>
        public static Projectile Shoot(Agent target, string zone = null)
        {
            var hit = zone != null ? target.transform.Find(zone).GetComponent<HitZone>()
                : target.GetComponentsInChildren<HitZone>().OrderByDescending(z => z.DamageModifier).FirstOrDefault();
            if (hit == null) return null;
            var shot = Shoot(hit.Center);
            Engine.Until(() => shot.IsFinished(), 60);
            return shot;
        }

        /// <summary>A hit of the attacker's on the target's zone.</summary>
        public static void Hit(Agent target, Agent attacker, float damage, E_DamageType type = E_DamageType.Melee, string zone = "Body")
        {
            target.transform.Find(zone).GetComponent<HitZone>().OnMeleeDamage(new DamageData { Attacker = attacker, Damage = damage, WeaponType = type });
        }

        /// <summary>A shot of the player's active gun at the point, from the FPS camera level with it.</summary>
        public static Projectile Shoot(Vector3 to)
        {
            var gun = (WeaponFirearm)PlayerController.WeaponsCtrl.ActiveWeapon.Weapon;
            var from = PlayerController.Instance.FPSCameraPoint;
            from.y = to.y;
            return ProjectileManager.Instance.SpawnProjectile(to, from, to - from, gun.FirePoint.position, to - gun.FirePoint.position, gun.ProjectileInitSetting);
        }

        /// <summary>The path of the component's object in the scene, as Shell.Tap takes it.</summary>
        public static string PathOf(Component c)
        {
            var path = c.name;
            for (var t = c.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            return path;
        }

        /// <summary>A fresh game booted, its network time fetched, on the lottery page.</summary>
        public static Shell Lottery()
        {
            var shell = Booted();
            Xunit.Assert.True(Engine.Until(() => NetworkTime.UtcNow.HasValue, 600));
            shell.Tap("UIManager/MainPage", "MainPage.OnLotteryClick");
            Engine.Seconds(1f);
            return shell;
        }

        /// <summary>The popup's text, a second after what showed it.</summary>
        public static string PopupText()
        {
            Engine.Seconds(1f);
            return belranex.UI.UIPopup.instance.msg_center.text;
        }

        /// <summary>A stored rival matched on the PVP page, and the PVP scene entered from its confirm page.</summary>
        public static Shell Pvp()
        {
            var shell = Booted();
            FromMainPage(shell, "PVPViewPage");
            Xunit.Assert.True(Engine.Until(() => UIManager.Instance.PVPViewPage.CurrentUserInfo != null, 300));
            Engine.Seconds(1f);
            shell.Tap("UIManager/PVPViewPage", "PVPViewPage.OnMatchClick");
            Xunit.Assert.True(Engine.Until(() => UIManager.Instance.CurrentViewPage == UIManager.Instance.PVPMatchConfirmViewPage, 300));
            Engine.Seconds(1f);
            shell.Tap("UIManager/PVPMatchConfirmViewPage", "PVPMatchConfirmViewPage.OnStartBtnClick");
            Xunit.Assert.True(Engine.Until(() => Application.loadedLevelName == "PVP" && UnityEngine.Object.FindObjectOfType<LoadingSceneManager>() == null, 3000),
                "PVP up " + string.Join("\n", Engine.Errors.Take(3)));
            Xunit.Assert.True(PVPManager.Instance.CanBeginPVP);
            return shell;
        }

        /// <summary>A page opened by a main page button wired to UIManager.TranslatePage(MainPage, page).</summary>
        public static void FromMainPage(Shell shell, string page)
        {
            shell.Tap("UIManager", "UIManager.TranslatePage", "UIManager/MainPage", "UIManager/" + page);
        }

        /// <summary>The base page opened from the main page, with the player's base and rank loaded.</summary>
        public static JidiViewPage BasePage(Shell shell)
        {
            var page = UIManager.Instance.JidiViewPage;
            FromMainPage(shell, "JidiViewPage");
            Xunit.Assert.True(Engine.Until(() => page.CurrentJidiData != null && page.CurrentUserInfo != null, 300));
            Engine.Seconds(1f);
            return page;
        }

        /// <summary>A stored rival's base matched from the base page, and its raid scene entered from the confirm page.</summary>
        public static void Raid(Shell shell)
        {
            BasePage(shell);
            shell.Tap("UIManager/JidiViewPage", "JidiViewPage.OnAttackButtonClick");
            Xunit.Assert.True(Engine.Until(() => UIManager.Instance.CurrentViewPage == UIManager.Instance.JidiMatchConfirmViewPage, 300));
            Engine.Seconds(1f);
            shell.Tap("UIManager/JidiMatchConfirmViewPage", "JidiMatchConfirmViewPage.OnStartBtnClick");
            Xunit.Assert.True(Engine.Until(() => Application.loadedLevelName == "jidimoshi1" && UnityEngine.Object.FindObjectOfType<LoadingSceneManager>() == null, 3000),
                "raid up " + string.Join("\n", Engine.Errors.Take(3)));
        }

        /// <summary>No error raised by the game since the first `from` errors.</summary>
        public static void NoErrors(int from = 0)
        {
            Xunit.Assert.True(Engine.Errors.Count == from, string.Join("\n", System.Linq.Enumerable.Skip(Engine.Errors, from)));
        }

        /// <summary>The content of the server stand-in's ResponseObj reply to a GET.</summary>
        public static string Get(string path)
        {
            using (var http = new System.Net.Http.HttpClient())
                return LitJson.JsonMapper.ToObject<ResponseObj>(http.GetStringAsync(GameServerStub.BaseUrl + path).Result).content;
        }

        /// <summary>A fresh game booted to the UI scene.</summary>
        public static Shell Booted()
        {
            var shell = New();
            Xunit.Assert.True(shell.Boot(), "boot reached the UI scene");
            return shell;
        }
    }
}
