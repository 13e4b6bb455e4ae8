using System;
using System.Drawing;

using zenmeVel.Logging;
using zenmeVel.Modules.Paradox.Controls;
using zenmeVel.Modules.Paradox.Nodes;
using zenmeVel.Modules.Paradox.Properties;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ModuleInterface.Controls;
using zenmeVel.ModuleInterface.Classes.Module;

namespace zenmeVel.Modules.Paradox
{
    /// <summary>
    /// Entry point of the Paradox plug-in; it hands out the connection control and new server nodes
    /// for a folder of Paradox tables.
    /// </summary>
    public class Module : BaseModule
    {
        public Module(ILoggerInterface logger, Int32 maxCopiedRecords) : base(logger, maxCopiedRecords)
        { }

        public override ConnectionControl GetConnectionControl()
        {
            return new ParadoxConnectionControl(this);
        }

        public override IServer GetNewServer()
        {
            return new Server(this);
        }

        /// <summary>
        /// This text is the module name the host displays and stores in profiles.
        /// </summary>
        public override string ToString()
        {
            return "Paradox";
        }

        public override Image Icon16
        {
            get { return Resources.paradox; }
        }

        public override Image Icon32
        {
            get { return Resources.paradox_large; }
        }

        public override string LicenseString
        {
            get { return "Test"; }
        }
    }
}
