using System;
using System.Data;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Flags;

namespace zenmeVel.ModuleInterface.Interfaces.Nodes
{
    /// <summary>
    /// database object which may contain instances of the database table interface
    /// 
    /// you can return a sub class of IDatabaseStructure but tables should only be returned
    /// from this Type
    /// </summary>
    public interface ITableParent : INode 
    {
        /// <summary>
        /// create a new table
        /// </summary>
        /// <param name="schema">schema table to create</param>
        /// <returns>created database table</returns>
        ITable CreateTable(DataTable schema);

        /// <summary>
        /// rename an table
        /// </summary>
        /// <param name="oldTable">old name of the table</param>
        /// <param name="newTable">new name of the table</param>
        bool RenameTable(string oldTable, string newTable);
    }
}
