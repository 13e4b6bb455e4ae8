/*
 * Defines a logger that takes messages at four severity levels, with or without an exception,
 * raises one event per level, and can subscribe itself to another logger's events from a threshold
 * upward.
 */
using System;

namespace zenmeVel.Logging
{
    public interface ILoggerInterface
    {
        void LogInfo(string message);
        void LogInfo(string message, Exception exception);

        void LogWarning(string message);
        void LogWarning(string message, Exception exception);

        void LogError(string message);
        void LogError(string message, Exception exception);

        void LogFatal(string message);
        void LogFatal(string message, Exception exception);

        void HookInLogger(ILoggerInterface logger, Level threshold = Level.Info);

        Guid Id { get; }

        event Log InfoLogger;
        event Log WarningLogger;
        event Log ErrorLogger;
        event Log FatalLogger;
    }
}
