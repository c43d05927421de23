/*
 * Wraps one Unity WWW request that the caller polls through MoveNext until it finishes, then reads
 * Error or Text. The constructor picks the method: POST sends the data as a UTF-8 body, and GET
 * appends it as a query string. In both cases the Content-Type header comes from the data type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace WWWJC
{
    /// <summary>
    /// An HTTP request over WWW, driven like a coroutine: MoveNext is true while it is in flight,
    /// then Error or Text is set.
    /// </summary>
    public class JcHTTP : IDisposable
    {
        /// <summary>
        /// Indexed by the numeric value of JcHTTPDataType, so the entries must stay in that enum's
        /// order; a value past the last entry throws in the constructor.
        /// </summary>
        private static readonly string[] ContentTypes = { "text/plain", "text/plain", "application/json", "application/javascript", "application/xml", "text/xml", "text/html" };

        private WWW _www;

        public string Error { get; private set; }
        public string Text { get; private set; }

        public JcHTTP(string url, string data, JcHTTPDataType dataType, JcHTTPRequestType requestType)
        {
            var headers = new Dictionary<string, string>();
            headers.Add("Content-Type", ContentTypes[(int)dataType]);
            if (requestType == JcHTTPRequestType.POST)
            {
                _www = new WWW(url, Encoding.UTF8.GetBytes(data ?? string.Empty), headers);
            }
            else
            {
                // For a GET with data "a=1", the URL becomes url?a=1; null or empty data leaves
                // the URL as it is.
                _www = new WWW(string.IsNullOrEmpty(data) ? url : url + "?" + data, null, headers);
            }
        }

        public bool MoveNext()
        {
            if (!_www.isDone)
            {
                return true;
            }

            Error = _www.error;
            // Text stays null when the request failed, so callers read Error first.
            Text = string.IsNullOrEmpty(Error) ? _www.text : null;
            return false;
        }

        public void Dispose()
        {
            _www.Dispose();
        }
    }
}
