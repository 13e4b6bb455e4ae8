using System;
using System.IO;
using System.Xml;
using Xunit;
using zenmeVel.Logging;

namespace zenmeVel.Tests
{
    public class LoggingTests
    {
        [Fact]
        public void RootLoggerWritesEntriesToTheTextLog()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + "/log.txt");
            TextLogWriter writer = new TextLogWriter(file);
            RootLogger.GetRootLogger().AddWriterToAllLogEvents(writer.Write);
            try
            {
                RootLogger.Error("copy failed", new InvalidOperationException("disk full"));
            }
            finally
            {
                RootLogger.GetRootLogger().RemoveWriterFromAllLogEvents(writer.Write);
            }
            string text = File.ReadAllText(file);
            Assert.Contains("Error at", text);
            Assert.Contains("copy failed", text);
            Assert.Contains("disk full", text);
        }

        [Fact]
        public void HookedLoggerRelaysItsEntriesFromTheThreshold()
        {
            Logger parent = new Logger("run");
            Logger child = new Logger("table");
            parent.HookInLogger(child, Level.Warning);
            string seen = "";
            parent.AddWriterToAllLogEvents((message, exception, level, stack) => seen += level + ":" + message + ";");
            child.LogInfo("skipped");
            child.LogError("row 3 refused");
            Assert.Equal("Error:row 3 refused;", seen);

            Logger all = new Logger("all");
            all.HookInLogger(child);
            string relayed = "";
            all.AddWriterToAllLogEvents((message, exception, level, stack) => relayed += message);
            child.LogInfo("started");
            Assert.Equal("started", relayed);
        }

        [Fact]
        public void XmlLogWriterWritesAWellFormedLog()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            XMLLogWriter writer = new XMLLogWriter(file);
            Logger run = new Logger("run");
            Logger table = new Logger("table");
            run.HookInLogger(table);
            run.AddWriterToAllLogEvents(writer.Write);
            run.LogInfo("started");
            table.LogWarning("value <cut> & converted");
            table.LogError("failed", new Exception("boom"));

            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            Assert.Contains("value <cut> & converted", doc.DocumentElement.InnerText);
            Assert.Contains("boom", doc.DocumentElement.InnerText);

            // On the root logger, a hooked logger's entries nest in a log element of its name.
            XMLLogWriter rootWriter = new XMLLogWriter(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml"));
            Logger copy = new Logger("copy");
            RootLogger.GetRootLogger().HookInLogger(copy);
            RootLogger.GetRootLogger().AddWriterToAllLogEvents(rootWriter.Write);
            try
            {
                copy.LogInfo("copied");
            }
            finally
            {
                RootLogger.GetRootLogger().RemoveWriterFromAllLogEvents(rootWriter.Write);
            }
            doc.Load(rootWriter.File);
            Assert.Equal("copied", doc.SelectSingleNode("/LogFile/log[@name='copy']/entry/description").InnerText);
        }
    }
}
