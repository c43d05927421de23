/*
 * Checks the multiplayer lobby against a local chat server: a typed message must come back into
 * the lobby's chat text, and with no server listening the game returns to the menu.
 */
using System;
using System.Linq;
using Host;
using Servers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Syvitix.Tests
{
    [Collection("Engine")]
    public class LobbyChatTests : IDisposable
    {
        private readonly ChatServer _server = new ChatServer();

        public LobbyChatTests()
        {
            // No time server: no time-based offer comes between the menu and the lobby.
            HostMap.Set("time.example", TestGame.FreePort());
            // Both hosts map to fresh free ports; the chat server starts on its port only in the
            // test that needs it, so in the other test nothing listens there.
            HostMap.Set("chat.example", TestGame.FreePort());
        }

        public void Dispose()
        {
            _server.Stop();
        }

        [Fact]
        public void MessageSentInTheLobbyComesBackInItsChat()
        {
            _server.Start(HostMap.Port("chat.example"));
            TestGame.Boot(loggedIn: true);

            Player.Step("MenuSceneComponent.OnButtonMultiplayerClick");
            Assert.Equal(new[] { "MainScene", "MultiplayerLobbyScene" }, TestGame.Scenes());
            Player.Step("input=hello lobby");
            Player.Step("MultiplayerLobbySceneComponent.SendTest");

            var chat = Object.FindObjectsOfType<Text>().Single(t => t.gameObject.name == "_chatText");
            // Waits up to 10 for the echo to arrive.
            Assert.True(Player.RunPaced(() => chat.text.Contains("hello lobby"), 10));
            // The line must be exactly a lime rich-text prefix with a player number, then the
            // message.
            Assert.Matches("^<color=lime>Player \\d+: </color>hello lobby$", chat.text);
        }

        [Fact]
        public void LobbyGoesBackToTheMenuWhenTheChatServerIsDown()
        {
            TestGame.Boot(loggedIn: true);

            Player.Step("MenuSceneComponent.OnButtonMultiplayerClick");

            Assert.Equal(new[] { "MainScene", "MenuScene" }, TestGame.Scenes());
        }
    }
}
