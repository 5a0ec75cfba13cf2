// Stand-in for the Unity engine (UnityEngine): Debug, the log written to the console (stdout), and LogType.
// Plain replacement, not the engine.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unity's LogType also has Assert = 1, which is absent here.
    /// </summary>
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        static readonly object s_lock = new object();

        static void Write(LogType type, string text, string stack)
        {
            lock (s_lock)
            {
                Console.WriteLine((type == LogType.Log ? text : "[" + type + "] " + text) + (type == LogType.Exception ? "\n" + stack : ""));
                Application.RaiseLog(text, stack ?? "", type);
            }
        }

        public static void Log(object message) { Write(LogType.Log, message?.ToString() ?? "Null", null); }
        public static void LogWarning(object message) { Write(LogType.Warning, message?.ToString() ?? "Null", null); }
        public static void LogError(object message) { Write(LogType.Error, message?.ToString() ?? "Null", null); }
        public static void LogException(Exception e) { Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
    }
}
