using System.Data;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Flags;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ModuleInterface.Interfaces.DataObject;

namespace zenmeVel.ModuleInterface.Classes.Server
{
    /// <summary>
    /// This server has no schema nodes; tables are added straight from a DataTable, and the ITable
    /// that comes back is the node that stands for it.
    /// </summary>
    public abstract class LDSServer : BaseServer
    {
        /// <summary>
        /// add an table for the connection with the specified schema table
        /// (see the BaseServer description of BaseServer of hwo to use)
        /// </summary>
        /// <param name="dataTable">table to add to the server</param>
        /// <returns>table representation which was added to the server</returns>
        public abstract ITable AddTableToServer(DataTable dataTable);
    }
}
