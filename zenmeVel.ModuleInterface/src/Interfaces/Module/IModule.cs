using zenmeVel.ModuleInterface.Interfaces.Nodes;
using System.Drawing;
using zenmeVel.Logging;
using zenmeVel.ModuleInterface.Controls;

namespace zenmeVel.ModuleInterface.Interfaces.Module
{
    /// <summary>
    /// basic data module interface for a database
    /// this interface will be shown in the main connection control
    /// and the properties dialog
    /// implements IConnectionInfoFormatter and use it when logging to the dataCopy LogObject
    /// for a nice output format of the connection information
    /// </summary>
    public interface IModule
    {
        /// <summary>
        /// max copied records of a date copy
        /// this value is important for the property dialog
        /// with this value the maximum of copied records can be defined
        /// </summary>
        int MaxCopiedRecords
        {
            // Writers use this as the number of cached records before they flush; BaseModule makes
            // sure it is always greater than zero.
            get;
        }

        /// <summary>
        /// return current logger
        /// this is also the logger of the host 
        /// (any messages from the module will be listed there)
        /// </summary>
        ILoggerInterface Logger
        {
            // Module output should go to this logger so it shows up in the host's log.
            get;
        }

        /// <summary>
        /// return the server connection with name server name that is controlled by the connection control
        /// of this module
        /// </summary>       
        /// <returns>connection control of this module</returns>
        ConnectionControl GetConnectionControl();

        /// <summary>
        /// return a new server
        /// </summary>
        /// <returns>new server with default connections settings</returns>
        IServer GetNewServer();

        /// <summary>
        /// return a string with the name of the database module
        /// </summary>
        /// <returns>the name of the database module</returns>
        string ToString();

        /// <summary>
        /// returns the license of module
        /// this string will be shown when copying DataSources (like tables 
        /// of two databases, select and file)
        /// </summary>        
        string LicenseString
        {
            get;
        }


        /// <summary>
        /// icon of the database which should be shown in the connection node
        /// </summary>
        Image Icon16
        {
            get;
        }

        /// <summary>
        /// icon of the database which should be shown in the connection node
        /// </summary>
        Image Icon32
        {
            get;
        }

        /// <summary>
        /// objects can be compared
        /// </summary>
        /// <param name="obj">object to compare to this object</param>
        /// <returns>true if both objects are equal</returns>
        bool Equals(object obj);
    }
}
