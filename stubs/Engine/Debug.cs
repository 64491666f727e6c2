// Stand-in for Unity's Debug (engine; not rebuilt): messages go to Host.Output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Host.Output?.Invoke(message?.ToString() ?? "Null");
        /// <summary>
        /// Unity keeps severity as a log type; this stub adds a text prefix instead.
        /// </summary>
        public static void LogWarning(object message) => Host.Output?.Invoke("Warning: " + (message?.ToString() ?? "Null"));
        public static void LogError(object message) => Host.Output?.Invoke("Error: " + (message?.ToString() ?? "Null"));
        public static void LogException(Exception exception) => Host.Output?.Invoke("Error: " + exception);
    }
}
