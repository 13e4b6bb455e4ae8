using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace zenmeVel.Logging
{
    /// <summary>
    /// Stores entries in an XML file, nesting a "log" element for each logger a message passed
    /// through below the root logger.
    /// </summary>
    public class XMLLogWriter : ILog
    {
        private object lockObject = new object();

        private readonly string fileHeader = "<?xml version=\"1.0\" encoding=\"utf-8\"?><LogFile></LogFile>";

        private XmlDocument doc;

        private XmlNode rootNode;
        private string file;
        private Dictionary<ILoggerInterface, XMLLogWriter> loggerToXmlNode = new Dictionary<ILoggerInterface, XMLLogWriter>();

        public XMLLogWriter(string file)
        {
            try
            {
                lock (lockObject)
                {
                    string directory = Path.GetDirectoryName(file);
                    if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }

                    this.file = file;
                    doc = new XmlDocument();
                    try
                    {
                        // An unreadable or missing file is replaced by an empty LogFile document,
                        // overwriting what was there.
                        doc.Load(file);
                    }
                    catch
                    {
                        doc.LoadXml(fileHeader);
                        doc.Save(file);
                    }
                    // A well-formed file without a LogFile root is also reset.
                    if (doc.SelectSingleNode("/LogFile") == null)
                    {
                        doc.LoadXml(fileHeader);
                        doc.Save(file);
                    }
                    rootNode = doc.SelectSingleNode("/LogFile");
                }
            }
            catch { }
        }

        /// <summary>
        /// Creates a child writer that shares the parent's document and file but appends under the
        /// given element.
        /// </summary>
        private XMLLogWriter(XMLLogWriter writer, XmlElement rootElement)
        {
            try
            {
                lock (lockObject)
                {
                    if (writer == null || writer.doc == null || rootElement == null)
                    {
                        return;
                    }

                    this.doc = writer.doc;
                    this.file = writer.file;
                    this.rootNode = rootElement;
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
                    if (doc != null && rootNode != null)
                    {
                        // A message with no chain left becomes an entry at this level and the
                        // whole document is saved.
                        if (stack.Count == 0)
                        {
                            XmlElement entryElement = doc.CreateElement("entry");
                            entryElement.SetAttribute("level", level.ToString("g"));
                            entryElement.SetAttribute("time", DateTime.Now.ToString("r"));

                            if (message != "")
                            {
                                XmlElement messageElement = doc.CreateElement("description");
                                XmlText messageText = doc.CreateTextNode(message);
                                messageElement.AppendChild(messageText);
                                entryElement.AppendChild(messageElement);
                            }

                            WriteException(entryElement, exception, level);
                            rootNode.AppendChild(entryElement);
                            doc.Save(file);
                        }
                        else
                        {
                            // ToArray lists the top first, so pushing from the end rebuilds the
                            // same order; the copy is popped so the caller's stack is left
                            // unchanged.
                            Stack<ILoggerInterface> reversedStack = new Stack<ILoggerInterface>();
                            ILoggerInterface[] stackArray = stack.ToArray();
                            for (int i = stackArray.Length - 1; i >= 0; i--)
                            {
                                reversedStack.Push(stackArray[i]);
                            }
                            // Removes the logger this writer represents, leaving the next one down
                            // for the child writer.
                            ILoggerInterface node = reversedStack.Pop();

                            // The root logger gets no log element: its own messages are entries
                            // at this level, and the loggers it relays from nest below it.
                            if (node == RootLogger.GetRootLogger())
                            {
                                Write(message, exception, level, reversedStack);
                            }
                            else if (loggerToXmlNode.ContainsKey(stack.Peek()))
                            {
                                loggerToXmlNode[stack.Peek()].Write(message, exception, level, reversedStack);
                            }
                            else
                            {
                                // The first message from a logger creates its log element; later
                                // ones reuse the cached child writer.
                                XmlElement logElement = doc.CreateElement("log");
                                logElement.SetAttribute("name", node.ToString());
                                rootNode.AppendChild(logElement);

                                XMLLogWriter writer = new XMLLogWriter(this, logElement);
                                loggerToXmlNode[node] = writer;
                                writer.Write(message, exception, level, reversedStack);
                            }
                        }
                    }
                }
            }
            catch { }
        }

        public string File
        {
            get { return file; }
        }

        /// <summary>
        /// Adds an exception element with message and target; stack and nested inner exceptions
        /// only for Error and Fatal.
        /// </summary>
        private void WriteException(XmlElement parentNode, Exception exception, Level level)
        {
            if (exception != null)
            {
                XmlElement exceptionElement = doc.CreateElement("exception");

                XmlElement messageElement = doc.CreateElement("message");
                XmlText messageText = doc.CreateTextNode(exception.Message);
                messageElement.AppendChild(messageText);
                exceptionElement.AppendChild(messageElement);

                if (exception.TargetSite != null)
                {
                    XmlElement exceptionTargetElement = doc.CreateElement("target");
                    XmlText targetText = doc.CreateTextNode(exception.TargetSite.ToString());
                    exceptionTargetElement.AppendChild(targetText);
                    exceptionElement.AppendChild(exceptionTargetElement);
                }

                if (level == Level.Fatal || level == Level.Error)
                {
                    if (exception.StackTrace != null)
                    {
                        XmlElement exceptionStackElement = doc.CreateElement("stack");
                        XmlText messageText2 = doc.CreateTextNode(exception.StackTrace);
                        exceptionStackElement.AppendChild(messageText2);
                        exceptionElement.AppendChild(exceptionStackElement);
                    }

                    WriteException(exceptionElement, exception.InnerException, level);
                }

                parentNode.AppendChild(exceptionElement);
            }
        }
        #endregion
    }
}
