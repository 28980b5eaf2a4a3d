// Stand-in for the Unity engine's Debug: messages go to standard output and to EngineHost.Log (no Unity code).
using System;

namespace UnityEngine
{
    public static class Debug
    {

        private static void Write(string prefix, object message)
        {
            string line = prefix + (message ?? "Null");
            EngineHost.Log.Add(line);
            Console.WriteLine(line);
        }

        public static void Log(object message) { Write("", message); }

        /// <summary>
        /// Every overload with a context drops it here; Unity attaches the context to the console
        /// entry so that selecting the message highlights that object.
        /// </summary>
        public static void Log(object message, Object context) { Write("", message); }

        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }

        public static void LogWarning(object message) { Write("Warning: ", message); }

        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }

        public static void LogWarningFormat(string format, params object[] args) { Write("Warning: ", string.Format(format, args)); }

        public static void LogWarningFormat(Object context, string format, params object[] args) { Write("Warning: ", string.Format(format, args)); }

        public static void LogError(object message) { Write("Error: ", message); }

        public static void LogError(object message, Object context) { Write("Error: ", message); }

        public static void LogErrorFormat(string format, params object[] args) { Write("Error: ", string.Format(format, args)); }

        public static void LogErrorFormat(Object context, string format, params object[] args) { Write("Error: ", string.Format(format, args)); }

        public static void LogException(Exception exception)
        {
            EngineHost.ReportException(exception);
            Write("Exception: ", exception);
        }
    }
}
