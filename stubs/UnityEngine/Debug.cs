// Stand-in for Unity's engine (not Unity's code): the log goes to the console, and to whoever listens.
using System;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>Every message with its type; the console writer is the first listener.</summary>
        public static event Action<string, LogType> Logged;

        static Debug()
        {
            Logged += (m, t) =>
            {
                if (t == LogType.Log) Console.WriteLine(m);
                else Console.Error.WriteLine(t + ": " + m);
            };
        }

        private static void Write(object message, LogType type)
        {
            var h = Logged;
            if (h != null) h(message == null ? "Null" : message.ToString(), type);
        }

        public static void Log(object message) { Write(message, LogType.Log); }
        /// <summary>
        /// The context object is ignored here; Unity uses it to point the log entry at that object.
        /// </summary>
        public static void Log(object message, Object context) { Write(message, LogType.Log); }
        public static void LogFormat(string format, params object[] args) { Write(string.Format(format, args), LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogWarning(object message, Object context) { Write(message, LogType.Warning); }
        public static void LogWarningFormat(string format, params object[] args) { Write(string.Format(format, args), LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }
        public static void LogError(object message, Object context) { Write(message, LogType.Error); }
        public static void LogErrorFormat(string format, params object[] args) { Write(string.Format(format, args), LogType.Error); }
        public static void LogException(Exception exception) { Write(exception, LogType.Exception); }
        public static void LogException(Exception exception, Object context) { Write(exception, LogType.Exception); }
    }
}
