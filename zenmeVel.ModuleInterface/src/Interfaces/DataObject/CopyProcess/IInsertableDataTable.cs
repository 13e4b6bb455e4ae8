using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;
using zenmeVel.ModuleInterface.Classes.Support;
using System.Collections.ObjectModel;

namespace zenmeVel.ModuleInterface.Interfaces.DataObject.CopyProcess
{
    /// <summary>
    /// database table which allows other database to write records to it
    /// </summary>
    public interface IInsertableDataTable : IDataTable 
    {
        /// <summary>
        /// create a new writer object for this table (an object you can push data to)
        /// </summary>
        /// <param name="columns">columns where the data is inserted (order of the object array values
        /// will be like the order of the defined array)
        /// all columns must be supported by the dest table
        /// (use GetSchemaTable for evaluation)</param>
        /// <returns>datahandler deliverering the data</returns>
        BaseWriter GetWriter(ReadOnlyCollection<string> columns);        
    }
}
