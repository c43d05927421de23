// Stand-in for Unity's WWW: real HTTP through HttpClient (mapped hosts go to this machine, see HostMap), file:// from disk.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { _fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public byte[] data { get { return new FormUrlEncodedContent(_fields).ReadAsByteArrayAsync().Result; } }
        public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private volatile bool _done;
        private byte[] _bytes = new byte[0];
        private string _error;
        private Texture2D _texture;

        public WWW(string url) : this(url, (byte[])null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                var path = url.Substring("file://".Length);
                if (File.Exists(path)) _bytes = File.ReadAllBytes(path); else _error = "Couldn't open file " + path;
                _done = true;
                return;
            }
            Interlocked.Increment(ref Engine.RequestsInFlight);
            Task.Run(() => Send(HostMap.Resolve(url), postData, headers));
        }

        private async Task Send(string target, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, target);
                string contentType = null;
                if (headers != null)
                    foreach (var h in headers)
                        if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
                        else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
                }
                using (var response = await Client.SendAsync(request))
                {
                    _bytes = await response.Content.ReadAsByteArrayAsync();
                    var headersOut = new Dictionary<string, string>();
                    foreach (var h in response.Headers) headersOut[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    responseHeaders = headersOut;
                    if ((int)response.StatusCode >= 400) _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                _error = e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host";
            }
            finally
            {
                _done = true;
                Interlocked.Decrement(ref Engine.RequestsInFlight);
            }
        }

        public string url { get; private set; }
        public bool isDone { get { return _done; } }
        public float progress { get { return _done ? 1f : 0f; } }
        public float uploadProgress { get { return _done ? 1f : 0f; } }
        public string error { get { return _done ? _error : null; } }
        public byte[] bytes { get { return _done ? _bytes : new byte[0]; } }
        public int bytesDownloaded { get { return bytes.Length; } }
        public string text { get { return _done ? Encoding.UTF8.GetString(_bytes) : ""; } }
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();
        public Texture2D texture
        {
            get
            {
                if (_texture == null) { _texture = new Texture2D(2, 2); _texture.LoadImage(bytes); }
                return _texture;
            }
        }
        public override bool keepWaiting { get { return !_done; } }
        public void Dispose() { }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
    }
}
