using zenmeVel.ModuleInterface.Classes.Support.Results;
using zenmeVel.ModuleInterface.Classes.Support;
using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;
using System.Collections.ObjectModel;

namespace zenmeVel.ModuleInterface.Interfaces.DataObject.CopyProcess
{
    /// <summary>
    /// database table which implement the functions teturn checker objects
    /// (for updating after all inserts)
    /// </summary>
    public interface ICheckableDataTable : IDataTable
    {
        /// <summary>
        /// return a record checker for this table
        /// </summary>
        /// <param name="columns">columns that will be checked
        /// all columns specified here must be support by the table (use GetSchemaTable for evaluation)
        /// all other columns will be ignored, the user can only use thes columns
        /// for checking the table</param>
        /// <returns>record checker of this table for the specified columns</returns>
        BaseRecordChecker GetRecordChecker(ReadOnlyCollection<string> columns);
    }
}
