// Stand-in for Unity's Debug and its logger: writes to the console, honouring logger.logEnabled and filterLogType.
using System;

namespace UnityEngine
{
    public interface ILogger
    {
        bool logEnabled { get; set; }
        LogType filterLogType { get; set; }
    }

    public class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;
        public LogType filterLogType { get; set; } = LogType.Log;
        internal bool Allows(LogType type)
        {
            if (!logEnabled) return false;
            return type == LogType.Exception || (filterLogType != LogType.Exception && type <= filterLogType);
        }
    }

    public static class Debug
    {
        private static readonly Logger _logger = new Logger();
        public static ILogger logger { get { return _logger; } }

        private static void Write(LogType type, object message)
        {
            if (!_logger.Allows(type)) return;
            var text = "[" + type + "] " + message;
            // Instead of going to Unity's console, each message becomes one console line tagged
            // with its type, on standard error unless it is a plain log.
            if (type == LogType.Log) Console.WriteLine(text); else Console.Error.WriteLine(text);
        }
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
    }
}
