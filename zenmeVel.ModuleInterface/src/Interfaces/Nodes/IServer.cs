using System;
using zenmeVel.CommonUtils.Interfaces;
using zenmeVel.ModuleInterface.Interfaces.Module;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using System.ComponentModel;

namespace zenmeVel.ModuleInterface.Interfaces.Nodes
{
    /// <summary>
    /// base interface for a database structure container.
    /// all navigation structures and their inherited structures are only for 
    /// visualization in this case using methods of the interface for modifying 
    /// or viewing data will result in an unpredictive behaviour
    /// a clone method must be implemented wich does not clone the connectiond etc.
    /// only create a default object of the database
    /// </summary>
    public interface IServer : INode, IXMLStoreable, ICloneable, IDisposable
    {
        /// <summary>
        /// create a datatable for a server out of xml element
        /// </summary>
        /// <param name="element">xml element to load the data table out of</param>
        /// <returns>created data tabel out of the element</returns>
        IDataTable LoadDataTable(System.Xml.XmlElement element);

        /// <summary>
        /// save a table that was created with LoadDataTable back to the xml element
        /// </summary>
        /// <param name="element">element to save the data table at</param>
        /// <param name="table">data table which should be saved at the element</param>
        void SaveDataTable(System.Xml.XmlElement element, IDataTable table);

        /// <summary>
        /// the module of this server
        /// </summary>
        IModule Module
        {
            // Each server keeps the module that made it, which the host needs for the connection
            // control and the icons.
            get;
        }

        /// <summary>
        /// test if the connection to the server is possible,
        /// a timeout of 4 seconds will be used
        /// </summary>
        /// <returns>true if connection could be establshied</returns>
        bool TestConnection();

        /// <summary>
        /// test if the connection to the server is possible,
        /// a timeout of 4 seconds will be used
        /// 
        /// the operation will be performed async => you have to use the 
        /// event TestConnectionCompleted to wait for it to finish
        /// maybe you look at AsyncDataCopy for this operation
        /// </summary>
        void TestConnectionAsync(object taskId);

        /// <summary>
        /// called when the TestConnection is completed
        /// </summary>
        event AsyncCompletedEventHandler TestConnectionCompleted;
    }
}
