using System;
using zenmeVel.ModuleInterface.Classes.Support.Results;
using zenmeVel.ModuleInterface.Classes.Support;

namespace zenmeVel.ModuleInterface.Interfaces.DataObject.CopyProcess
{
    /// <summary>
    /// bdatabase table which implement the functions for
    /// deleting it
    /// </summary>
    public interface IDeletableDataTable : IDataTable 
    {
        
        /// <summary>
        /// delete all records in that table
        /// this command will delete all records in the table (using delete *)
        /// dont drop the table!!!
        /// </summary>
        void DeleteAllRecords();

        /// <summary>
        /// event called when the delete all records is finished
        /// </summary>
        event EventHandler AllRecordsDeleted;

    }
}
