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
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private volatile bool _done;
        private byte[] _bytes = new byte[0];
        private string _error;
        private Texture2D _texture;

        public WWW(string url) : this(url, (byte[])null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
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
                // Counted as in flight until the player loop has had a frame to see the answer.
                Engine.Post(() => Interlocked.Decrement(ref Engine.RequestsInFlight));
            }
        }

        public bool isDone { get { return _done; } }
        public string error { get { return _done ? _error : null; } }
        public byte[] bytes { get { return _done ? _bytes : new byte[0]; } }
        public string text { get { return _done ? Encoding.UTF8.GetString(_bytes) : ""; } }
        public Texture2D texture
        {
            get
            {
                if (_texture == null) { _texture = new Texture2D(2, 2); _texture.LoadImage(bytes); }
                return _texture;
            }
        }
        public override bool keepWaiting { get { return !_done; } }
        /// <summary>
        /// Does nothing here; Unity's Dispose aborts the request and frees it.
        /// </summary>
        public void Dispose() { }
    }
}
