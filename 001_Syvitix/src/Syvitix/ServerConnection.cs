using System;
using System.Net.Sockets;
using System.Threading;
using thrift;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport.Client;
using UnityEngine;

namespace Syvitix
{
    /// <summary>
    /// TCP client of the chat server (host chat.example). Each message is its op code (thrift.Action, i32)
    /// then the payload, in Thrift's binary protocol: PING from the server, answered by PING + version
    /// string; CHAT_MESSAGE + ChatMessage both ways (the server names the sender).
    /// </summary>
    public class ServerConnection
    {
        private const string Host = "chat.example";
        private const int ConnectTimeoutMilliseconds = 5000;

        public static readonly ServerConnection Instance = new ServerConnection();

        private TcpClient _client;
        private TProtocol _output;

        public event System.Action<ChatMessage> OnChatMessageRecive;

        public ServerConnectionResult Connect()
        {
            Close();
            var client = new TcpClient();
            try
            {
                if (!client.ConnectAsync("127.0.0.1", HostMap.Port(Host)).Wait(ConnectTimeoutMilliseconds))
                {
                    throw new TimeoutException("Connection to the chat server timed out");
                }
            }
            catch (Exception e)
            {
                client.Dispose();
                return new ServerConnectionResult { error = e.GetBaseException().Message };
            }
            var stream = client.GetStream();
            var configuration = new TConfiguration();
            var input = new TBinaryProtocol(new TStreamTransport(stream, null, configuration));
            var output = new TBinaryProtocol(new TStreamTransport(null, stream, configuration));
            var version = Application.version;
            _client = client;
            _output = output;
            new Thread(() => Receive(client, input, output, version)) { IsBackground = true }.Start();
            return new ServerConnectionResult();
        }

        public void SendChatMessage(string message)
        {
            if (_output != null)
            {
                Send(_output, thrift.Action.CHAT_MESSAGE, p => new ChatMessage { Message = message }.Write(p));
            }
        }

        private void Close()
        {
            if (_client != null)
            {
                _client.Dispose();
                _client = null;
                _output = null;
            }
        }

        private void Receive(TcpClient client, TProtocol input, TProtocol output, string version)
        {
            try
            {
                while (true)
                {
                    input.Transport.ResetMessageSizeAndConsumedBytes();
                    var action = (thrift.Action)input.ReadI32Async().GetAwaiter().GetResult();
                    if (action == thrift.Action.PING)
                    {
                        Send(output, thrift.Action.PING, p => p.WriteStringAsync(version).GetAwaiter().GetResult());
                    }
                    else if (action == thrift.Action.CHAT_MESSAGE)
                    {
                        var chatMessage = new ChatMessage();
                        chatMessage.Read(input);
                        Engine.Post(() =>
                        {
                            var handler = OnChatMessageRecive;
                            if (handler != null)
                            {
                                handler(chatMessage);
                            }
                        });
                    }
                    else
                    {
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Log("Chat connection closed: " + e.Message);
            }
            client.Dispose();
        }

        private static void Send(TProtocol output, thrift.Action action, System.Action<TProtocol> writePayload)
        {
            lock (output)
            {
                try
                {
                    output.WriteI32Async((int)action).GetAwaiter().GetResult();
                    writePayload(output);
                    output.Transport.FlushAsync(default).GetAwaiter().GetResult();
                }
                catch (Exception e)
                {
                    Debug.Log("Chat send failed: " + e.Message);
                }
            }
        }
    }
}
