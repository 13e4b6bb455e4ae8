/*
 * Appends each log message as plain text to one file and creates the file's directory at
 * construction. Each entry is a header line with level and time, then the message indented by one
 * tab, then the exception details from WriteException. Failures in the constructor or while
 * writing are swallowed, so logging never throws to the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace zenmeVel.Logging
{
    public class TextLogWriter : ILog
    {
        private object lockObject = new object();
        private string file;
        public TextLogWriter(string file)
        {
            try
            {
                lock (lockObject)
                {
                    // A bare file name has an empty directory part, so no directory is created and
                    // the relative path resolves against the working directory.
                    if (!string.IsNullOrEmpty(Path.GetDirectoryName(file)) && !Directory.Exists(Path.GetDirectoryName(file)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(file));
                    }

                    this.file = file;
                }
            }
            catch { }
        }
        #region ILog Members

        public void Write(string message, Exception exception, Level level, Stack<ILoggerInterface> stack)
        {
            try
            {
                lock (lockObject)
                {
                    // For example, level Warning gives "Warning at " followed by the time in the
                    // RFC1123 pattern and a colon.
                    string output = level.ToString("g");
                    output = output + " at " + DateTime.Now.ToString("r");
                    output += ":\n";

                    if (message != "")
                    {
                        output = output + "\t" + message + "\n";
                    }

                    // Each inner exception is indented one more tab, and both stack traces and
                    // inner exceptions appear only at Error and Fatal.
                    output += WriteException(1, exception, level);
                    System.IO.File.AppendAllText(file, output);
                }
            }
            catch { }
        }

        public string File
        {
            get { return file; }
        }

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
                    logMessage = logMessage + tabs + "Target: " + exception.TargetSite.ToString() + "\n";
                }

                if (level == Level.Fatal || level == Level.Error)
                {
                    if (exception.StackTrace != null)
                    {
                        logMessage = logMessage + tabs + "Stack: " + exception.StackTrace + "\n";
                    }

                    logMessage += WriteException(recursive + 1, exception.InnerException, level);
                }
                return logMessage;
            }
            return "";
        }

        #endregion
    }
}
