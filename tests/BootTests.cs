/*
 * Boots a fresh game from the first build scene and follows it through the splash, the Loading
 * scene and the UI scene. At each stage it checks which managers exist, and it ends with the main
 * page current, active and able to change pages, with no errors logged.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BootTests
    {
        [Fact]
        public void LaunchGoesFromSceneZeroThroughLoadingToTheMainPage()
        {
            // Like every test in these files, it returns at once, running nothing, when
            // TestGame.Isolated() is true.
            if (TestGame.Isolated()) return;
            TestGame.New();
            Engine.LoadNow(Engine.BuildScenes[0], false);
            var splash = Object.FindObjectOfType<SplashScreen>();
            Assert.False(splash.enabled);
            // The splash starts disabled and must enable itself within the wait's limit of 100.
            Assert.True(Engine.Until(() => splash.enabled, 100));
            Assert.True(Engine.Until(() => Application.loadedLevelName == "Loading", 1000));
            Assert.Null(Object.FindObjectOfType<SplashScreen>());
            Assert.NotNull(Object.FindObjectOfType<GlobalSettingManager>());
            Assert.True(Engine.Until(() => Application.loadedLevelName == "UI", 1000));
            // Loading's manager must be gone a second after the UI scene loads.
            Engine.Seconds(1f);
            Assert.Null(Object.FindObjectOfType<LoadingSceneManager>());
            Assert.True(UIManager.Instance.MainPage.gameObject.activeSelf);
            Assert.Same(UIManager.Instance.MainPage, UIManager.Instance.CurrentViewPage);
            Assert.True(UIManager.Instance.MainPage.CanTransPage);
            Assert.Empty(Engine.Errors);
        }
    }
}
