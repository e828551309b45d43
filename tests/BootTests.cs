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
            Assert.True(splash.enabled);
            Assert.True(Engine.Until(() => Object.FindObjectOfType<MessengerHelper>() != null, 1000));
            Engine.Frames(2);
            Assert.Null(Object.FindObjectOfType<SplashScreen>());
            Assert.Empty(Engine.Errors);
        }
    }
}
