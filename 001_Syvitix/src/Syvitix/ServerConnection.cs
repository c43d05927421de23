/*
 * Keeps one TCP connection to the chat server. Connect opens it with a 5-second limit, wraps the
 * stream in separate Thrift binary protocols for reading and writing, and starts a background
 * thread. That thread reads messages until the link fails or an unknown op code arrives. Incoming
 * chat lines go through a dispatcher object so OnChatMessageRecive fires on Unity's main thread,
 * while pings are answered straight from the reading thread. Writes from both threads go through
 * Send, whose lock keeps one message's op code and payload from interleaving with another's.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using thrift;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport.Client;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Syvitix
{
    /// <summary>
    /// TCP client of the chat server (Host, Port). Each message is its op code (thrift.Action,
    /// i32) then the payload, in Thrift's binary protocol: PING from the server, answered by PING +
    /// version string; CHAT_MESSAGE + ChatMessage both ways (the server names the sender).
    /// </summary>
    public class ServerConnection
    {
        private const int ConnectTimeoutMilliseconds = 5000;

        public static readonly ServerConnection Instance = new ServerConnection();

        /// <summary>
        /// The chat server's address.
        /// </summary>
        public static string Host = "chat.example";
        public static int Port = 5476;

        private TcpClient _client;
        private TProtocol _output;
        private ServerConnectionDispatcher _dispatcher;

        public event System.Action<ChatMessage> OnChatMessageRecive;

        public ServerConnectionResult Connect()
        {
            // A repeated Connect drops the previous client first; disposing it makes that
            // connection's reading thread fail its read and exit.
            Close();
            var client = new TcpClient();
            try
            {
                // A timeout is turned into an exception so it takes the same catch as a socket
                // failure; GetBaseException unwraps the AggregateException that Wait throws.
                if (!client.ConnectAsync(Host, Port).Wait(ConnectTimeoutMilliseconds))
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
            // One stream, two transports: input only reads and output only writes, and both share
            // one configuration.
            var input = new TBinaryProtocol(new TStreamTransport(stream, null, configuration));
            var output = new TBinaryProtocol(new TStreamTransport(null, stream, configuration));
            // Read here, on the main thread, because Unity's API can't be called from the reading
            // thread.
            var version = Application.version;
            // The dispatcher is created once and survives scene loads; creating it needs Connect
            // to run on the main thread.
            if (_dispatcher == null)
            {
                var dispatcherObject = new GameObject(typeof(ServerConnectionDispatcher).Name);
                Object.DontDestroyOnLoad(dispatcherObject);
                _dispatcher = dispatcherObject.AddComponent<ServerConnectionDispatcher>();
            }
            _client = client;
            _output = output;
            new Thread(() => Receive(client, input, output, version)) { IsBackground = true }.Start();
            return new ServerConnectionResult();
        }

        public void SendChatMessage(string message)
        {
            if (_output != null)
            {
                // Name stays null and so is not written, because ChatMessage.Write skips null
                // fields. Nothing is sent before a connection exists.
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
                    // Thrift counts bytes read against the configured maximum message size;
                    // resetting per message keeps that count from growing over the connection's
                    // lifetime.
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
                        // The dispatcher runs handlers on the main thread. The handler is copied
                        // first, so an unsubscribe between the check and the call can't leave it
                        // null.
                        _dispatcher.Post(() =>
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
                        // An unknown op code leaves the payload length unknown, so reading stops
                        // and the client is closed.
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
                    // Send failures are only logged; the caller learns nothing of them.
                    Debug.Log("Chat send failed: " + e.Message);
                }
            }
        }
    }
}
