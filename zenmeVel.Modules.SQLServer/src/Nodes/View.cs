/*
 * Represents a SQL Server view as a node. It only passes server, database, owner and name to the
 * DataObject constructor, so all of its behavior comes from DataObject and the IView contract.
 */
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Flags;

using SR = System.Data.ParameterDirection;
using SD = System.Data.SqlDbType;
using SCt = System.Data.CommandType;
using SS = System.Data.StatementType;

using SqlConnection = System.Data.SqlClient.SqlConnection;
using SqlDataReader = System.Data.SqlClient.SqlDataReader;
using SqlCommand = System.Data.SqlClient.SqlCommand;
using SqlParam = System.Data.SqlClient.SqlParameter;

using fSF = System.Windows.Forms.SaveFileDialog;
using fD = System.Windows.Forms.DialogResult;
using zenmeVel.Modules.SQLServer.DataHandler;

namespace zenmeVel.Modules.SQLServer.Nodes {
	public class View : DataObject, IView {
		public View(Server server, Database database, string owner, string name)
			: base(server, database, owner, name) {
		}
	}
}
