using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;
using System.Collections.ObjectModel;
using zenmeVel.ModuleInterface.Classes.Support;

namespace zenmeVel.ModuleInterface.Interfaces.DataObject.CopyProcess
{
    /// <summary>
    /// database table which is readable
    /// </summary>
    public interface IReadableDataTable : IDataTable
    {
        /// <summary>
        /// return all data of the data source
        /// </summary>        
        /// <param name="columns">columns which should be returned, in same order as returned</param>
        /// <returns>next set of received values</returns>
        BaseDataReceiver GetData(ReadOnlyCollection<string> columns);
    }
}
