using System;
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
                Assert.True(TestGame.FramesUntil(() => received != null, 10));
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
