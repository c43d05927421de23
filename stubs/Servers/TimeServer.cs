// Stands in for the time server the game syncs its clock with: GET /time answers the current UTC time ("o" format).
using System;
using System.Globalization;

namespace Servers
{
    public class TimeServer : HttpServer
    {
        protected override string Handle(string method, string path, string body)
        {
            return method == "GET" && path == "/time" ? DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture) : null;
        }
    }
}
