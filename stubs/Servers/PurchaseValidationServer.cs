// Stands in for the purchase-validation server that 002_CalreBex's JcPurchaseValidationService calls
// (POST /purchasestatus/google|apple). Every purchase is unpaid unless a test records it with RecordPaid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Servers
{
    public class PurchaseValidationServer : HttpServer
    {
        public const string ErrorRequestEncrypt = "ERROR_REQUEST_ENCRYPT";
        public const string StatusPaid = "PAID";
        public const string StatusNotPaid = "NOT_PAID";

        private readonly RSA _rsa = RSA.Create();
        private readonly string _id;
        private readonly string _aesKeyB64;
        private readonly string _aesIVB64;
        private readonly HashSet<string> _paid = new HashSet<string>();

        public PurchaseValidationServer()
        {
            _rsa.ImportFromPem(ReadResource("PurchaseValidationPrivateKey.pem"));
            using (var settings = JsonDocument.Parse(ReadResource("JcPurchaseValidationSettings.json")))
            {
                _id = settings.RootElement.GetProperty("Id").GetString();
                _aesKeyB64 = settings.RootElement.GetProperty("AESKeyB64").GetString();
                _aesIVB64 = settings.RootElement.GetProperty("AESIVB64").GetString();
            }
        }

        /// <summary>Test hook: the product id (Google) or receipt (Apple) counts as paid from now on.</summary>
        public void RecordPaid(string productIdOrReceipt)
        {
            lock (_paid)
            {
                _paid.Add(productIdOrReceipt);
            }
        }

        protected override string Handle(string method, string path, string body)
        {
            bool google = path == "/purchasestatus/google";
            if (method != "POST" || (!google && path != "/purchasestatus/apple"))
            {
                return null;
            }

            string deviceId, key, sku;
            try
            {
                using (var request = JsonDocument.Parse(DecryptRequest(body)))
                {
                    var root = request.RootElement;
                    deviceId = root.GetProperty("deviceId").GetString();
                    key = root.GetProperty(google ? "productId" : "receiptData").GetString();
                    sku = google ? key : "";
                }
                if (string.IsNullOrEmpty(deviceId) || key == null)
                {
                    return ErrorRequestEncrypt;
                }
            }
            catch (Exception)
            {
                return ErrorRequestEncrypt;
            }

            bool paid;
            lock (_paid)
            {
                paid = _paid.Contains(key);
            }
            string json = JsonSerializer.Serialize(new Dictionary<string, string> { { "purchaseStatus", paid ? StatusPaid : StatusNotPaid }, { "sku", sku } });
            return EncryptResponse(json, deviceId);
        }

        private string DecryptRequest(string body)
        {
            if (!body.StartsWith(_id, StringComparison.Ordinal))
            {
                throw new CryptographicException("no publisher id");
            }
            byte[] data = Convert.FromBase64String(body.Substring(_id.Length));
            int block = _rsa.KeySize / 8;
            if (data.Length == 0 || data.Length % block != 0)
            {
                throw new CryptographicException("bad length");
            }
            var plain = new MemoryStream();
            for (int i = 0; i < data.Length; i += block)
            {
                byte[] part = _rsa.Decrypt(new ArraySegment<byte>(data, i, block).ToArray(), RSAEncryptionPadding.Pkcs1);
                plain.Write(part, 0, part.Length);
            }
            return Encoding.UTF8.GetString(plain.ToArray());
        }

        private string EncryptResponse(string json, string deviceId)
        {
            string shared = Encoding.UTF8.GetString(Convert.FromBase64String(_aesKeyB64));
            var key = new char[shared.Length];
            for (int i = 0; i < shared.Length; i++)
            {
                key[i] = (char)(shared[i] ^ deviceId[i % deviceId.Length]);
            }
            using (var aes = Aes.Create())
            {
                aes.Key = Encoding.UTF8.GetBytes(key);
                byte[] plain = Encoding.UTF8.GetBytes(json);
                return Convert.ToBase64String(aes.EncryptCbc(plain, Convert.FromBase64String(_aesIVB64), PaddingMode.PKCS7));
            }
        }

        private static string ReadResource(string name)
        {
            using (var reader = new StreamReader(typeof(PurchaseValidationServer).Assembly.GetManifestResourceStream(name)))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
