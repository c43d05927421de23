// The engine stand-in's one setting for the network: host names the code names (*.example) are mapped to ports on this machine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class HostMap
    {
        private static readonly Dictionary<string, int> Map = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            { "purchasevalidation.example", 5473 }, { "promocode.example", 5474 }, { "time.example", 5475 }, { "chat.example", 5476 }
        };

        static HostMap()
        {
            var env = Environment.GetEnvironmentVariable("SYVITIX_HOSTS");
            if (string.IsNullOrEmpty(env)) return;
            foreach (var pair in env.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var kv = pair.Split('=');
                if (kv.Length == 2) Map[kv[0].Trim()] = int.Parse(kv[1]);
            }
        }

        /// <summary>The local port a mapped host name stands for; the host map's defaults, or SYVITIX_HOSTS (name=port;name2=port2).</summary>
        public static int Port(string host) { return Map[host]; }
        public static void Set(string host, int port) { Map[host] = port; }

        /// <summary>Rewrites a URL whose host is mapped to 127.0.0.1 and the mapped port; other URLs stay as they are.</summary>
        public static string Resolve(string url)
        {
            Uri uri;
            int port;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || !Map.TryGetValue(uri.Host, out port)) return url;
            return new UriBuilder(uri) { Host = "127.0.0.1", Port = port }.Uri.ToString();
        }
    }
}
