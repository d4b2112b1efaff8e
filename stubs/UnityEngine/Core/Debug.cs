// Stand-in for Unity's Debug: log lines go to standard output; the lines drawn (shown for the frame in Unity's scene view)
// are only counted, frame by frame.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        internal static int lines;

        static Debug()
        {
            Engine.frameStarted += () => lines = 0;
        }

        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// The context is ignored here, unlike Unity, which links the console entry to that object.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        /// <summary>
        /// Does nothing in this stub, whereas Unity pauses the editor.
        /// </summary>
        public static void Break() { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { lines++; }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { lines++; }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { lines++; }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { lines++; }
    }
}
