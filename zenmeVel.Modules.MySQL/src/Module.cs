/*
 * Plugs MySQL into the module framework by supplying a connection control and a Server node, both
 * given this module, plus a display name, two icons and a license string. The constructor passes
 * the logger and the record limit to the base class unchanged.
 */
using System;
using System.Security.Cryptography;
using zenmeVel.ModuleInterface.Classes;
using zenmeVel.ModuleInterface.Classes.Module;
using zenmeVel.ModuleInterface.Controls;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.Logging;

namespace zenmeVel.Modules.MySQL
{
    public class Module : BaseModule
    {
        public Module(ILoggerInterface logger, int maxCopiedRecords)
            : base(logger, maxCopiedRecords)
        {
        }

        #region BaseModule

        /// <summary>
        /// Returns the ConnectionControl
        /// </summary>
        public override ConnectionControl GetConnectionControl()
        {
            return new Controls.MySQLConnectionControl(this);
        }
        /// <summary>
        /// Returns the Server-object
        /// </summary>
        public override IServer GetNewServer()
        {
            return new Nodes.Server(this);
        }

        public override string ToString()
        {
            return "MySQL";
        }

        /// <summary>
        /// Icon16 and Icon32 return the small and large MySQL images from the project resources.
        /// </summary>
        public override System.Drawing.Image Icon16
        {
            get { return Properties.Resource.mysql; }
        }

        public override System.Drawing.Image Icon32
        {
            get { return Properties.Resource.mysql_large; }
        }

        public override String LicenseString
        {
            get 
            {
                return "Test";
            }
        }

        #endregion
    }
}
