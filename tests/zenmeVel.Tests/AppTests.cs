/*
 * Drives zenmeVel.exe through its real windows from the test thread. The program runs on STA
 * threads of its own, and the test reaches it only through Invoke and BeginInvoke. Forms are found
 * by polling Application.OpenForms: WaitFor retries every 100 ms for up to 20 seconds, and
 * FindForm treats a failed enumeration as "not yet". OnUi runs a read on the control's own thread
 * and blocks until it returns. The update check starts VersionInfoService.exe on a free port and
 * points the CommonUtils setting at it, restoring the setting and ending the process afterwards.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using zenmeVel.ActivationClient.Manager;
using zenmeVel.CommonUtils.Windows;
using zenmeVel.Windows;

namespace zenmeVel.Tests
{
    /// <summary>
    /// zenmeVel.exe as a user meets it: the evaluation notice, App.Main with the main window and its
    /// commands, the crash path, and the update check against the update-info stand-in.
    /// </summary>
    public class AppTests
    {
        [Fact]
        public void EvaluationNoticeShowsTheDaysUsed()
        {
            EvaluationManager evaluation = EvaluationManager.GetEvaluationManager();
            Assert.False(evaluation.Expired);
            using (EvaluationWindow window = new EvaluationWindow())
            {
                window.Show();
                Application.DoEvents();
                // The expected text is built from the same manager values the window reads, so any
                // day count passes as long as the format matches.
                Assert.Equal(String.Format("You are on day {0} of your {1} day evaluation.", evaluation.DaysInUse, EvaluationManager.MaxUsingDays),
                    window.Controls["evaluationBox"].Text);
            }
        }

        [Fact]
        public void MainRunsTheMainWindowItsCommandsAndTheCrashReport()
        {
            Exception failure = null;
            Thread ui = new Thread(() =>
            {
                // The entry point is called by reflection with "-silent_eval". Any exception is
                // kept in failure so the test can report it instead of losing the thread.
                try { typeof(App).Assembly.EntryPoint.Invoke(null, new object[] { new string[] { "-silent_eval" } }); }
                catch (Exception e) { failure = e; }
            });
            // Windows Forms needs an STA thread. As a background thread, a hung UI loop cannot
            // keep the test process alive.
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            try
            {
                // Returns whichever shows up first, the exception or the main window. The casts
                // below depend on failure being null.
                object started = WaitFor(() => failure != null ? (object)failure : FindForm(f => f is AppWindow));
                Assert.True(failure == null, Convert.ToString(failure));
                AppWindow main = (AppWindow)started;
                Assert.Equal("zenmeVel Pro - Evaluation 4.0.0.0", OnUi(main, () => main.Text));
                Elegant.Ui.Ribbon ribbon = (Elegant.Ui.Ribbon)main.Controls["ribbon"];
                Assert.Equal(5, OnUi(main, () => ((Elegant.Ui.ApplicationMenu)ribbon.ApplicationButtonPopup).Items.Count));
                // The copy wizard fills the window and starts at the copy mode step.
                Assert.True(OnUi(main, () => main.Controls["copyControl"].Controls["modePanel"].Visible));

                // BeginInvoke keeps the test thread free while the command runs on the UI thread.
                // done is waited on only after the About box has been closed.
                IAsyncResult done = main.BeginInvoke((Action)(() => ApplicationCommands.About.Execute()));
                Form about = WaitForForm(f => f is AboutBox);
                Assert.Contains(App.AssemblyProduct, OnUi(about, () => about.Controls["labelProductName"].Text));
                Assert.Equal("Version 4.0.0.0", OnUi(about, () => about.Controls["labelVersion"].Text));
                about.BeginInvoke((Action)about.Close);
                Assert.True(done.AsyncWaitHandle.WaitOne(20000));

                done = main.BeginInvoke((Action)(() => ApplicationCommands.BugReport.Execute()));
                Form report = WaitForForm(f => f is ReportErrorForm);
                report.BeginInvoke((Action)report.Close);
                Assert.True(done.AsyncWaitHandle.WaitOne(20000));

                // An exception on the UI thread (which Windows Forms hands to Application.OnThreadException) is
                // logged, shown in a message box, then in the report form.
                done = main.BeginInvoke((Action)(() => Application.OnThreadException(new InvalidOperationException("disk vanished"))));
                // The crash message box is recognised by its title, the FatalApplicationCrash
                // resource text.
                Form message = WaitForForm(f => f.Text == Properties.Resources.FatalApplicationCrash);
                message.BeginInvoke((Action)message.Close);
                // Waits until the message box is gone before looking for the report form, so the
                // form found is the one opened after the message. WaitFor needs a non-null value
                // to stop, and "" stands for "gone".
                WaitFor(() => FindForm(f => f == message) == null ? "" : null);
                Form crash = WaitForForm(f => f is ReportErrorForm);
                Assert.Contains("disk vanished", OnUi(crash, () => crash.Controls["detailsBox"].Text));
                crash.BeginInvoke((Action)crash.Close);
                Assert.True(done.AsyncWaitHandle.WaitOne(20000));
                // The crash path must have written both the crash title and the exception text to
                // the logger's file.
                string log = File.ReadAllText(App.logger.File);
                Assert.Contains(Properties.Resources.FatalApplicationCrash, log);
                Assert.Contains("disk vanished", log);

                main.BeginInvoke((Action)(() => ApplicationCommands.Exit.Execute()));
                // Exit must end the message loop so that the reflected Main returns and the thread
                // finishes.
                Assert.True(ui.Join(20000), "Main did not return after Exit");
                CopyWizardTests.Detach(main);
            }
            finally
            {
                // If an assert failed with the program still running, ExitThread is posted to its
                // loop so the background thread can end.
                Form left = FindForm(f => f is AppWindow);
                if (left != null && ui.IsAlive)
                    left.BeginInvoke((Action)(() => Application.ExitThread()));
                // App.Main's crash handlers are static: detach them for the tests that follow.
                Application.ThreadException -= (ThreadExceptionEventHandler)Delegate.CreateDelegate(typeof(ThreadExceptionEventHandler),
                    typeof(App).GetMethod("Application_ThreadException", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static));
                // CreateDelegate on the same static method gives a delegate equal to the one
                // App.Main added, which is what lets -= remove it.
                AppDomain.CurrentDomain.UnhandledException -= (UnhandledExceptionEventHandler)Delegate.CreateDelegate(typeof(UnhandledExceptionEventHandler),
                    typeof(App).GetMethod("CurrentDomain_UnhandledException", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static));
            }
        }

        [Theory]
        [InlineData("4.0.0", "UpToDate", false)]
        [InlineData("4.1.0", "UpdatedVersionExists", true)]
        public void UpdateCheckAsksTheUpdateInfoService(string served, string expectedText, bool download)
        {
            int port;
            // Port 0 makes the OS pick a free port. The listener is stopped at once so the service
            // can bind that port itself.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();

            // Only the port and version are passed, so the service uses its default download URL.
            ProcessStartInfo info = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VersionInfoService.exe"), port + " " + served);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            Process service = Process.Start(info);
            // The settings object is reached by reflection through the type name in the
            // CommonUtils assembly. Its old URL is kept and restored in finally.
            ApplicationSettingsBase settings = (ApplicationSettingsBase)typeof(UpdaterInfoWindow).Assembly
                .GetType("zenmeVel.CommonUtils.Properties.Settings").GetProperty("Default").GetValue(null, null);
            object oldUrl = settings["VersionInfoServiceUrl"];
            try
            {
                // Reading the first output line waits until the service has printed "serves",
                // which it does only after its listener has started.
                Assert.Contains("serves", service.StandardOutput.ReadLine());
                settings["VersionInfoServiceUrl"] = "http://localhost:" + port + "/VersionInfo";
                // The expected label text is the CommonUtils resource named by the test case.
                string expected = new ResourceManager("zenmeVel.CommonUtils.Properties.Resources", typeof(UpdaterInfoWindow).Assembly).GetString(expectedText);
                // The window runs on its own thread with its own message loop, as in the program. Mono's
                // WindowsFormsSynchronizationContext posts through a control of the first UI thread of the
                // process (an earlier test's, ended by now), so the answer is posted through the window.
                UpdaterInfoWindow window = null;
                Thread ui = new Thread(() =>
                {
                    window = new UpdaterInfoWindow();
                    SynchronizationContext.SetSynchronizationContext(new WindowContext(window));
                    Application.Run(window);
                });
                // With AutoInstall off, Application.Run does not replace the WindowContext set on
                // the line before it. The finally block turns it back on for later tests.
                WindowsFormsSynchronizationContext.AutoInstall = false;
                ui.SetApartmentState(ApartmentState.STA);
                ui.IsBackground = true;
                ui.Start();
                // Invoke needs the window's handle, so the test waits for it before reading any
                // control.
                WaitFor(() => window != null && window.IsHandleCreated ? window : null);
                Stopwatch watch = Stopwatch.StartNew();
                // The answer arrives asynchronously, so the label is polled for up to 20 seconds,
                // then asserted once more to report a mismatch.
                while (OnUi(window, () => window.Controls["infoLabel"].Text) != expected && watch.ElapsedMilliseconds < 20000)
                {
                    Thread.Sleep(100);
                }
                Assert.Equal(expected, OnUi(window, () => window.Controls["infoLabel"].Text));
                // The download link shows only for the served 4.1.0, not for 4.0.0.
                Assert.Equal(download, OnUi(window, () => window.Controls["downloadLink"].Visible));
                window.BeginInvoke((Action)window.Close);
                Assert.True(ui.Join(20000));
            }
            finally
            {
                WindowsFormsSynchronizationContext.AutoInstall = true;
                settings["VersionInfoServiceUrl"] = oldUrl;
                // The service loops forever, so it is killed and waited for.
                service.Kill();
                service.WaitForExit();
            }
        }

        private static T OnUi<T>(Control control, Func<T> get)
        {
            // Invoke runs get on the control's thread and blocks until it returns. Its object
            // result is cast back to T.
            return (T)control.Invoke(get);
        }

        private static Form FindForm(Func<Form, bool> match)
        {
            try
            {
                // OpenForms is enumerated while UI threads open and close forms. A change during
                // enumeration throws InvalidOperationException, and null then means "try again".
                return Application.OpenForms.Cast<Form>().FirstOrDefault(match);
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        private static Form WaitForForm(Func<Form, bool> match)
        {
            return WaitFor(() => FindForm(match));
        }

        /// <summary>
        /// Polls every 100 ms and returns the first non-null value. After 20 seconds it throws
        /// TimeoutException.
        /// </summary>
        private static T WaitFor<T>(Func<T> find) where T : class
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < 20000)
            {
                T found = find();
                if (found != null)
                    return found;
                Thread.Sleep(100);
            }
            throw new TimeoutException();
        }
    }
}
