// Starts the game as the host does, on a fresh data folder, for each test.
using System;
using System.IO;
using Host;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public static class TestGame
    {
        public static Shell New()
        {
            var dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
            Debug.Out = TextWriter.Null;
            Engine.Reset();
            return new Shell(TextWriter.Null);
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
