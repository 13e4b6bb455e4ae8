/*
 * Registers Access as a module with the host. It passes the logger and record limit to BaseModule.
 * On each call it hands out a new AccessConnectionControl or a new Server bound to this module. It
 * also supplies the module's display name, icons and a fixed license string.
 */
using System;

using zenmeVel.Logging;
using zenmeVel.Modules.Access.Controls;
using zenmeVel.Modules.Access.Nodes;
using zenmeVel.ModuleInterface.Interfaces;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ModuleInterface.Controls;
using zenmeVel.ModuleInterface.Classes.Module;
using zenmeVel.Modules.Access.Properties;
using System.Drawing;

namespace zenmeVel.Modules.Access
{
    public class Module : BaseModule
    {
        #region Public Members

        public Module(ILoggerInterface logger, Int32 maxCopiedRecords):base(logger, maxCopiedRecords)
        {}

        #endregion


        #region Implemented BaseModule
        public override ConnectionControl GetConnectionControl()
        {
            return new AccessConnectionControl(this);
        }

        /// <summary>
        /// Returns a fresh Server on every call; the module keeps no reference to it.
        /// </summary>
        public override IServer GetNewServer()
        {
            return new Server(this);
        }

        /// <summary>
        /// This name is what the module shows wherever it is listed.
        /// </summary>
        public override string ToString()
        {
            return "Access";
        }

        public override Image Icon16
        {
            get { return Resources.access; }
        }

        public override Image Icon32
        {
            get { return Resources.access_large; }
        }

	    public override string LicenseString
	    {
		    get { return "Test"; }
	    }

        #endregion
    }
}
