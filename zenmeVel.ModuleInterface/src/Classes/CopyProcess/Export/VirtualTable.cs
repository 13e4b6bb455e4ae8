using System;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Flags;
using System.Collections.ObjectModel;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using System.ComponentModel;
using System.Data;

namespace zenmeVel.ModuleInterface.Classes.CopyProcess.Export
{
    /// <summary>
    /// special database table that can be used for test in export tables
    /// this table can be used when your custom datahandler does not
    /// support server selection (e.g. sql input)
    /// </summary>
    public class VirtualTable : Interfaces.DataObject.IDataTable
    {
        /// <summary>
        /// name of the table
        /// </summary>
        private string name = "";

        /// <summary>
        /// parent of the table
        /// </summary>
        private INode parent = null;

        /// <summary>
        /// create a new virtual database table
        /// </summary>
        /// <param name="parent">parent of the table</param>
        /// <param name="name">name of the database table</param>
        public VirtualTable(INode parent, string name)
        {
            // A null parent and a null or empty name are both rejected with ArgumentNullException,
            // so every virtual table has a name and a place in the tree.
            if (parent == null || string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException();
            }
            this.name = name;
            this.parent = parent;
        }

        /// <summary>
        /// setter for the virtual table name
        /// </summary>
        public string VirtualName
        {
            // There is only a setter; ToString gives the name back, and it is the name that Equals
            // compares.
            set
            {
                // Renaming changes the result of Equals, so a table that is already stored in a
                // list or dictionary may no longer be found after it.
                this.name = value;
            }
        }

        #region IDatabaseTable Members

        /// <summary>
        /// return a schema table
        /// </summary>
        /// <returns>schema table</returns>
        public DataTable GetSchemaTable(bool cached)
        {
            // A virtual table has no schema, so callers have to check for this type before asking
            // for the columns.
            throw new NotImplementedException(Properties.Resources.ThisProcessIsNotImplementedForVirtualTables);
        }

        /// <summary>
        /// return a schema table
        /// </summary>
        /// <returns>schema table</returns>
        public DataTable GetSchemaTable()
        {
            throw new NotImplementedException(Properties.Resources.ThisProcessIsNotImplementedForVirtualTables);
        }

        /// <summary>
        /// tells if the extended date time is supported by this table 
        /// </summary>
        public bool SupportsExtendedDateTime
        {
            get
            {
                // The getter throws instead of returning false, so code that only checks support
                // must not be given a virtual table.
                throw new NotImplementedException(Properties.Resources.ThisProcessIsNotImplementedForVirtualTables);
            }
        }

        #endregion IDatabaseTable Members

        #region IDatabaseStructure Members

        /// <summary>
        /// true if both tables have the same name and parent
        /// </summary>
        /// <param name="obj">object to compare with</param>
        /// <returns>true if equal</returns>
        public override bool Equals(object obj)
        {
            VirtualTable tmp = obj as VirtualTable;
            if (tmp == null)
            {
                return false;
            }
            // Equal means the same name and the same parent by the parent's own Equals.
            // GetHashCode is not overridden, so these tables should not be used as hashed keys.
            return this.ToString() == tmp.ToString() && object.Equals(this.ParentNode, tmp.ParentNode);
        }

        /// <summary>
        /// parent node of the database table
        /// is null for a server
        /// </summary>
        public INode ParentNode
        {
            get
            {
                return parent;
            }
        }

        /// <summary>
        /// tables cannot have childs so there are no structure types
        /// </summary>
        public Type[] PossibleStructureTypes
        {
            get
            {
                // The empty array says there are no child types while GetChilds throws, so callers
                // should look at this first and not ask for children.
                return new Type[0];
            }
        }

        /// <summary>
        /// tables cannot have childs 
        /// therefore throw a NotImplementedException (performance issue)
        /// </summary>
        /// <param name="cached">ignored</param>
        /// <returns>all data sources of the server</returns>
        public ReadOnlyCollection<INode> GetChilds(bool cached)
        {
            throw new NotImplementedException(Properties.Resources.ThisProcessIsNotImplementedForVirtualTables);
        }

        /// <summary>
        /// tables cannot have childs 
        /// therefore throw a NotImplementedException (performance issue)
        /// </summary>
        /// <param name="cached">ignored</param>
        /// <param name="structureType">ignored</param>
        /// <returns>all data sources of the server</returns>
        public ReadOnlyCollection<INode> GetChilds(bool cached, Type structureType)
        {
            throw new NotImplementedException(Properties.Resources.ThisProcessIsNotImplementedForVirtualTables);
        }

        /// <summary>
        /// tables cannot have childs 
        /// therefore throw a NotImplementedException (performance issue)
        /// </summary>
        /// <param name="cached">ignored</param>
        /// <param name="taskId">ignored</param>
        public void GetChildsAsync(bool cached, object taskId)
        {
            throw new NotImplementedException(Properties.Resources.ThisProcessIsNotImplementedForVirtualTables);
        }

        /// <summary>
        /// tables cannot have childs 
        /// therefore throw a NotImplementedException (performance issue)
        /// </summary>
        /// <param name="cached">ignored</param>
        /// <param name="structureType">ignored</param>
        /// <param name="taskId">ignored</param>
        public void GetChildsAsync(bool cached, Type structureType, object taskId)
        {
            throw new NotImplementedException(Properties.Resources.ThisProcessIsNotImplementedForVirtualTables);
        }

        /// <summary>
        /// name to string
        /// </summary>
        /// <returns>name to string</returns>
        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// called when the GetChildsAsync is completed
        /// </summary>
        public event GetChildsCompletedEventHandler GetChildsCompleted;

        #endregion //IDatabaseStructure Members
    }
}
