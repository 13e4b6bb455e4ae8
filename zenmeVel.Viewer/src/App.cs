/*
 * Starts the Viewer: it sets up the log file and crash handling, applies the ribbon licence, shows
 * the evaluation notice and runs the Viewer window on the first argument. Both exception handlers
 * end in Application_ThreadException, which logs the error as fatal, shows its message and opens
 * an error report form.
 */
using System;
using System.IO;
using System.Threading;
using zenmeVel.ActivationClient.Manager;
using zenmeVel.CommonUtils.Utilities;
using zenmeVel.CommonUtils.Windows;
using zenmeVel.Logging;
using zenmeVel.Viewer.Properties;
using zenmeVel.Windows;

namespace zenmeVel.Viewer
{
    /// <summary>
    /// Starts the Viewer as zenmeVel's App starts zenmeVel.exe: log, ribbon licence, evaluation notice
    /// (skipped with "-silent_eval" while the evaluation runs), crash handlers. The first argument is
    /// the file to open.
    /// </summary>
    class App
    {
        /// <summary>
        /// With the default settings this is ApplicationData\bravara\zenmeVel\4\Viewer.txt, because
        /// "Viewer" is joined with the ".txt" LogFile value.
        /// </summary>
        public static readonly TextLogWriter logger = new TextLogWriter(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Settings.Default.AppDataPath), "Viewer" + Settings.Default.LogFile));

        [STAThread]
        static void Main(string[] args)
        {
            // WinForms needs this mode set before any window is created; it sends UI-thread
            // exceptions to ThreadException instead of ending the process.
            System.Windows.Forms.Application.SetUnhandledExceptionMode(System.Windows.Forms.UnhandledExceptionMode.CatchException);
            RootLogger.GetRootLogger().AddWriterToAllLogEvents(new Log(logger.Write));
            Elegant.Ui.RibbonLicenser.LicenseKey = "RIBBON-LICENSE-KEY-PLACEHOLDER";
            System.Windows.Forms.Application.EnableVisualStyles();
            bool silent = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "-silent_eval")
                {
                    silent = true;
                    // The flag is blanked, not removed, so with {"-silent_eval", "a.dbb"} args[0]
                    // becomes "" and the Viewer gets an empty path.
                    args[i] = "";
                    break;
                }
            }

            EvaluationWindow window = new EvaluationWindow();
            // An expired evaluation always shows the notice and then exits without opening the
            // Viewer.
            if (EvaluationManager.GetEvaluationManager().Expired)
            {
                window.ShowDialog();
                return;
            }
            else if (!silent)
                window.ShowDialog();

            Viewer viewer = new Viewer(args.Length > 0 ? args[0] : "");
            try
            {
                System.Windows.Forms.Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
                System.Windows.Forms.Application.Run(viewer);
                // Run returns when the Viewer window closes, so background work is cancelled only
                // then.
                ThreadManager.GetThreadManager().CancelAll();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.Application.OnThreadException(ex);
            }
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is cast to Exception, so both handlers share one logging and
            // reporting path.
            Application_ThreadException(sender, new ThreadExceptionEventArgs((Exception)e.ExceptionObject));
        }

        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            RootLogger.Fatal(e.Exception.Message, e.Exception);
            System.Windows.Forms.MessageBox.Show(e.Exception.Message, System.Windows.Forms.Application.ProductName);
            new ReportErrorForm(e.Exception).ShowDialog();
        }
    }
}
