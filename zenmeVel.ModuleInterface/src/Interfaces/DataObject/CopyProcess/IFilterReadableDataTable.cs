using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.ModuleInterface.Classes.Support;
using System.Collections.ObjectModel;
using zenmeVel.ModuleInterface.Classes.Support.Results;

namespace zenmeVel.ModuleInterface.Interfaces.DataObject.CopyProcess
{
    /// <summary>
    /// table which is readable and filterable
    /// </summary>
    public interface IFilterReadableDataTable : IReadableDataTable
    {
        /// <summary>
        /// return all data of the data source of the filteres definitions
        /// using a filter 
        /// you need to append the filter to the select statement in the first call of GetData
        /// (just append it in the call not in the element)
        /// the columns must be specified in the columns array (get from schema table for evluation)
        /// </summary>        
        /// <param name="columns">columns which should be returned, in same order as returned</param>
        /// <param name="filter">filter which will be appended to the sql query for limiting the data
        /// (fore computing result preview)</param>
        /// <returns>next set of received values</returns>
        BaseDataReceiver GetFilteredData(ReadOnlyCollection<string> columns, Filter filter);

        /// <summary>
        /// test the filtered data query of the data receiver 
        /// this SQLResult will be used for informing the user of the query result 
        /// 
        /// most important is the dataReturned property of this result
        /// 
        /// add sql will be added to the normal sql string
        /// filters starts after the where, order by is already set the native sql
        /// </summary>
        /// <param name="filter">filter for the query</param>
        /// <returns>result set of this query (used for null data only)</returns>
        SQLResult TestReceiverFilterSQL(Filter filter);                
    }
}
