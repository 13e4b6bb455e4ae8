/*
 * Routes log calls to subscribed writers and to other loggers through per-level multicast
 * delegates. Each public LogX call starts a new stack, and the private overload pushes this logger
 * onto it and invokes the matching delegate. HookInLogger subscribes this logger to another
 * logger's events, so a call on the source reaches this logger's handlers with the same stack, and
 * this logger pushes itself again. The stack therefore holds the chain of loggers, with the origin
 * at the bottom and the current logger on top.
 */
using System;
using System.Collections.Generic;

namespace zenmeVel.Logging
{
    /// <summary>
    /// Signature shared by writers and forwarding handlers; stack holds the loggers the message has
    /// passed through, the most recent on top.
    /// </summary>
    public delegate void Log(string message, Exception exception, Level level, Stack<ILoggerInterface> stack);
    public class Logger : ILoggerInterface
    {

        private Log infoLogger;
        private Log warningLogger;
        private Log errorLogger;
        private Log fatalLogger;

        private string name = "logger";
        private Guid id = Guid.NewGuid();
        
        public Logger(string name)
        {
            // Null and empty names are both rejected with ArgumentNullException.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException();
            }

            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }

        public Guid Id
        {
            get { return id; }
        }

        /// <summary>
        /// Pushes this logger before raising the event, so subscribers see it on top of the stack;
        /// nothing is raised when there are no subscribers.
        /// </summary>
        private void LogError(string message, Exception exception, Stack<ILoggerInterface> stack)
        {
            stack.Push(this);
            if (errorLogger != null)
                errorLogger(message, exception, Level.Error, stack);
        }

        public void LogError(string message, Exception exception)
        {
            // Starts a new, empty stack, so this logger becomes its bottom entry.
            LogError(message, exception, new Stack<ILoggerInterface>());
        }

        private void LogFatal(string message, Exception exception, Stack<ILoggerInterface> stack)
        {
            stack.Push(this);
            if (fatalLogger != null)
                fatalLogger(message, exception, Level.Fatal, stack);
        }

        public void LogFatal(string message, Exception exception)
        {
            LogFatal(message, exception, new Stack<ILoggerInterface>());
        }

        private void LogInfo(string message, Exception exception, Stack<ILoggerInterface> stack)
        {
            stack.Push(this);
            if (infoLogger != null)
                infoLogger(message, exception, Level.Info, stack);
        }

        public void LogInfo(string message, Exception exception)
        {
            LogInfo(message, exception, new Stack<ILoggerInterface>());
        }

        private void LogWarning(string message, Exception exception, Stack<ILoggerInterface> stack)
        {
            stack.Push(this);
            if (warningLogger != null)
                warningLogger(message, exception, Level.Warning, stack);
        }

        public void LogWarning(string message, Exception exception)
        {
            LogWarning(message, exception, new Stack<ILoggerInterface>());
        }

        #region ILoggerInterface Members

        public void LogError(string message)
        {
            LogError(message, null);
        }

        public void LogFatal(string message)
        {
            LogFatal(message, null);
        }

        public void LogInfo(string message)
        {
            LogInfo(message, null);
        }

        public void LogWarning(string message)
        {
            LogWarning(message, null);
        }

        public event Log InfoLogger
        {
            add { infoLogger += value; }
            remove { infoLogger -= value; }
        }

        public event Log WarningLogger
        {
            add { warningLogger += value; }
            remove { warningLogger -= value; }
        }

        public event Log ErrorLogger
        {
            add { errorLogger += value; }
            remove { errorLogger -= value; }
        }

        public event Log FatalLogger
        {
            add { fatalLogger += value; }
            remove { fatalLogger -= value; }
        }

        /// <summary>
        /// Subscribes this logger to the given logger's events at the threshold and every higher
        /// level. For example, Warning hooks Warning, Error and Fatal but not Info, and None hooks
        /// nothing because it compares above Fatal. Calling this twice adds every handler twice, so
        /// each message is forwarded twice. Hooks must not form a cycle, because forwarding would
        /// then recurse without end.
        /// </summary>
        public void HookInLogger(ILoggerInterface logger, Level threshold = Level.Info)
        {
            if (threshold <= Level.Info)
                logger.InfoLogger += new Log(logger_InfoLogger);
            if (threshold <= Level.Warning)
                logger.WarningLogger += new Log(logger_WarningLogger);
            if (threshold <= Level.Error)
                logger.ErrorLogger += new Log(logger_ErrorLogger);
            if (threshold <= Level.Fatal)
                logger.FatalLogger += new Log(logger_FatalLogger);
        }

        /// <summary>
        /// Passes on the incoming stack rather than a new one, so the chain keeps growing; the
        /// level argument is not used because each handler is tied to one level.
        /// </summary>
        void logger_FatalLogger(string message, Exception exception, Level level, Stack<ILoggerInterface> stack)
        {
            LogFatal(message, exception, stack);
        }

        void logger_ErrorLogger(string message, Exception exception, Level level, Stack<ILoggerInterface> stack)
        {
            LogError(message, exception, stack);
        }

        void logger_WarningLogger(string message, Exception exception, Level level, Stack<ILoggerInterface> stack)
        {
            LogWarning(message, exception, stack);
        }

        void logger_InfoLogger(string message, Exception exception, Level level, Stack<ILoggerInterface> stack)
        {
            LogInfo(message, exception, stack);
        }

        /// <summary>
        /// Removes one subscription of writer from each level; a level where writer is not
        /// subscribed is left unchanged.
        /// </summary>
        public void RemoveWriterFromAllLogEvents(Log writer)
        {
            infoLogger -= writer;
            warningLogger -= writer;
            errorLogger -= writer;
            fatalLogger -= writer;
        }

        /// <summary>
        /// A writer added twice receives every message twice.
        /// </summary>
        public void AddWriterToAllLogEvents(Log writer)
        {
            infoLogger += writer;
            warningLogger += writer;
            errorLogger += writer;
            fatalLogger += writer;
        }

        #endregion
    }
}
