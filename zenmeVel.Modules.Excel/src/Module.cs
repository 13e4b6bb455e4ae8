using zenmeVel.Modules.Excel.Controls;
using zenmeVel.Modules.Excel.Nodes;
using zenmeVel.Logging;
using zenmeVel.ModuleInterface.Classes.Module;
using zenmeVel.ModuleInterface.Controls;
using zenmeVel.ModuleInterface.Interfaces.Nodes;

namespace zenmeVel.Modules.Excel
{
    /// <summary>
    /// The module entry point for workbook files. It returns the Server node and the controls used
    /// to configure it.
    /// </summary>
    public class Module : FileModule
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="logger">Logger to be used within the module for error and info reports.</param>
        /// <param name="maxCopiedRecords">Maximum copied records per module (to check the trial package).</param>
        public Module(ILoggerInterface logger, int maxCopiedRecords) :
            base(logger, maxCopiedRecords)
        {
        }

        /// <summary>
        /// Gets database specific widget to allow the user to set the correct settings for the server.
        /// </summary>
        public override ConnectionControl GetConnectionControl()
        {
            return new ExcelConnectionControl(this);
        }

        /// <summary>
        /// Gets a new server node.
        /// </summary>
        public override IServer GetNewServer()
        {
            return new Server(this);
        }

        /// <summary>
        /// Gets the module name shown in the server tree.
        /// </summary>
        public override string ToString()
        {
            // This text is the module name shown in the server tree.
            return "Excel Data File";
        }

        /// <summary>
        /// Gets a 16x16 icon for this module.
        /// </summary>
        public override System.Drawing.Image Icon16
        {
            get
            {
                return Properties.Resources.excel;
            }
        }

        /// <summary>
        /// Gets a 32x32 icon for this module.
        /// </summary>
        public override System.Drawing.Image Icon32
        {
            get
            {
                return Properties.Resources.excel_large;
            }
        }

        /// <summary>
        /// Gets specific widget for this module to allow settings of the file type.
        /// </summary>
        public override FileConnectionControl GetFileConnectionControl()
        {
            return new ExcelFileConnectionControl(this);
        }

        /// <summary>
        /// Gets the license string to uniquely identify this module and allow activation.
        /// </summary>
        public override string LicenseString
        {
            get
            {
                return "Test";
            }
        }
    }
}
