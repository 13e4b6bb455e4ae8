using zenmeVel.ModuleInterface.Controls;
using zenmeVel.ModuleInterface.Interfaces.Module;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.Logging;

namespace zenmeVel.ModuleInterface.Classes.Module
{
    /// <summary>
    /// basic class of all file based modules
    /// for inherit a new class use this class
    /// </summary>
    public abstract class FileModule : BaseModule, IFileModule
    {
        /// <summary>
        /// create a new file based module
        /// </summary>
        /// <param name="logger">logger of the call</param>
        /// <param name="maxCopiedRecords">maximum copied records of the data copy</param>
        public FileModule(ILoggerInterface logger, int maxCopiedRecords)
            : base(logger, maxCopiedRecords)
        {
        }

        #region IFileModule Members

        /// <summary>
        /// return the file connection control
        /// when creating this control use the ILoggerInterface object
        /// for logging and displaying informations
        /// </summary>       
        /// <returns>file connection control of this module</returns>
        public abstract FileConnectionControl GetFileConnectionControl();


        #endregion
    }
}
