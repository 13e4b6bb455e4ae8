/*
 * Starts the desktop application. Main sends every log event to a text file under the user's
 * application data folder, runs the evaluation check, then runs AppWindow on the Windows Forms
 * message loop. Failures on the UI thread, failures on other threads and failures escaping Run all
 * end in Application_ThreadException, which logs them, shows the message and opens an error report
 * form. The Assembly* properties read attributes of the running assembly for display text and the
 * log file name. StartViewer launches Viewer.exe from the startup folder, optionally with a
 * bookmark saved to the temp folder.
 */
using System;
using System.Windows;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using zenmeVel.Properties;
using zenmeVel.Logging;
using zenmeVel.CommonUtils.Windows;
using zenmeVel.Windows;
using zenmeVel.ActivationClient.Manager;
using zenmeVel.dbEngine.Configuration;
using System.Threading;
using zenmeVel.CommonUtils.Utilities;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ModuleInterface.Interfaces.DataObject.Viewer;

namespace zenmeVel
{
    class App
    {
        /// <summary>
        /// Built when the class is first used. The path is ApplicationData, then
        /// Settings.AppDataPath, then AssemblyTitle followed by Settings.LogFile, so a title "Tool"
        /// and a LogFile of ".log" give Tool.log in that folder.
        /// </summary>
        public static readonly zenmeVel.Logging.TextLogWriter logger = new TextLogWriter(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Settings.Default.AppDataPath), AssemblyTitle + Settings.Default.LogFile));
        public static string AssemblyTitle
        {
            get
            {
                // The title attribute wins only when it is present and non-empty. Otherwise the
                // name comes from the assembly's CodeBase, so a CodeBase ending in App.exe yields
                // "App".
                var attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                if (0 < attributes.Length)
                {
                    var T = (AssemblyTitleAttribute)attributes[0];
                    if (T.Title != "")
                        return T.Title;
                }
                return System.IO.Path.GetFileNameWithoutExtension(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        public static string AssemblyVersion 
        {
            get
            {
                return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        public static string AssemblyDescription
        {
            get
            {
                var attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                if (attributes.Length == 0)
                    return string.Empty;
                return ((AssemblyDescriptionAttribute)attributes[0]).Description;
            }
        }

        public static string AssemblyProduct
        {
            get
            {
                var attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                if (attributes.Length == 0)
                    return string.Empty;
                string productName = ((AssemblyProductAttribute)attributes[0]).Product;
                // The suffix is added only when the product attribute exists; without the
                // attribute the result is an empty string.
                productName += " Pro - Evaluation";
                return productName;
            }
        }

        public static string AssemblyCopyright
        {
            get
            {
                var attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                if (attributes.Length == 0)
                    return string.Empty;
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }
        public static string AssemblyCompany
        {
            get
            {
                var attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                if (attributes.Length == 0)
                    return string.Empty;
                return ((AssemblyCompanyAttribute)attributes[0]).Company;
            }
        }
        [STAThread]
        static void Main(string[] args)
        {
            // CatchException sends UI-thread exceptions to the ThreadException event instead of
            // ending the process, and the handler attached below relies on that.
            System.Windows.Forms.Application.SetUnhandledExceptionMode(System.Windows.Forms.UnhandledExceptionMode.CatchException);
            RootLogger.GetRootLogger().AddWriterToAllLogEvents(new Log(logger.Write));
            Elegant.Ui.RibbonLicenser.LicenseKey = "RIBBON-LICENSE-KEY-PLACEHOLDER";
            System.Windows.Forms.Application.EnableVisualStyles();
            bool silent = false;

            // Only the first -silent_eval is honoured. It is blanked in place rather than removed,
            // so args keeps its length; if the flag came first, args[0] becomes the empty string
            // passed to AppWindow.
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "-silent_eval")
                {
                    silent = true;
                    args[i] = "";
                    break;
                }
            }

            EvaluationWindow window = new EvaluationWindow();
            // An expired evaluation shows the window and ends the program without opening
            // AppWindow. Otherwise the window is shown unless -silent_eval was given.
            if (EvaluationManager.GetEvaluationManager().Expired)
            {
                window.ShowDialog();
                return;
            }
            else if (!silent)
                window.ShowDialog();

            AppWindow AW = new AppWindow(args.Length > 0 ? args[0] : "");

            try
            {
                // The handlers are attached just before Run, so they cover the message loop and
                // the code after it.
                System.Windows.Forms.Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
                
                System.Windows.Forms.Application.Run(AW);
                ThreadManager.GetThreadManager().CancelAll();
            }
            catch (Exception ex)
            {
                // OnThreadException raises the same ThreadException event, so this failure reaches
                // Application_ThreadException.
                System.Windows.Forms.Application.OnThreadException(ex);
            }
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Wraps the non-UI exception so it takes the same logging and reporting path as a
            // UI-thread exception.
            Application_ThreadException(sender, new ThreadExceptionEventArgs((Exception)e.ExceptionObject));
        }

        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // Logging comes first, so the failure is recorded before the two modal dialogs are
            // shown in turn.
            RootLogger.Fatal(Properties.Resources.FatalApplicationCrash, e.Exception);
            System.Windows.Forms.MessageBox.Show(e.Exception.Message, Properties.Resources.FatalApplicationCrash);
            new ReportErrorForm(e.Exception).ShowDialog();
        }

        public static void StartViewer(IServer server, IBrowseableDataTable table)
        {
            StoredBookmark Bookmark;
            string Path = "";
            // With no server, no bookmark is written and the viewer starts with an empty path.
            // Otherwise BookmarkManager.Save writes the bookmark under the temp folder, and the
            // path it returns is handed on.
            if (server != null)
            {
                Bookmark = new StoredBookmark("bookmark", server, table);
                Path = BookmarkManager.Save(System.IO.Path.GetTempPath(), Bookmark);
            }
            StartViewer(Path);
        }

        public static void StartViewer()
        {
            StartViewer("");
        }

        public static void StartViewer(string fileName)
        {
            string arg = fileName;
            // Quotes the path so spaces survive as one argument: C:\a b.bmk becomes "C:\a b.bmk"
            // -silent_eval, and an empty name gives "" -silent_eval. A name that already starts
            // with a quote is left as is, and the flag is the same one Main checks.
            if (!arg.StartsWith("\""))
                arg = "\"" + fileName + "\"";
            arg += " -silent_eval";
            Process.Start(Path.Combine(System.Windows.Forms.Application.StartupPath, "Viewer.exe"), arg);
        }
    }
}
