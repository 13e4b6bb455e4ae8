using System.Data;
using zenmeVel.ModuleInterface.Classes.Support.Results;
using zenmeVel.ModuleInterface.Classes.Support;
using zenmeVel.ModuleInterface.Classes.Server;
using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;

namespace zenmeVel.ModuleInterface.Interfaces.DataObject.Viewer
{
    /// <summary>
    /// database table which can be viewed with the table browser
    /// </summary>
    public interface IBrowseableDataTable : IDataTable
    {
        /// <summary>
        /// fill a schematable with the values of an data source
        /// </summary>
        /// <param name="filter">filter</param>
        /// <param name="schemaTable">schematable to fill values out of</param>
        /// <returns>select result</returns>
        SelectResult FillSchemaTableWithData(DataTable schemaTable, Filter filter);

        /// <summary>
        /// get an native sql statement for selecting all records of the current table
        /// without any filter
        /// </summary>
        /// <returns>sql query</returns>
        string GetSelectAllQuery();     
    }
}
