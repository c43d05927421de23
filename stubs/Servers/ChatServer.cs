// Stands in for the multiplayer chat server (chat.example, raw TCP): relays each chat message to every client and pings them.
// Wire (Thrift binary protocol): i32 op code of thrift.Action (PING = 0, CHAT_MESSAGE = 3), then the payload:
// PING to a client has none, a client's PING answer carries its game version (string);
// CHAT_MESSAGE carries struct { 1: string Name, 2: string Message }, Name set here to the sender's player name.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Thrift;
using Thrift.Protocol;
using Thrift.Protocol.Entities;
using Thrift.Protocol.Utilities;
using Thrift.Transport.Client;

namespace Servers
{
    public class ChatServer : IDisposable
    {
        private const int Ping = 0;
        private const int ChatMessage = 3;
        private const int PingMilliseconds = 5000;

        private readonly List<TProtocol> _outputs = new List<TProtocol>();
        private TcpListener _listener;
        private Timer _pingTimer;
        private int _players;

        public void Start(int port)
        {
            // It listens on the loopback address only, so unlike the multiplayer chat server it
            // stands for, only clients on this machine can connect.
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            _pingTimer = new Timer(_ => Broadcast(Ping, null, null), null, PingMilliseconds, PingMilliseconds);
            Task.Run(Accept);
        }

        public void Stop()
        {
            if (_listener != null)
            {
                _pingTimer.Dispose();
                _listener.Stop();
                _listener = null;
                lock (_outputs)
                {
                    foreach (var output in _outputs)
                    {
                        output.Transport.Close();
                    }
                    _outputs.Clear();
                }
            }
        }

        public void Dispose()
        {
            Stop();
        }

        private async Task Accept()
        {
            var listener = _listener;
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Serve(client));
            }
        }

        private async Task Serve(TcpClient client)
        {
            var stream = client.GetStream();
            TProtocol input = new TBinaryProtocol(new TStreamTransport(stream, null, new TConfiguration()));
            TProtocol output = new TBinaryProtocol(new TStreamTransport(null, stream, new TConfiguration()));
            var name = "Player " + Interlocked.Increment(ref _players);
            lock (_outputs)
            {
                _outputs.Add(output);
            }
            try
            {
                while (true)
                {
                    input.Transport.ResetMessageSizeAndConsumedBytes();
                    int action = await input.ReadI32Async();
                    if (action == Ping)
                    {
                        Console.WriteLine("ChatServer: {0} pong, version {1}", name, await input.ReadStringAsync());
                    }
                    else if (action == ChatMessage)
                    {
                        Broadcast(ChatMessage, name, await ReadMessage(input));
                    }
                    else
                    {
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
            lock (_outputs)
            {
                _outputs.Remove(output);
            }
            client.Dispose();
        }

        private static async Task<string> ReadMessage(TProtocol input)
        {
            string message = null;
            await input.ReadStructBeginAsync();
            for (var field = await input.ReadFieldBeginAsync(); field.Type != TType.Stop; field = await input.ReadFieldBeginAsync())
            {
                if (field.ID == 2 && field.Type == TType.String)
                {
                    message = await input.ReadStringAsync();
                }
                else
                {
                    await TProtocolUtil.SkipAsync(input, field.Type, default);
                }
                await input.ReadFieldEndAsync();
            }
            await input.ReadStructEndAsync();
            return message;
        }

        private void Broadcast(int action, string name, string message)
        {
            TProtocol[] outputs;
            lock (_outputs)
            {
                outputs = _outputs.ToArray();
            }
            foreach (var output in outputs)
            {
                lock (output)
                {
                    try
                    {
                        output.WriteI32Async(action).GetAwaiter().GetResult();
                        if (action == ChatMessage)
                        {
                            output.WriteStructBeginAsync(new TStruct("ChatMessage")).GetAwaiter().GetResult();
                            WriteString(output, "Name", 1, name);
                            WriteString(output, "Message", 2, message ?? "");
                            output.WriteFieldStopAsync().GetAwaiter().GetResult();
                            output.WriteStructEndAsync().GetAwaiter().GetResult();
                        }
                        output.Transport.FlushAsync(default).GetAwaiter().GetResult();
                    }
                    catch (Exception)
                    {
                        output.Transport.Close();
                    }
                }
            }
        }

        private static void WriteString(TProtocol output, string name, short id, string value)
        {
            output.WriteFieldBeginAsync(new TField(name, TType.String, id)).GetAwaiter().GetResult();
            output.WriteStringAsync(value).GetAwaiter().GetResult();
            output.WriteFieldEndAsync().GetAwaiter().GetResult();
        }
    }
}
