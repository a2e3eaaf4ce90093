// Stand-in for UnityEngine.Debug (Unity engine): logs go to standard error; errors and
// exceptions are also kept in PlayerLoop.Errors. Drawing calls draw nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Write("Log", message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { PlayerLoop.Errors.Add(Convert.ToString(message)); Write("Error", message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { PlayerLoop.Errors.Add(exception.ToString()); Write("Exception", exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        /// <summary>
        /// Unlike Unity, where Debug.Assert calls exist only in builds that define UNITY_ASSERTIONS
        /// and log an assertion entry, a failed assert here always runs and logs as an error.
        /// </summary>
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) LogError(message); }

        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }

        static void Write(string kind, object message)
        {
            Console.Error.WriteLine("[" + kind + "] " + message);
        }
    }
}
