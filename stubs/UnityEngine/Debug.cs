// Stand-in for the engine's Debug: the log goes to the console; scene-view lines have no screen here.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        private static string Text(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) { Console.Out.WriteLine("[Log] " + Text(message)); }
        public static void LogWarning(object message) { Console.Out.WriteLine("[Warning] " + Text(message)); }
        public static void LogError(object message) { Console.Out.WriteLine("[Error] " + Text(message)); }
        public static void LogException(Exception exception) { Console.Out.WriteLine("[Error] " + exception); }

        // The engine draws these in the editor's scene view only; a player build (this) shows nothing.
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
    }
}
