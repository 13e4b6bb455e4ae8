using zenmeVel.ModuleInterface.Classes.Support.Results;
using System.Data;

namespace zenmeVel.ModuleInterface.Interfaces.DataObject.Viewer
{
    /// <summary>
    /// table that can be viewed and updated
    /// fill the schema table with the DataTable.FillScehm or
    /// use the new parameter for the SelectResult        
    /// </summary>
    public interface IEditBrowseableDataTable : IBrowseableDataTable
    {
        /// <summary>
        /// update a table out of changes table
        /// the update table has the same schema as the original (just with changed values)
        /// if you can put all values in a new insert statement you can remove the record and 
        /// insert it => less code
        /// </summary>
        /// <param name="changesTable">table with the changed records</param>
        /// <returns>count of all changed records, if you cannot put anything in the table return null</returns>
        UpdateResult UpdateTable(DataTable changesTable);       
    }
}
