using System.Data;
using System.ComponentModel;
using zenmeVel.ModuleInterface.Interfaces.Nodes;

namespace zenmeVel.ModuleInterface.Interfaces.DataObject
{
    /// <summary>
    /// database table which can be loaded via the LoadDatabaseTable from a xml element
    /// </summary>
    public interface IDataTable : INode 
    {
        /// <summary>
        /// return a schema table
        /// </summary>
        /// <param name="cached">if true and an schema table is available the cached table is used
        /// instead of a new Table</param>
        /// <returns>schema table</returns>
        DataTable GetSchemaTable(bool cached);

        /// <summary>
        /// return a schema table
        /// </summary>
        /// <returns>schema table</returns>
        DataTable GetSchemaTable();

        /// <summary>
        /// tells if the extended date time is supported by this table 
        /// </summary>
        bool SupportsExtendedDateTime
        {
            // When this is false, null date values cannot be kept apart from real dates through
            // ExtendedDateTime for this table.
            get;
        }
    }
}
