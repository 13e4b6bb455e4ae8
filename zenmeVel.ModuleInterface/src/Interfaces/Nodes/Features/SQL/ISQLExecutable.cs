using System.Data;
using zenmeVel.ModuleInterface.Classes.Support.Results;

namespace zenmeVel.ModuleInterface.Interfaces.Nodes.Features.SQL
{
    /// <summary>
    /// database structure that allows executing sql statements
    /// must only implement using the IDatabaseServer interface
    /// you should throw an exception if the connection fails
    /// </summary>
    public interface ISQLExecutable
    {
        /// <summary>
        /// execute an sql query and return the result
        /// </summary>
        /// <param name="sql">sql statement to be executed</param>
        /// <param name="schemaTable">data source for SQL execution, is the
        /// schematable of the data query (e.g. for getting the metadata or
        /// do a native execution on a query
        /// 
        /// this parameter is null if you should just execute the sql
        /// 
        /// this parameter is a schema table that includes all columns for 
        /// updating e.g.</param>
        /// <returns>result of the sql execution</returns>
        SQLResult ExecuteSQL(DataTable schemaTable, string sql);
    }
}
