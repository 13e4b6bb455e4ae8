using System.Collections.Generic;

namespace zenmeVel.ModuleInterface.Classes.Server
{
    /// <summary>
    /// class used as the base of all data servers using a file
    /// inherit this class for creating a new data server
    /// </summary>
    public abstract class FileServer : BaseServer
    {
        /// <summary>
        /// returns the file extension which is used when creating a new file
        /// via file save dialog or via "create"-button
        /// </summary>
        public abstract string DefaultFileExtension
        {
            // The extension is used when the user creates a new file, while FileExtensions lists
            // every extension the module can open, so the default should also be in that list.
            get;
        }

        /// <summary>
        /// returns a list of all file extensions which can be handeled by 
        /// this module(the module of the database)
        /// </summary>
        public abstract List<string> FileExtensions
        {
            // A new list may be built on each call, so a caller that changes the returned list
            // cannot count on the server keeping the change.
            get;
        }

        /// <summary>
        /// method which can be used to re-create the database form a file path 
        /// WithOut using the xml methods
        /// this method is used for creating a new database (createDatabase-button)
        /// 
        /// because this is the only way to create the server if the user has no connection control
        /// </summary>
        /// <param name="path">the path where the server should be created</param>
        public abstract void InitServerFromFilePath(string path);
    }
}
