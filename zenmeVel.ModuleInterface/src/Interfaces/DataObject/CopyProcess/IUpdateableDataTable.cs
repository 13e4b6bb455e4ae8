using zenmeVel.ModuleInterface.Classes.Support.Results;
using zenmeVel.ModuleInterface.Classes.Support;
using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;
using System.Collections.ObjectModel;

namespace zenmeVel.ModuleInterface.Interfaces.DataObject.CopyProcess
{
    /// <summary>
    /// database table which implements the functions for updateing
    /// (you only need to implement this interface if you support updateing)
    /// </summary>
    public interface IUpdateableDataTable : IDataTable 
    {
        /// <summary>
        /// return a updater for this table
        /// </summary>
        /// <param name="updateColumns">columns that will be updated with the update method, all columns specified here
        /// must be support by the table (use GetSchemaTable for evaluation) all other columns will be ignored, the user can only use thes columns
        /// for updateing the table</param>
        /// <param name="primaryColumns">columns which will be used to identify the records that are in the table and in the received data</param>
        /// <param name="compareColumns">Only if these columns are different from the currently stored on the destination server
        /// these values will be updated all other update columns will be ignored</param>
        /// <returns>updater of this table for the specified columns used for updateing</returns>
        BaseUpdater GetRecordUpdater(ReadOnlyCollection<string> updateColumns, 
            ReadOnlyCollection<string> primaryColumns, ReadOnlyCollection<string> compareColumns);
    }
}
