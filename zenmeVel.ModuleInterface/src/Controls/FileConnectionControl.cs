using System;
using System.Windows.Forms;
using zenmeVel.ModuleInterface.Interfaces.Nodes;

namespace zenmeVel.ModuleInterface.Controls 
{
    /// <summary>
    /// a file connection control
    /// on the most servers you do not need a file connection control because , this 
    /// class is only for file based servers where you you need a gui to identify the file 
    /// of your server
    /// </summary>
    public class FileConnectionControl : UserControl
    {
        /// <summary>
        /// overwrite this method to load the server and show the data of the server
        /// </summary>
        /// <param name="server">server that must be loaded</param>
        public virtual void SetServer(IServer server)
        {
            // Every member throws until a derived control overrides it, so a file based module has
            // to override all three before the host calls them.
            throw new NotImplementedException();
        }

        /// <summary>
        /// return a new server within your current settings
        /// </summary>
        /// <returns>server with the set settings of the controls</returns>
        public virtual IServer GetServer()
        {
            // The server is built from what the user entered in the control; IsComplete should be
            // checked first so a half filled form is never turned into a server.
            throw new NotImplementedException();            
        }

        /// <summary>
        /// return true if the user entered all needed values in the boxes
        /// </summary>  
        /// <returns>true if complete</returns>
        public virtual bool IsComplete()
        {
            // The base class gives no default answer, so a derived control that does not override
            // this throws when the host asks whether the input is complete.
            throw new NotImplementedException();
        }


    }
}
