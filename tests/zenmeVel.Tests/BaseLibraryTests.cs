/*
 * Checks library pieces shared by the programs. Evaluation state is read in a new application
 * domain per "start", so each start gets a fresh EvaluationManager that reads the stored state
 * again. The stored check is then broken by editing Mono's registry file. Other tests cover
 * ThreadManager cancelling each thread with its task id, the activation client starting and
 * exiting cleanly, and Filter with its view filters surviving an XML save and load.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Xml;
using Xunit;
using zenmeVel.ActivationClient.Manager;
using zenmeVel.CommonUtils.Utilities;
using zenmeVel.ModuleInterface.Classes.Support;

namespace zenmeVel.Tests
{
    public class BaseLibraryTests
    {
        /// <summary>
        /// Runs in its own application domain, so that each one is a new start of the program.
        /// </summary>
        public class EvaluationProbe : MarshalByRefObject
        {
            public string Read()
            {
                EvaluationManager manager = EvaluationManager.GetEvaluationManager();
                // Gives "days expired fraud", for example "1 False False" on a fresh machine.
                return manager.DaysInUse + " " + manager.Expired + " " + manager.FraudDetected;
            }
        }

        static string StartAndReadEvaluation()
        {
            // The new domain reuses this domain's setup so it loads the same assemblies. It is
            // unloaded in finally so its manager does not outlive the start.
            AppDomain domain = AppDomain.CreateDomain("start", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                EvaluationProbe probe = (EvaluationProbe)domain.CreateInstanceAndUnwrap(
                    typeof(EvaluationProbe).Assembly.FullName, typeof(EvaluationProbe).FullName);
                return probe.Read();
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void EvaluationStartsOnDayOneAndIsReadBackAtTheNextStart()
        {
            // the test command runs the tests in a fresh home folder: a fresh machine
            Assert.Equal("1 False False", StartAndReadEvaluation());
            // A second start on the same day still reads day 1 and no fraud.
            Assert.Equal("1 False False", StartAndReadEvaluation());

            // stored state that no longer matches its check value counts as fraud and ends the evaluation
            string registry = Path.Combine(Environment.GetEnvironmentVariable("HOME"), ".mono", "registry");
            Dictionary<string, string> saved = new Dictionary<string, string>();
            try
            {
                foreach (string values in Directory.GetFiles(registry, "values.xml", SearchOption.AllDirectories))
                    if (File.ReadAllText(values).Contains("\"size\""))
                    {
                        saved[values] = File.ReadAllText(values);
                        XmlDocument doc = new XmlDocument();
                        doc.Load(values);
                        XmlElement size = (XmlElement)doc.SelectSingleNode("//value[@name='size']");
                        // Prefixing "x" turns whatever was stored into a different string, so it
                        // no longer matches its check value.
                        size.InnerText = "x" + size.InnerText;
                        doc.Save(values);
                    }
                // Exactly one values file must hold a value named size, or the edit missed the
                // evaluation state.
                Assert.Single(saved);
                // Only "expired" and "fraud" are checked; the day count after tampering is not.
                Assert.EndsWith("True True", StartAndReadEvaluation());
            }
            finally
            {
                foreach (KeyValuePair<string, string> values in saved)
                    File.WriteAllText(values.Key, values.Value);
            }
        }

        [Fact]
        public void CancelAllCallsEachCancelMethodWithItsTaskId()
        {
            List<object> cancelled = new List<object>();
            ManualResetEvent stop = new ManualResetEvent(false);
            // The worker blocks until its cancel method sets stop. The finished thread has already
            // ended and is registered with a null cancel method.
            Thread worker = new Thread(() => stop.WaitOne());
            worker.Start();
            Thread finished = new Thread(() => { });
            finished.Start();
            finished.Join();
            ThreadManager.GetThreadManager().Add(worker, taskId => { cancelled.Add(taskId); stop.Set(); }, "copy-1");
            ThreadManager.GetThreadManager().Add(finished, null, "done");

            ThreadManager.GetThreadManager().CancelAll();

            // The list holds only "copy-1": CancelAll passed the worker's task id and made no call
            // for the finished thread.
            Assert.Equal(new object[] { "copy-1" }, cancelled);
            // The join succeeds only if the cancel method really set stop.
            Assert.True(worker.Join(2000));
        }

        [Fact]
        public void ActivationClientStartsAndEnds()
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "zenmeVel.ActivationClient.exe");
            start.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            start.UseShellExecute = false;
            start.RedirectStandardError = true;
            using (Process process = Process.Start(start))
            {
                // Standard error is read to the end before WaitForExit, so a full pipe cannot
                // block the process while the test waits on it.
                string errors = process.StandardError.ReadToEnd();
                Assert.True(process.WaitForExit(60000));
                Assert.Equal(0, process.ExitCode);
                // Mono's X11 driver may warn about the locale; no exception is reported.
                Assert.DoesNotContain("Exception", errors);
            }
        }

        [Fact]
        public void FilterWithViewFiltersSavesAndLoadsAsXml()
        {
            // The constructor's 50 and true come back as Limit and LimitEnabled after the round
            // trip.
            Filter filter = new Filter(50, true);
            filter.Position = 100;
            filter.Where = "age > 3";
            Filter.ViewFilter parse = new Filter.ViewFilter();
            // The single quote in "O'B%" must come back doubled once the filter is written as SQL,
            // as 'O''B%'.
            filter.ViewFilterList.Add(new Filter.ViewFilter("name", parse.GetOperatorFromString("LIKE"), "O'B%"));
            filter.ViewFilterList.Add(new Filter.ViewFilter("city", parse.GetOperatorFromString(">="), "K"));

            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("filter"));
            filter.SaveXML(doc.DocumentElement);
            Filter loaded = new Filter();
            loaded.LoadXML(doc.DocumentElement);

            Assert.Equal(50UL, loaded.Limit);
            Assert.True(loaded.LimitEnabled);
            Assert.Equal(100UL, loaded.Position);
            Assert.Equal("age > 3", loaded.Where);
            Assert.Equal(2, loaded.ViewFilterList.Count);
            Assert.Equal("name LIKE 'O''B%'", loaded.ViewFilterList[0].ToString());
            Assert.Equal("city >= 'K'", loaded.ViewFilterList[1].ToString());
            // "NOT NULL" must survive the string to operator to string round trip unchanged.
            Assert.Equal("NOT NULL", parse.GetStringFromOperator(parse.GetOperatorFromString("NOT NULL")));
            // an unknown operator string reads as "="
            Assert.Equal(Filter.ViewFilter.Operators.Equal, parse.GetOperatorFromString("=="));
        }
    }
}
