using System;
using System.Xml;
using zenmeVel.CommonUtils.Interfaces;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using System.ComponentModel;
using System.Collections.ObjectModel;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.ModuleInterface.Interfaces.Module;

namespace zenmeVel.ModuleInterface.Classes.Server
{
    /// <summary>
    /// class used as the base of all data server 
    /// inherit this class if you create a new data serve
    /// all structures under a server are only for visualization
    /// </summary>
    public abstract class BaseServer : IServer
    {
        /// <summary>
        /// create a datatable for a server out of xml element
        /// </summary>
        /// <param name="element">xml element to load the data table out of</param>
        /// <returns>created data tabel out of the element</returns>
        public abstract IDataTable LoadDataTable(System.Xml.XmlElement element);

        /// <summary>
        /// save a table that was created with LoadDataTable back to the xml element
        /// </summary>
        /// <param name="element">element to save the data table at</param>
        /// <param name="table">data table which should be saved at the element</param>
        public abstract void SaveDataTable(XmlElement element, IDataTable table);

        /// <summary>
        /// the module of this server
        /// </summary>
        public abstract IModule Module
        {
            // Each server reports the module that made it, so the host can find the connection
            // control and icons for a loaded server.
            get;
        }

        #region IServer Members

        /// <summary>
        /// test if the connection to the server is possible,
        /// a timeout of 4 seconds will be used
        /// </summary>
        /// <returns>true if connection could be establshied</returns>
        public abstract bool TestConnection();

        /// <summary>
        /// test if the connection to the server is possible,
        /// a timeout of 4 seconds will be used
        /// 
        /// the operation will be performed async => you have to use the 
        /// event TestConnectionCompleted to wait for it to finish
        /// maybe you look at AsyncDataCopy for this operation
        /// </summary>
        public abstract void TestConnectionAsync(object taskId);

        /// <summary>
        /// called when the TestConnection is completed
        /// </summary>
        public abstract event AsyncCompletedEventHandler TestConnectionCompleted;

        /// <summary>
        /// dispose all resources (sql connections etc.)
        /// </summary>
        public abstract void Dispose();

        /// <summary>
        /// make a clone of the current ddatabase
        /// </summary>
        /// <returns>cloned database</returns>
        public abstract object Clone();

        /// <summary>
        /// load the server from an xml element
        /// just a wrapper to the property Node
        /// </summary>
        /// <param name="element">xml element to load the server from</param>
        public abstract void LoadXML(XmlElement element);

        /// <summary>
        /// save the server at an xml element
        /// </summary>
        /// <param name="element">xml element to save the server at</param>
        public abstract void SaveXML(XmlElement element);        
      
        #endregion //Methods of IServer

        #region INode Members
        /// <summary>
        /// Parent node, for servers its null
        /// </summary>
        public abstract INode ParentNode
        {
            // Only servers return null here; every table or schema node below a server has a non
            // null parent.
            get;
        }

        /// <summary>
        /// all possible structure types of this database
        /// </summary>
        public abstract Type[] PossibleStructureTypes
        {
            // Each type in this array can be passed as structureType to GetChilds to list only
            // that kind of child.
            get;
        }

        /// <summary>
        /// get all childs of the array
        /// </summary>
        /// <param name="cached">if true all data that has already 
        /// been requested is used instead of a new request</param>
        /// <returns>read only collection with the schema tables</returns>
        public abstract ReadOnlyCollection<INode> GetChilds(bool cached);

        /// <summary>
        /// get all childs of the array
        /// </summary>
        /// <param name="cached">if true all data that was requested is used
        /// instead of a new request</param>
        /// <param name="structureType">the type of the requested database objects
        /// (see an <ref>IDatabaseStructure</ref> for possible values)</param>
        /// <returns>read only collection with the database objects</returns>
        public abstract ReadOnlyCollection<INode> GetChilds(bool cached, Type structureType);

        /// <summary>
        /// get childs async
        /// </summary>
        /// <param name="cached">if true all data that has already 
        /// been requested is used instead of a new request</param>
        /// <param name="taskId">task id</param>
        public abstract void GetChildsAsync(bool cached, object taskId);

        /// <summary>
        /// get childs async
        /// </summary>
        /// <param name="cached">if true all data that was requested is used
        /// instead of a new request</param>
        /// <param name="taskId">task id</param>
        public abstract void GetChildsAsync(bool cached, Type structureType, object taskId);

        /// <summary>
        /// called when the GetChildsAsync is completed
        /// </summary>
        public abstract event GetChildsCompletedEventHandler GetChildsCompleted;
        #endregion //INode Members       
    }
}
