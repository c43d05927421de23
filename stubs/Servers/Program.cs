// Starts every local stand-in server on 127.0.0.1, on the ports of SYVITIX_HOSTS (name=port;...) or the defaults.
using System;
using System.Threading;

namespace Servers
{
    public static class Program
    {
        public const int ScoreEchoPort = 5789;

        public static int PortOf(string host, int defaultPort)
        {
            string hosts = Environment.GetEnvironmentVariable("SYVITIX_HOSTS") ?? "";
            foreach (var entry in hosts.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                var pair = entry.Split('=');
                int port;
                if (pair.Length == 2 && pair[0].Trim().Equals(host, StringComparison.OrdinalIgnoreCase) && int.TryParse(pair[1], out port))
                {
                    return port;
                }
            }
            return defaultPort;
        }

        public static void Main()
        {
            var servers = new (string Host, int Port, HttpServer Server)[]
            {
                ("purchasevalidation.example", 5473, new PurchaseValidationServer()),
                ("promocode.example", 5474, new PromocodeServer()),
                ("time.example", 5475, new TimeServer()),
                ("localhost", ScoreEchoPort, new ScoreEchoServer())
            };
            foreach (var entry in servers)
            {
                int port = PortOf(entry.Host, entry.Port);
                entry.Server.Start(port);
                Console.WriteLine("{0} ({1}) on http://127.0.0.1:{2}/", entry.Server.GetType().Name, entry.Host, port);
            }
            var chat = new ChatServer();
            int chatPort = PortOf("chat.example", 5476);
            chat.Start(chatPort);
            Console.WriteLine("ChatServer (chat.example) on tcp://127.0.0.1:{0}", chatPort);

            var exit = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; exit.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => exit.Set();
            Console.WriteLine("Servers running; Ctrl+C stops them.");
            exit.WaitOne();
            foreach (var entry in servers)
            {
                entry.Server.Stop();
            }
            chat.Stop();
        }
    }
}
