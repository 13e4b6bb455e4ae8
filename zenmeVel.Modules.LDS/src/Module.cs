using zenmeVel.Logging;
using zenmeVel.ModuleInterface.Classes.Module;
using zenmeVel.ModuleInterface.Controls;
using zenmeVel.ModuleInterface.Interfaces.Module;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.Modules.LDS.Controls;
using zenmeVel.Modules.LDS.Nodes;

namespace zenmeVel.Modules.LDS
{
    /// <summary>
    /// The module entry point of the Local Data Store: its servers keep their tables in a DataSet,
    /// in memory or in one XML data file.
    /// </summary>
    public class Module : BaseModule, ILDSModule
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
        /// Gets the widget that picks the data file of a server.
        /// </summary>
        public override ConnectionControl GetConnectionControl()
        {
            return new LDSConnectionControl(this);
        }

        /// <summary>
        /// Gets a new server node without a data file.
        /// </summary>
        public override IServer GetNewServer()
        {
            return new Server(this);
        }

        /// <summary>
        /// Gets the module name shown in the server tree; it is also the type key of saved connections.
        /// </summary>
        public override string ToString()
        {
            return "Local Data Store";
        }

        /// <summary>
        /// Gets a 16x16 icon for this module.
        /// </summary>
        public override System.Drawing.Image Icon16
        {
            get
            {
                return Properties.Resources.lds;
            }
        }

        /// <summary>
        /// Gets a 32x32 icon for this module.
        /// </summary>
        public override System.Drawing.Image Icon32
        {
            get
            {
                return Properties.Resources.lds_large;
            }
        }

        /// <summary>
        /// Gets the license string of this module.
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
