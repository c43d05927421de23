/*
 * Checks game start-up and scene navigation from end to end. Each test boots the game through
 * TestGame, fires named UI actions or a key through Player.Step, and compares the loaded scene
 * list against the expected pair. MainScene always stays first in that list.
 */
using Host;
using Syvitix.Assets.Code.Component.MainScene;
using Syvitix.Assets.Code.Component.MenuScene.Logo;
using Syvitix.Assets.Code.Util.Scene;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

namespace Syvitix.Tests
{
    /// <summary>
    /// xUnit never runs tests of one collection in parallel, so these tests don't overlap the other
    /// "Engine" tests that drive the same static Engine.
    /// </summary>
    [Collection("Engine")]
    public class BootTests
    {
        public BootTests()
        {
            // No time server: the server clock stays unknown, so no time-based offer comes between these jobs.
            HostMap.Set("time.example", TestGame.FreePort());
        }

        [Fact]
        public void BootShowsLoginAndLoggingInOpensTheMenu()
        {
            TestGame.Boot();
            var logo = Object.FindObjectOfType<LogoComponent>().GetComponent<Animator>();
            Assert.Equal(new[] { "MainScene", "VkLoginScene" }, TestGame.Scenes());
            Assert.False(logo.GetBool("IsShow"));

            Player.Step("VkLoginSceneComponent.OnLoginClick");

            Assert.Equal(new[] { "MainScene", "MenuScene" }, TestGame.Scenes());
            Assert.True(WallManagerComponent.Instance.ISOpen);
            Assert.True(logo.GetBool("IsShow"));
            Assert.Equal(Scene.Menu, SceneLoader.GetActiveScene());
        }

        [Fact]
        public void BackReturnsToTheSceneBelow()
        {
            TestGame.Boot(loggedIn: true);
            Assert.Equal(new[] { "MainScene", "MenuScene" }, TestGame.Scenes());

            Player.Step("SharedUiManager.SettingsClick");
            Player.Step("SettingsSceneComponent.AboutClick");
            Assert.Equal(new[] { "MainScene", "AboutScene" }, TestGame.Scenes());

            // Escape goes back one scene, from About to Settings, not straight to the menu; Done
            // then leaves Settings for the menu.
            Player.Step("key=Escape");
            Assert.Equal(new[] { "MainScene", "SettingsScene" }, TestGame.Scenes());
            Player.Step("SharedUiManager.DoneClick");
            Assert.Equal(new[] { "MainScene", "MenuScene" }, TestGame.Scenes());
        }
    }
}
