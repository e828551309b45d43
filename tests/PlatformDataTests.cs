/*
 * Exercises the game's data services inside a booted game: loading a stored scene through the
 * Loading scene, the xDataPrefs save store with its deferred file writes, DataCollector counters,
 * NetworkTime, PersistentCoroutine timers and a NetManager server call. Each test returns at once
 * when TestGame.Isolated() is true, then boots through PlatformTests.Boot, which clears the boot's
 * errors so the closing Assert.Empty(Engine.Errors) covers only the test's own steps. Game time
 * moves only through Engine.Until, Engine.Seconds and Engine.Frames, so those waits decide whether
 * deferred saves, callbacks and timers have run yet.
 */
using System;
using System.IO;
using belranex.Actions;
using LitJson;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Scene loading, the save store, counters, network time, timers and server calls.</summary>
    public class PlatformDataTests
    {
        /// <summary>
        /// Returns the whole text of a store's file,
        /// Application.persistentDataPath/DAT/&lt;store&gt;.dat, so "Progress" reads
        /// DAT/Progress.dat; File.ReadAllText throws if the store has not been written yet.
        /// </summary>
        static string StoreFile(string store)
        {
            return File.ReadAllText(Path.Combine(Application.persistentDataPath, "DAT", store + ".dat"));
        }

        [Fact]
        public void LoadGameGoesThroughLoadingToTheStoredSceneAndWaitsForTheAdditionalCheck()
        {
            if (TestGame.Isolated()) return;
            PlatformTests.Boot();
            bool ready = false;
            GlobalSettingManager.Instance.storeLoadSceneName = "UI";
            // The check closes over the local ready, so the test holds the loading screen open and
            // later releases it just by flipping that flag.
            GlobalSettingManager.Instance.additional = () => ready;
            LoadManager.loadGame();
            Assert.True(Engine.Until(() => Application.loadedLevelName == "Loading", 100));
            Assert.True(Engine.Until(() => Application.loadedLevelName == "UI", 300));
            // Two seconds after the stored scene is up, the LoadingSceneManager must still exist
            // because the additional check still answers false.
            Engine.Seconds(2f);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<LoadingSceneManager>());
            ready = true;
            // Once ready is true, one second is enough for the loading manager to be gone and for
            // additional to be reset to null.
            Engine.Seconds(1f);
            Assert.Null(UnityEngine.Object.FindObjectOfType<LoadingSceneManager>());
            Assert.Null(GlobalSettingManager.Instance.additional);
            Assert.Same(UIManager.Instance.MainPage, UIManager.Instance.CurrentViewPage);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void SaveStoreWritesValuesAndObjectsToItsFileAndReadsThemBack()
        {
            if (TestGame.Isolated()) return;
            PlatformTests.Boot();
            // The returned code tells a new key (0) from a replaced one (1).
            Assert.Equal(0, xDataPrefs.Set("Progress", "level", 7));
            Assert.Equal(1, xDataPrefs.Set("Progress", "level", 8));
            xDataPrefs.SetClassInstance("Champion", new PVPRank { playerName = "Ace", score = 1200 });
            xDataPrefs.SaveClassInstance("Champion", false);
            // Writes are deferred: right after Set and SaveClassInstance the file lacks the key,
            // and 1.5 s of game time lets both stores reach disk.
            Assert.DoesNotContain("\"level\"", StoreFile("Progress"));
            Engine.Seconds(1.5f);
            Assert.Contains("\"level\"", StoreFile("Progress"));
            Assert.Contains("Ace", StoreFile("Champion"));

            xDataPrefs.Set("Progress", "level", 9);
            // Load rereads Progress from its file and drops the unsaved 9, so Get answers the
            // saved 8.
            xDataPrefs.Load("Progress");
            Assert.Equal(8, xDataPrefs.Get("Progress", "level", -1));
            // The same key asked for with a long default gives back the default, because the
            // stored value is an int.
            Assert.Equal(-1L, xDataPrefs.Get("Progress", "level", -1L));
            xDataPrefs.LoadClassInstance("Champion");
            Assert.Equal(1200, xDataPrefs.GetClassInstance<PVPRank>("Champion").score);
            // Removing a class instance that was never set answers -1.
            Assert.Equal(-1, xDataPrefs.RemoveClassInstance("Nobody"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void CountersAddUpPerTypeAndIdAndAreSaved()
        {
            if (TestGame.Isolated()) return;
            PlatformTests.Boot();
            // Counters are keyed by type plus optional id: the zombie kills add to 3+2=5, the
            // id-less 4 has its own key, and the Mul by 2 on that key makes 4×2=8.
            DataCollector.Collect(DataType.KillEnemy, 3, "zombie");
            DataCollector.Collect(DataType.KillEnemy, 2, "zombie");
            DataCollector.Collect(DataType.KillEnemy, 4);
            DataCollector.Collect(DataType.HeadshotEnemy, 1, "zombie");
            DataCollector.Collect(DataType.KillEnemy, 2, null, DataOperate.Mul);
            Assert.Equal(5, DataCollector.Query(DataType.KillEnemy, "zombie").Value);
            Assert.Equal(8, DataCollector.Query(DataType.KillEnemy).Value);
            Assert.Equal(1, DataCollector.Query(DataType.HeadshotEnemy, "zombie").Value);
            // A counter never collected reads as 0.
            Assert.Equal(0, DataCollector.Query(DataType.Coin, "none").Value);
            // Seven seconds let the collector's own save run; ListOut then maps each counter's Key
            // to its value.
            Engine.Seconds(7f);
            var saved = xDataPrefs.ListOut(DataCollector.TAG);
            Assert.Equal(5, saved[DataCollector.Query(DataType.KillEnemy, "zombie").Key]);
            Assert.Contains(DataCollector.Query(DataType.KillEnemy, "zombie").Key, StoreFile(DataCollector.TAG));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void NetworkTimeCallsBackWithTheServersTimeAndIsNewDayTurnsOnANewDay()
        {
            if (TestGame.Isolated()) return;
            var noon = new DateTime(2030, 1, 2, 12, 0, 0, DateTimeKind.Utc);
            // Setting GameServerStub.Clock before boot fixes the time the server reports, so the
            // fetched time can be checked against it.
            GameServerStub.Clock = () => noon;
            var shell = PlatformTests.Boot();
            DateTime? got = null;
            NetworkTime.Run(t => got = t);
            Assert.NotNull(got);
            // The fetched time may be up to a minute after the fixed noon, which allows for game
            // time spent since boot.
            Assert.InRange((got.Value - noon).TotalSeconds, -1, 60);
            // A moment earlier on the server's current day is not a new day, while an evening of
            // the previous day is.
            Assert.False(NetworkTime.IsNewDay(new DateTime(2030, 1, 2, 1, 0, 0)));
            Assert.True(NetworkTime.IsNewDay(new DateTime(2030, 1, 1, 23, 0, 0)));

            // After a pause the time is fetched anew; a callback queued meanwhile runs once it is known.
            UnityEngine.Object.FindObjectOfType<NetworkTime>().SendMessage("OnApplicationPause", true);
            Assert.Null(NetworkTime.UtcNow);
            int calls = 0;
            got = null;
            // With UtcNow cleared, this callback is queued until the fetch completes; the six
            // extra seconds prove it is not called a second time.
            NetworkTime.Run(t => { calls++; got = t; });
            Assert.True(Engine.Until(() => calls > 0, 100));
            Engine.Seconds(6f);
            Assert.Equal(1, calls);
            Assert.NotNull(got);

            // The main page's add-day button moves the day forward, so the same early moment now
            // counts as a new day.
            shell.Tap("UIManager/MainPage", "MainPage.OnAddDayClick");
            Assert.True(NetworkTime.IsNewDay(new DateTime(2030, 1, 2, 1, 0, 0)));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TimersFireOnceCyclersRepeatAndIdleTimersStopWhenTheirFunctionSaysSo()
        {
            if (TestGame.Isolated()) return;
            PlatformTests.Boot();
            int once = 0, loops = 0, polls = 0;
            // Timer only builds the timer; two seconds without Start leave once at 0.
            var timer = PersistentCoroutine.Timer(1f, () => once++);
            Engine.Seconds(2f);
            Assert.Equal(0, once);
            // After Start, 0.5 s is short of the 1 s delay; by 3.5 s it has fired exactly once and
            // closed itself.
            timer.Start();
            Engine.Seconds(0.5f);
            Assert.Equal(0, once);
            Engine.Seconds(3f);
            Assert.Equal(1, once);
            Assert.True(timer.IsClosed);

            // A Loop timer keeps firing every 0.5 s although its action throws every time, and the
            // exceptions must not appear in Engine.Errors; 2.6 s gives 4 or 5 runs depending on
            // where the first tick falls.
            PersistentCoroutine.Timer(0.5f, () => { loops++; throw new InvalidOperationException(); }).SetType(PCTType.Loop).Start();
            // The Idle cycler polls every 0.5 s until its function returns true; polls stops at 3,
            // leaving it disabled but not closed.
            var idle = PersistentCoroutine.Cycler(0.5f, () => ++polls >= 3).SetType(PCTType.Idle);
            idle.Start();
            Engine.Seconds(2.6f);
            Assert.InRange(loops, 4, 5);
            Assert.Equal(3, polls);
            Assert.False(idle.Enabled);
            Assert.False(idle.IsClosed);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ServerCallsRegisterTheDeviceAndTheirRepliesReachTheCaller()
        {
            if (TestGame.Isolated()) return;
            PlatformTests.Boot();
            WWW reply = null;
            NetManager.Instance.getUserPvpRank(www => reply = www);
            Assert.True(Engine.Until(() => reply != null, 300));
            // The reply is a ResponseObj envelope where status 1 marks success and content is
            // itself the JSON of a PVPRank.
            var response = JsonMapper.ToObject<ResponseObj>(reply.text);
            Assert.Equal(1, response.status);
            var rank = JsonMapper.ToObject<PVPRank>(response.content);
            Assert.NotEqual(0u, rank.playerId);
            // The id in the reply must equal the one saved under Account/playerId, read as long
            // because the id is a uint.
            Assert.Equal((long)rank.playerId, xDataPrefs.Get("Account", "playerId", 0L));
            Assert.Equal(1000, rank.score);
            Assert.Empty(Engine.Errors);
        }
    }
}
