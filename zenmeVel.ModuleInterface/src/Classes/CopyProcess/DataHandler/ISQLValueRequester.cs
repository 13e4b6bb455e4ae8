using zenmeVel.ModuleInterface.Interfaces.Module;
using zenmeVel.ModuleInterface.Interfaces.Nodes;

namespace zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler
{
    /// <summary>
    /// interface for the data handler that grant the access
    /// to the sql handling tools for getting sql values
    /// </summary>
    public interface ISQLValueRequester
    {
        /// <summary>
        /// request an sql value for the data property
        /// </summary>
        /// <param name="sql">sql to evaluate</param>
        /// <returns>value of the sql string</returns>
        object RequestSQLValue(string sql);
    }
}
