using System;
using System.Collections;
using System.Globalization;

namespace Syvitix.Assets.Code.Util.TimeUtil
{
    /// <summary>
    /// Asks the time server for the current time; yield it, then read Error (empty when it worked)
    /// and DateTimeServer. The server's host name is mapped to this machine by the engine's host
    /// map (time.example).
    /// </summary>
    public class WWWDateTime : IEnumerator, IDisposable
    {
        public const string TimeServerUrl = "http://time.example/time";

        private UnityEngine.WWW _www;

        public string Error { get; private set; }
        public DateTime DateTimeServer { get; private set; }

        public bool MoveNext()
        {
            if (_www == null)
            {
                _www = new UnityEngine.WWW(TimeServerUrl);
            }

            if (!_www.isDone)
            {
                return true;
            }

            Error = _www.error;
            DateTime serverTime;
            if (string.IsNullOrEmpty(Error))
            {
                if (DateTime.TryParse(_www.text.Trim(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out serverTime))
                {
                    DateTimeServer = serverTime.ToLocalTime();
                }
                else
                {
                    Error = "Bad server time: " + _www.text;
                }
            }
            return false;
        }

        public void Reset()
        {
        }

        public object Current { get { return null; } }

        public void Dispose()
        {
            if (_www != null)
            {
                _www.Dispose();
            }
        }
    }
}
