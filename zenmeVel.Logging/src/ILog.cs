using System;
using System.Collections.Generic;

namespace zenmeVel.Logging
{
    /// <summary>
    /// Implemented by writers whose Write method matches the Log delegate, so it can be attached to
    /// logger events.
    /// </summary>
    interface ILog
    {
        /// <summary>
        /// Writes the specified message - Will be called when a logmessage of the corrospoding type is invoked
        /// </summary>
        /// <param name="message">The message.</param>
        void Write(string message, Exception exception, Level level, Stack<ILoggerInterface> stack);
    }
}
