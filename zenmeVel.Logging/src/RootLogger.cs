/*
 * Provides one process-wide logger named rootLogger, reached through GetRootLogger or through
 * static shortcuts that each forward to the instance with a new stack. Other loggers can hook into
 * it, and XMLLogWriter checks for it on top of the stack.
 */
using System;

namespace zenmeVel.Logging
{
    public class RootLogger : Logger
    {
        private RootLogger() : base("rootLogger") { }

        public static RootLogger GetRootLogger()
        {
            return SingeltonSupporter.instance;
        }

        public static void Info(string message, Exception exception)
        {
            GetRootLogger().LogInfo(message, exception);
        }

        public static void Info(string message)
        {
            GetRootLogger().LogInfo(message, null);
        }

        public static void Warning(string message, Exception exception)
        {
            GetRootLogger().LogWarning(message, exception);
        }

        public static void Warning(string message)
        {
            GetRootLogger().LogWarning(message, null);
        }

        public static void Error(string message, Exception exception)
        {
            GetRootLogger().LogError(message, exception);
        }

        public static void Error(string message)
        {
            GetRootLogger().LogError(message, null);
        }

        public static void Fatal(string message, Exception exception)
        {
            GetRootLogger().LogFatal(message, exception);
        }

        public static void Fatal(string message)
        {
            GetRootLogger().LogFatal(message, null);
        }

        /// <summary>
        /// The explicit static constructor delays creating the instance until GetRootLogger is
        /// first used, and runtime type initialization makes that happen once.
        /// </summary>
        class SingeltonSupporter
        {
            static SingeltonSupporter() {}
            internal static readonly RootLogger instance = new RootLogger();
        }
    }
}
