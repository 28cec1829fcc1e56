// Stand-in for Unity's engine: Debug (the console log, written to standard output).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message == null ? "Null" : message.ToString());
        }

        public static void LogError(object message)
        {
            Console.WriteLine(message == null ? "Null" : message.ToString());
        }
    }
}
