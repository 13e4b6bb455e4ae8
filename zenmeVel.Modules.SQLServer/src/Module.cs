/*
 * Entry point of the SQL Server module: it hands the host a connection control and new Server
 * nodes tied to this module, and supplies the display name, icons and a fixed license string. The
 * logger and the record limit go to BaseModule; DataReceiver reads that limit as MaxCopiedRecords
 * to cap each copy.
 */
using System;

using zenmeVel.ModuleInterface.Classes.Module;
using zenmeVel.ModuleInterface.Interfaces.DataObject;

using zenmeVel.Logging;

using zenmeVel.ModuleInterface.Controls;
using zenmeVel.ModuleInterface.Interfaces.Nodes;

using zenmeVel.Modules.SQLServer.Nodes;
using zenmeVel.Modules.SQLServer.Properties;

using System.Drawing;

namespace zenmeVel.Modules.SQLServer {
	public class Module : BaseModule {
        public Module(ILoggerInterface logger, int maxCopiedRecords) : base(logger, maxCopiedRecords) {
        }

		#region IModule Members

        public override ConnectionControl GetConnectionControl() {
			return new zenmeVel.Modules.SQLServer.Controls.SQLServerConnectionControl(this);
		}

		/// <summary>
		/// Each call creates a separate Server holding a reference to this module.
		/// </summary>
		public override IServer GetNewServer() {
			return new Server(this);
		}

		#endregion

		#region IToString Members

		public override string ToString() {
			return "SQL Server";
		}

		#endregion


		#region ILicense Members

        public override Image Icon16 {
			get {
                return Resources.sqlserver;
			}
		}

        public override Image Icon32 {
			get {
                return Resources.db_large;
			}
		}

        public override String LicenseString {
			get {
				return "Test";
			}
		}

		#endregion
	}
}
