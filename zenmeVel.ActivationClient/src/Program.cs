/*
 * Starts the activation client. It exposes assembly attribute values and builds the log writer and
 * the registry path EvaluationManager reads. Main attaches the log writer, sets rendering
 * defaults, registers exception handlers and calls ThreadManager.CancelAll. Both handlers feed
 * Application_ThreadException, which logs the error, shows the message and opens an error report
 * dialog.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using zenmeVel.Logging;
using zenmeVel.CommonUtils.Utilities;

namespace zenmeVel.ActivationClient
{
    static class Program
    {
        #region Assembly Attribute Accessors

        public static string AssemblyTitle
        {
            // Uses a non-empty title attribute; otherwise it falls back to the assembly's file
            // name without extension, taken from CodeBase.
            get
            {
                object[] attributes =
                    Assembly.GetExecutingAssembly().GetCustomAttributes(typeof (AssemblyTitleAttribute), false);
                if (attributes.Length > 0)
                {
                    AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute) attributes[0];
                    if (titleAttribute.Title != "")
                    {
                        return titleAttribute.Title;
                    }
                }
                return
                    System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        public static string AssemblyVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        /// <summary>
        /// This and the accessors below return an empty string when the attribute is absent,
        /// otherwise the first attribute's value.
        /// </summary>
        public static string AssemblyDescription
        {
            get
            {
                object[] attributes =
                    Assembly.GetExecutingAssembly().GetCustomAttributes(
                    typeof (AssemblyDescriptionAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyDescriptionAttribute) attributes[0]).Description;
            }
        }

        public static string AssemblyProduct
        {
            get
            {
                object[] attributes =
                    Assembly.GetExecutingAssembly().GetCustomAttributes(typeof (AssemblyProductAttribute),
                                                                        false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                string result = ((AssemblyProductAttribute) attributes[0]).Product;
                return result;
            }
        }

        public static string AssemblyCopyright
        {
            get
            {
                object[] attributes =
                    Assembly.GetExecutingAssembly().GetCustomAttributes(
                    typeof (AssemblyCopyrightAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyCopyrightAttribute) attributes[0]).Copyright;
            }
        }

        public static string AssemblyCompany
        {
            get
            {
                object[] attributes =
                    Assembly.GetExecutingAssembly().GetCustomAttributes(
                    typeof (AssemblyCompanyAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyCompanyAttribute) attributes[0]).Company;
            }
        }

        #endregion

        /// <summary>
        /// The path is ApplicationData, then AppDataPath, then the assembly title followed by
        /// LogFile, which is .txt by default; it is built during type initialization, before Main
        /// runs.
        /// </summary>
        public static readonly TextLogWriter logger =
            new TextLogWriter(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                                     System.IO.Path.Combine(
                                                         Properties.Settings.Default.AppDataPath,
                                                         AssemblyTitle +Properties.Settings.Default.LogFile)));
        /// <summary>
        /// Decoded once into the HKEY_CURRENT_USER subkey path where EvaluationManager keeps its
        /// trial record.
        /// </summary>
        public static readonly string cache = Encoding.ASCII.GetString(
            Convert.FromBase64String("c29mdHdhcmVcbWljcm9zb2Z0XHdpbmRvd3NcY3VycmVudHZlcnNpb25cY29tcG9uZW50XGFjdGl2ZQ=="));

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args) {
             //Do NOT show the system message. It contains wrong message titles
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            // Attached first, so that everything logged later, including by the crash handlers,
            // reaches the text log.
            RootLogger.GetRootLogger().AddWriterToAllLogEvents(logger.Write);
            
            // Both calls must come before any window is created; SetCompatibleTextRenderingDefault
            // throws once one exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            try
            {
                // ThreadException covers UI-thread exceptions; UnhandledException covers other
                // threads and is relayed to the same handler.
                Application.ThreadException += Application_ThreadException;
                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

                ThreadManager.GetThreadManager().CancelAll();
            } catch (Exception ex)
            {
                // OnThreadException raises the ThreadException event, so a failure here reaches
                // Application_ThreadException if its registration above succeeded.
                Application.OnThreadException(ex);
            }
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Wraps the payload so both exception sources share one handler; ExceptionObject is
            // cast to Exception.
            Application_ThreadException(sender, new ThreadExceptionEventArgs((Exception)e.ExceptionObject));
        }

        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // Logs before any UI, so the fatal entry is written even if a dialog fails; the
            // message box, then the modal report form, block this thread.
            RootLogger.Fatal(Properties.Resources.FatalApplicationCrash, e.Exception);
            MessageBox.Show(e.Exception.Message, Properties.Resources.FatalApplicationCrash);
            new CommonUtils.Windows.ReportErrorForm(e.Exception).ShowDialog();
            
        }
    }
}
