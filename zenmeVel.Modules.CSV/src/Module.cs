using zenmeVel.Modules.CSV.Controls;
using zenmeVel.Modules.CSV.Nodes;
using zenmeVel.Logging;
using zenmeVel.ModuleInterface.Classes.Module;
using zenmeVel.ModuleInterface.Controls;
using zenmeVel.ModuleInterface.Interfaces.Nodes;

namespace zenmeVel.Modules.CSV
{
    /// <summary>
    /// The module entry point for delimited text files. It returns the Server node and the controls
    /// used to configure it.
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
        /// Gets the widget to choose a single CSV file and its format.
        /// </summary>
        public override ConnectionControl GetConnectionControl()
        {
            return new CSVConnectionControl(this);
        }

        /// <summary>
        /// Gets a new server node.
        /// </summary>
        public override IServer GetNewServer()
        {
            return new Server(this);
        }

        /// <summary>
        /// Gets the module name shown in the server tree. It is also the module's key in saved
        /// connections, so it must not change.
        /// </summary>
        public override string ToString()
        {
            return "CSV Data File";
        }

        /// <summary>
        /// Gets a 16x16 icon for this module.
        /// </summary>
        public override System.Drawing.Image Icon16
        {
            get
            {
                return Properties.Resources.csv;
            }
        }

        /// <summary>
        /// Gets a 32x32 icon for this module.
        /// </summary>
        public override System.Drawing.Image Icon32
        {
            get
            {
                return Properties.Resources.csv_large;
            }
        }

        /// <summary>
        /// Gets the widget to choose a folder of CSV files and their format.
        /// </summary>
        public override FileConnectionControl GetFileConnectionControl()
        {
            return new CSVFileConnectionControl(this);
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
