using UnityEngine;
using Xunit;

namespace Tests
{
    public class BootTests
    {
        [Fact]
        public void LaunchShowsTheSplashThenLoadsTheManagersScene()
        {
            TestGame.New();
            Engine.LoadNow(Engine.BuildScenes[0], false);
            Assert.NotNull(Object.FindObjectOfType<OptimizeResolution>());
            var splash = Object.FindObjectOfType<SplashScreen>();
            Assert.False(splash.enabled);
            Assert.True(Engine.Until(() => splash.enabled, 100));
            Assert.True(Engine.Until(() => Object.FindObjectOfType<MessengerHelper>() != null, 1000));
            Engine.Frames(2);
            Assert.Null(Object.FindObjectOfType<SplashScreen>());
            Assert.Empty(Engine.Errors);
        }
    }
}
