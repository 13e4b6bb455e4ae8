/*
 * Holds a database connection as a module and a server built by that module, and raises
 * ServerSettingsChanged when either changes, which CopyProfile handles by clearing its table
 * mappings. SaveXML writes the module's ToString as the connection type, and LoadXML passes that
 * text to the module manager to find the module and build a new server from the same element.
 */
using System;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using System.Xml;
using zenmeVel.ModuleInterface.Interfaces.Module;
using zenmeVel.Logging;

namespace zenmeVel.dbEngine.Profiles
{
    /// <summary>
    /// A database connection. Holds an IServer and an IModule
    /// </summary>
    public class DataConnection : IProfile, zenmeVel.CommonUtils.Interfaces.IXMLStoreable, ICloneable
    {
        private IModule module;
        private IServer server;

        /// <summary>
        /// Get or set the module.
        /// </summary>
        public IModule Module
        {
            get { return module; }
            set
            {
                // When no module is set yet, any assignment, null included, stores the value and
                // raises the event; otherwise the event fires only when the new value is not Equal
                // to the current one.
                if (module == null || !module.Equals(value))
                {
                    module = value;
                    if (ServerSettingsChanged != null)
                        ServerSettingsChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Get or set the server.
        /// </summary>
        public IServer Server
        {
            get { return server; }
            set
            {
                if (server == null || !server.Equals(value))
                {
                    server = value;
                    if (ServerSettingsChanged != null)
                        ServerSettingsChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// A cloned connection starts with no subscribers; CopyProfile.Clone hooks its handlers
        /// onto the clones it keeps.
        /// </summary>
        public event EventHandler ServerSettingsChanged;

        #region IXMLStoreable Members

        public void LoadXML(XmlElement element)
        {
            try
            {
                if (element == null)
                    return;

                // Get module type and connection node.
                XmlNode connectionNode = element.SelectSingleNode("connection[@type!='']");
                // The XPath picks the first connection child with a non-empty type attribute;
                // without one the method returns and the connection stays as it was.
                if (!(connectionNode is XmlElement))
                    return;
                string typeName = (connectionNode as XmlElement).GetAttribute("type");

                // Get module.
                IModule module = ModuleManager.GetModuleManager().GetModule(typeName);

                // Create server.
                IServer newServer = module.GetNewServer();
                // Module and server are assigned only after this load succeeds, so an exception
                // while resolving the module or loading the server is logged and the old pair
                // stays.
                newServer.LoadXML(connectionNode as XmlElement);

                // Remember module and server.
                this.module = module;
                // The fields are written directly, so the event below is raised once for the pair
                // rather than once per setter.
                this.server = newServer;

                if (ServerSettingsChanged != null)
                    ServerSettingsChanged(this, new EventArgs());
            }
            catch (Exception ex)
            {
                RootLogger.Info(dbEngine.Properties.Resources.UnabletoloaddataconnectionP, ex);
            }
        }

        public void SaveXML(XmlElement element)
        {
            try
            {
                if (element == null)
                    return;

                // Create the connection.
                XmlElement connectionNode = element.OwnerDocument.CreateElement("connection");
                XmlAttribute typeAttr = element.OwnerDocument.CreateAttribute("type");
                // A null module or server throws here or below; the catch logs it, and since the
                // node is appended last nothing is added to element.
                typeAttr.Value = module.ToString();
                connectionNode.Attributes.Append(typeAttr);

                // Add the server to the connection.
                server.SaveXML(connectionNode);

                // Add connection to parent.
                element.AppendChild(connectionNode);
            }
            catch (Exception ex)
            {
                RootLogger.Info(dbEngine.Properties.Resources.UnabletosavedataconnectionP, ex);
            }
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            DataConnection result = new DataConnection();
            if (server != null)
                result.server = (IServer)server.Clone();
            // The module reference is shared while the server is cloned; the direct writes raise
            // no event.
            result.module = module;
            return result;
        }

        #endregion
    }
}
