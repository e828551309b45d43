// Starts the game as the host does, for each test on a fresh data folder and with the game's
// classes loaded anew, so that no static state of one test reaches the next, as for a new run.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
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

        /// <summary>
        /// The first level, entered as a player does: main page, map, Go, Prepare, Start; then the
        /// player's weapons are ready and the seed is fixed. before runs once the game is booted.
        /// </summary>
        public static Shell FirstLevel(Action before = null)
        {
            var shell = Booted();
            if (before != null) before();
            shell.Tap("UIManager/MainPage", "MainPage.OnFirstBtnClick");
            Engine.Seconds(1f);
            shell.Tap("UIManager/MapViewPage", "MapViewPage.OnBtnGoOnClick");
            Engine.Seconds(1f);
            shell.Tap("UIManager/PrepareViewPage", "PrepareViewPage.OnBtnStartClick");
            Xunit.Assert.True(Engine.Until(() => Application.loadedLevelName == "ZLevel.1.1.0" && WaveManager.Instance != null
                && LevelManager.IsSceneDoneLoaded && AgentPlayer.Player != null && PlayerController.WeaponsCtrl != null
                && PlayerController.WeaponsCtrl.IsReady, 3000), "level up");
            UnityEngine.Random.seed = 7;
            return shell;
        }

        /// <summary>No error raised by the game since the first `from` errors.</summary>
        public static void NoErrors(int from = 0)
        {
            Xunit.Assert.True(Engine.Errors.Count == from, string.Join("\n", System.Linq.Enumerable.Skip(Engine.Errors, from)));
        }

        /// <summary>A POST to the server stand-in through its own routes, as another player's game would send it.</summary>
        public static void Post(string path, string json)
        {
            using (var http = new System.Net.Http.HttpClient())
                http.PostAsync(GameServerStub.BaseUrl + path, new System.Net.Http.StringContent(json)).Result.EnsureSuccessStatusCode();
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
