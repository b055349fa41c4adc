// Stand-in for UnityEngine.Debug: log messages go to the console (the host prints the game's log).
using System;

namespace UnityEngine
{
    public static partial class Debug
    {
        public static event Action<LogType, string> MessageLogged;

        static void Write(LogType type, object message)
        {
            var text = message?.ToString() ?? "Null";
            MessageLogged?.Invoke(type, text);
            Application.RaiseLog(text, message is Exception e ? e.StackTrace ?? "" : "", type);
            Console.Error.WriteLine(type == LogType.Log ? text : $"[{type}] {text}");
        }

        public static void Log(object message) => Write(LogType.Log, message);
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);
        public static void LogException(Exception exception, Object context) => Write(LogType.Exception, exception);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        /// <summary>
        /// DrawLine and DrawRay draw nothing in this stub, unlike Unity, which shows the lines in
        /// the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f) { }
        /// <summary>
        /// Does nothing here, unlike Unity, which pauses the editor.
        /// </summary>
        public static void Break() { }
        /// <summary>
        /// Always false here, while Unity returns true in the editor.
        /// </summary>
        public static bool isDebugBuild => false;
        public static void LogAssertion(object message) => Write(LogType.Assert, message);
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }
}
