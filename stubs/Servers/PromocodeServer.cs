// Stands in for the promo-code server that SettingsSceneComponent posts {AppId, Code} to
// (http://promocode.example/api/promocode/activate); answers {Status, PromoId} by PromocodeResponseStatus name.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Servers
{
    public class PromocodeServer : HttpServer
    {
        private readonly Dictionary<string, string> _codes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "STANDINDOG", "HeroNameDog" },
            { "STANDINFROG", "HeroNameFrog" },
            { "STANDINWORM", "HeroNameWorm" }
        };
        private readonly HashSet<string> _activated = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        protected override string Handle(string method, string path, string body)
        {
            if (method != "POST" || path != "/api/promocode/activate")
            {
                return null;
            }

            string code = null;
            try
            {
                using (var request = JsonDocument.Parse(body))
                {
                    code = request.RootElement.GetProperty("Code").GetString();
                }
            }
            catch (Exception)
            {
            }

            string status = "ERROR", promoId = null;
            lock (_activated)
            {
                if (code != null && _codes.TryGetValue(code, out promoId))
                {
                    status = _activated.Add(code) ? "SUCCESS" : "ALLREADY_GRABBED";
                }
            }
            return JsonSerializer.Serialize(new Dictionary<string, string> { { "Status", status }, { "PromoId", status == "SUCCESS" ? promoId : null } });
        }
    }
}
