using zenmeVel.ModuleInterface.Classes.Support.Results;
using zenmeVel.ModuleInterface.Classes.Support;

namespace zenmeVel.ModuleInterface.Interfaces.DataObject.Viewer
{
    /// <summary>
    /// table that is drop able very useful
    /// if the server returns dummy tables for other copy types
    /// 
    /// this function is also used for test if a data source exists
    /// </summary>
    public interface IDropableDataTable : IDataTable
    {
        /// <summary>
        /// drop a table
        /// </summary>
        void DropTable();
    }
}
