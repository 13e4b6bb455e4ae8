/*
 * Writes log messages to the console and colours them by level: yellow for Warning, dark red for
 * Error, red for Fatal, and the default colour otherwise. After the message it prints the
 * exception text built by WriteException, indented with tabs by nesting depth. A per-instance lock
 * keeps one call's output together. Any exception thrown while writing is swallowed.
 */
using System;
using System.Collections.Generic;

namespace zenmeVel.Logging
{
    public class ConsoleLogWriter : ILog
    {
        private object lockObject = new object();

        #region ILog Members

        public void Write(string message, Exception exception, Level level, Stack<ILoggerInterface> stack)
        {
            try
            {
                lock (lockObject)
                {
                    // An empty message prints nothing, but the exception text below is still
                    // printed.
                    if (message != "")
                    {
                        switch (level)
                        {
                            case Level.Warning:
                                PrintYellow(message);
                                break;
                            case Level.Error:
                                PrintDarkRed(message);
                                break;
                            case Level.Fatal:
                                PrintRed(message);
                                break;
                            default:
                                Console.WriteLine(message);
                                break;
                        }
                    }

                    string exceptionString = WriteException(1, exception, level);
                    if (exceptionString != null)
                    {
                        Console.Write(exceptionString);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Builds the exception text recursively, with recursive as the indent depth: the top
        /// exception gets one tab and its inner exception two. Message and target appear at every
        /// depth. The stack trace and inner exceptions are added only for Error and Fatal, so a
        /// Warning shows just the outermost exception. A null exception yields an empty string,
        /// which ends the recursion.
        /// </summary>
        private string WriteException(int recursive, Exception exception, Level level)
        {
            if (exception != null)
            {
                string tabs = "";
                for (int i = 0; i < recursive; i++)
                {
                    tabs += "\t";
                }

                string logMessage = tabs + "Exception: " + exception.Message + "\n";

                if (exception.TargetSite != null)
                {
                    logMessage += tabs + "Target: " + exception.TargetSite.ToString() + "\n";
                }

                if (level == Level.Fatal || level == Level.Error)
                {
                    if (exception.StackTrace != null)
                    {
                        logMessage += tabs + "Stack: " + exception.StackTrace + "\n";
                    }

                    logMessage += WriteException(recursive + 1, exception.InnerException, level);
                }
                return logMessage;
            }
            return "";
        }

        #endregion

        /// <summary>
        /// Prints the text to the console with the given color.
        /// </summary>
        /// <param name="arg">The arg.</param>
        /// <param name="color">The color.</param>
        private void PrintColored(string arg, ConsoleColor color)
        {
            // Sets the colour, writes the line and resets the colour in one step, so the colour
            // does not carry into later console output.
            Console.ForegroundColor = color;
            Console.WriteLine(arg);
            Console.ResetColor();
        }

        /// <summary>
        /// Prints the text in dark red.
        /// </summary>
        /// <param name="arg">The arg.</param>
        private void PrintDarkRed(string arg)
        {
            PrintColored(arg, ConsoleColor.DarkRed);
        }

        private void PrintRed(string arg)
        {
            PrintColored(arg, ConsoleColor.Red);
        }

        private void PrintYellow(string arg)
        {
            PrintColored(arg, ConsoleColor.Yellow);
        }

        private void PrintGreen(string arg)
        {
            PrintColored(arg, ConsoleColor.Green);
        }
    }
}
