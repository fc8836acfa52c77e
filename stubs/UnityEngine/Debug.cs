// Stand-in for the engine's Debug: log lines go to standard error, so that standard output keeps
// what the host prints.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(string level, object message)
        {
            Console.Error.WriteLine("[" + level + "] " + message);
        }

        public static void Log(object message)
        {
            Write("log", message);
        }

        public static void LogWarning(object message)
        {
            Write("warning", message);
        }

        public static void LogError(object message)
        {
            Write("error", message);
        }

        public static void LogException(Exception exception)
        {
            Write("exception", exception);
        }
    }
}
