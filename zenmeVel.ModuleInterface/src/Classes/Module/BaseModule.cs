using System;
using zenmeVel.ModuleInterface.Controls;
using zenmeVel.ModuleInterface.Interfaces.Module;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using System.Drawing;
using zenmeVel.Logging;

namespace zenmeVel.ModuleInterface.Classes.Module
{
    /// <summary>
    /// basic class of all modules for easy inherit
    /// </summary>
    public abstract class BaseModule : IModule
    {
        /// <summary>
        /// max copied records of a data copy
        /// this value is important for the property dialog
        /// with this value the maximum of copied records can be defined
        /// </summary>
        private int maxCopiedRecords = 30;

        /// <summary>
        /// logger of the call
        /// use this logger for all logging output!
        /// </summary>
        protected ILoggerInterface logger;

        /// <summary>
        /// create a new module
        /// </summary>
        /// <param name="logger">logger of the call</param>
        /// <param name="maxCopiedRecords">maximum copied records of a copy</param>
        public BaseModule(ILoggerInterface logger, int maxCopiedRecords)
        {
            // Both checks run before any field is set, so an invalid argument leaves no half built
            // module behind.
            if (logger == null)
            {
                throw new ArgumentNullException();
            }
            // A value of zero or less is rejected because writers use it as the batch size before
            // they flush.
            if (maxCopiedRecords <= 0)
            {
                throw new ArgumentException();
            }
            
            this.logger = logger;
            // The default of 30 is always replaced here, since this is the only constructor.
            this.maxCopiedRecords = maxCopiedRecords;
        }

        /// <summary>
        /// max copied records of a date copy
        /// this value is important for the property dialog
        /// with this value the maximum of copied records can be defined
        /// </summary>
        public int MaxCopiedRecords
        {
            get
            {
                return maxCopiedRecords;
            }
        }

        /// <summary>
        /// return current logger
        /// this is also the logger of the host 
        /// (any messages from the module will be listed there)
        /// </summary>
        public ILoggerInterface Logger
        {
            get
            {
                return logger;
            }
        }

        #region IModule Members

        /// <summary>
        /// return the server connection with name server name that is controlled by the connection control
        /// of this module
        /// </summary>       
        /// <returns>connection control of this module</returns>
        public abstract ConnectionControl GetConnectionControl();

        /// <summary>
        /// return a new server
        /// </summary>
        /// <returns>new server with default connections settings</returns>
        public abstract IServer GetNewServer();

        #endregion //IModule Members

        /// <summary>
        /// returns the license of module
        /// this string will be shown when copying DataSources (like tables 
        /// of two databases, select and file)
        /// </summary>        
        public abstract string LicenseString
        {
            get;
        }

        /// <summary>
        /// return a string with the name of the database module
        /// </summary>
        /// <returns>the name of the database module</returns>
        public abstract override string ToString();

        /// <summary>
        /// icon of the database which should be shown in the connection node
        /// </summary>
        public abstract Image Icon16
        {
            get;
        }

        /// <summary>
        /// icon of the database which should be shown in the connection node
        /// </summary>
        public abstract Image Icon32
        {
            get;
        }

        /// <summary>
        /// using the to string method objects can be compared
        /// </summary>
        /// <param name="obj">object to compare to this object</param>
        /// <returns>true if both objects are equal</returns>
        public override bool Equals(object obj)
        {
            // Modules are equal when their ToString names match, so two module classes that report
            // the same name count as the same module. GetHashCode uses the same name.
            BaseModule tmp = obj as BaseModule;
            if (tmp == null)
            {
                return false;
            }
            // This is why ToString is abstract: every module has to give it a name that sets it
            // apart from other modules.
            return tmp.ToString() == this.ToString();
        }

        /// <summary>
        /// hash code based on the to string name, matching Equals
        /// </summary>
        /// <returns>hash code of this module</returns>
        public override int GetHashCode()
        {
            string name = this.ToString();
            return name == null ? 0 : name.GetHashCode();
        }
    }
}
