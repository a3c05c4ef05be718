// Stand-in for the Unity engine: Debug (lines go to Engine.Log; drawing does nothing).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static string Text(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) => Engine.Write(Text(message));

        public static void LogWarning(object message) => Engine.Write("warning: " + Text(message));

        public static void LogError(object message) => Engine.Write("error: " + Text(message));

        /// <summary>One line: "exception: Type: message (at Class.Method)".</summary>
        public static void LogException(Exception exception)
        {
            // One line with no stack trace, unlike Unity, which logs the trace.
            string where = exception.TargetSite == null ? "" : " (at " + exception.TargetSite.DeclaringType?.Name + "." + exception.TargetSite.Name + ")";
            string msg = (exception.Message ?? "").Replace("\r", " ").Replace("\n", " ");
            Engine.Write("exception: " + exception.GetType().Name + ": " + msg + where);
        }

        /// <summary>
        /// Does nothing, unlike Unity's pause.
        /// </summary>
        public static void Break()
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }
    }
}
