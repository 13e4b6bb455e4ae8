/*
 * Declares the application's commands as static fields grouped by menu: new copy jobs, opening and
 * saving files, tools, exit and help. Each is a named Command created once when the class is first
 * used, so every reference to a field shares one instance.
 */
using Elegant.Ui;

namespace zenmeVel
{
    public class ApplicationCommands
    {
        // File menu
        public static Command NewCopyJob = new Command("NewCopyJob");
        /// <summary>
        /// Each name string repeats its field name exactly, including NewDeleteCopyCopyJob below.
        /// </summary>
        public static Command NewTransferCopyJob = new Command("NewTransferCopyJob");
        public static Command NewUpdateCopyJob = new Command("NewUpdateCopyJob");
        public static Command NewDeleteCopyCopyJob = new Command("NewDeleteCopyCopyJob");
        public static Command NewUpdateExistingCopyJob = new Command("NewUpdateExistingCopyJob");
        public static Command NewAppendCopyJob = new Command("NewAppendCopyJob");
        public static Command NewExportCopyJob = new Command("NewExportCopyJob");

        public static Command SaveJobAsFile = new Command("SaveJobAsFile");
        public static Command OpenCopyJobFile = new Command("OpenCopyJobFile");
        public static Command OpenConnectionFile = new Command("OpenConnectionFile");
        public static Command OpenFileDatabase = new Command("OpenFileDatabase");

        // Tools menu
        public static Command ConversionOptions = new Command("ConversionOptions");
        public static Command ViewViewer = new Command("ViewViewer");

        // Other
        public static Command Exit = new Command("Exit");

        // Help menu
        public static Command About = new Command("About");
        public static Command BugReport = new Command("BugReport");
        public static Command ViewApplicationLog = new Command("ViewApplicationLog");
        public static Command ViewOpenLogDir = new Command("ViewOpenLogDir");
        public static Command Help = new Command("Help");
        public static Command UpdateCheck = new Command("UpdateCheck");
    }
}
