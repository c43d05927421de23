using System;
using System.Threading;
using Servers;
using thrift;
using UnityEngine;
using Xunit;

namespace Syvitix.Tests
{
    [Collection("Engine")]
    public class LobbyChatTests : IDisposable
    {
        private readonly ChatServer _server = new ChatServer();

        public void Dispose()
        {
            _server.Stop();
        }

        private static bool FramesUntil(Func<bool> condition)
        {
            var end = DateTime.UtcNow.AddSeconds(10);
            while (!condition() && DateTime.UtcNow < end)
            {
                Engine.Frame();
                Thread.Sleep(5);
            }
            return condition();
        }

        [Fact]
        public void SentMessageComesBackThroughTheServer()
        {
            int port = TestGame.FreePort();
            _server.Start(port);
            HostMap.Set("chat.example", port);
            ChatMessage received = null;
            System.Action<ChatMessage> handler = m => received = m;
            ServerConnection.Instance.OnChatMessageRecive += handler;
            try
            {
                Assert.True(string.IsNullOrEmpty(ServerConnection.Instance.Connect().error));
                ServerConnection.Instance.SendChatMessage("hello lobby");
                Assert.True(FramesUntil(() => received != null));
            }
            finally
            {
                ServerConnection.Instance.OnChatMessageRecive -= handler;
            }
            Assert.Equal("hello lobby", received.Message);
            Assert.StartsWith("Player ", received.Name);
        }

        [Fact]
        public void ConnectWithServerDownReturnsError()
        {
            HostMap.Set("chat.example", TestGame.FreePort());
            Assert.False(string.IsNullOrEmpty(ServerConnection.Instance.Connect().error));
        }
    }
}
