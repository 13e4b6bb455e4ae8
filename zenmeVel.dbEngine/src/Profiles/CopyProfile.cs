using System;
using System.Collections.Generic;
using System.Xml;
using zenmeVel.dbEngine.CopyModes;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.Logging;
using System.Collections;

namespace zenmeVel.dbEngine.Profiles
{
    /// <summary>
    /// A copy job: two connections, a copy mode, a converter setting and the table mappings between
    /// them. Changing either connection's server or module drops every table mapping.
    /// </summary>
    public class CopyProfile : IProfile, CommonUtils.Interfaces.IXMLStoreable, ICloneable, IEnumerable<TableMapping>
    {
        private CopyMode copyMode;
        private string tempName;
        private DataConnection serverA;
        private DataConnection serverB;
        private ConverterProfile converterProfile = new ConverterProfile();
        private List<TableMapping> tableMappings = new List<TableMapping>();

        /// <summary>
        /// Create a new CopyProfile and ready it with some links
        /// </summary>
        public CopyProfile()
        {
            // The handlers are hooked on these instances; Clone hooks the same handlers on the
            // cloned connections it puts in their place.
            serverA = new DataConnection();
            serverA.ServerSettingsChanged += new EventHandler(serverA_ServerSettingsChanged);
            serverB = new DataConnection();
            serverB.ServerSettingsChanged += new EventHandler(serverB_ServerSettingsChanged);
        }

        /// <summary>
        /// When the server settings of server A changes, we have to remove all the table mappings
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void serverA_ServerSettingsChanged(object sender, EventArgs e)
        {
            // Mappings hold tables of the old server, so they are cleared rather than left
            // pointing at a connection that no longer applies.
            this.RemoveAllTableMappings();
        }

        /// <summary>
        /// Get and set the copy-mode
        /// </summary>
        public CopyMode CopyMode
        {
            get { return copyMode; }
            set { copyMode = value; }
        }

        /// <summary>
        /// When the server settings of server B changes, we have to remove all the table mappings
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void serverB_ServerSettingsChanged(object sender, EventArgs e)
        {
            this.RemoveAllTableMappings();
        }

        /// <summary>
        /// Get and set the temporary name of the profile
        /// </summary>
        public string TempName
        {
            get { return tempName; }
            set { tempName = value; }
        }

        /// <summary>
        /// The connection to server A
        /// </summary>
        public DataConnection ServerA
        {
            get { return serverA; }
        }

        /// <summary>
        /// The connection to server B
        /// </summary>
        public DataConnection ServerB
        {
            get { return serverB; }
        }

        /// <summary>
        /// Get and set the converter profile.
        /// </summary>
        public ConverterProfile CopyConverterProfile
        {
            get { return converterProfile; }
            set { converterProfile = value; }
        }

        /// <summary>
        /// Get the tableparent of server A, which all table mappings come from
        /// </summary>
        public ITableParent ServerATableParent
        {
            get
            {
                if (tableMappings.Count <= 0)
                    return null;
                // Only the first mapping is looked at. If its source's parent is not a table
                // parent, the source itself may be one; otherwise there is none. The cast to INode
                // throws if the source does not implement it.
                if (!(((INode)tableMappings[0].DataSource).ParentNode is ITableParent))
                    if (tableMappings[0].DataSource is ITableParent)
                        return tableMappings[0].DataSource as ITableParent;
                    else
                        return null;
                // Reached only when the parent node is an ITableParent.
                return ((INode)tableMappings[0].DataSource).ParentNode as ITableParent;
            }
        }

        /// <summary>
        /// Get the tableparent of server B, which all table mappings come from
        /// </summary>
        public ITableParent ServerBTableParent
        {
            get
            {
                if (tableMappings.Count <= 0)
                    return null;
                // Same rule as ServerATableParent, applied to the destination of the first
                // mapping.
                if (!(((INode)tableMappings[0].DataDestination).ParentNode is ITableParent))
                    if (tableMappings[0].DataDestination is ITableParent)
                        return tableMappings[0].DataDestination as ITableParent;
                    else
                        return null;
                return ((INode)tableMappings[0].DataDestination).ParentNode as ITableParent;
            }
        }

        /// <summary>
        /// Add a table mapping to this copy profile. The database of the source and destination table in 
        /// the table mapping must match the servers of A and B respectivly.
        /// </summary>
        /// <param name="tableMapping"></param>
        public void AddTableMapping(TableMapping tableMapping)
        {
            // The database match described above is not checked here; only null is rejected.
            // Duplicates are accepted.
            if (tableMapping == null)
                throw new ArgumentNullException();
            this.tableMappings.Add(tableMapping);
        }

        /// <summary>
        /// Remove a table mapping from this copy profile.
        /// </summary>
        /// <param name="tableMapping"></param>
        public void RemoveTableMapping(TableMapping tableMapping)
        {
            if (tableMapping == null)
                throw new ArgumentNullException();
            if (!this.tableMappings.Contains(tableMapping))
                throw new ArgumentException();
            this.tableMappings.Remove(tableMapping);
        }

        /// <summary>
        /// Remove all table mappings from this copy profile.
        /// </summary>
        public void RemoveAllTableMappings()
        {
            // Removes one at a time through RemoveTableMapping, so each removal still passes its
            // null and membership checks.
            while (tableMappings.Count > 0)
                RemoveTableMapping(tableMappings[0]);
        }

        #region IXMLStoreable Members

        public void LoadXML(XmlElement element)
        {
            try
            {
                // Fields are filled in place; a missing element leaves the matching part as it
                // was, except the mappings, which are always replaced.
                if (element == null || serverA == null || serverB == null)
                    return;

                // Get serverA server.
                // Get serverB server.
                XmlNode serverANode = element.SelectSingleNode("serverA");
                // Connections load before the mappings because each mapping resolves its tables
                // through serverA.Server and serverB.Server. Loading a connection fires
                // ServerSettingsChanged, which also clears the mappings.
                if (serverANode is XmlElement)
                    serverA.LoadXML(serverANode as XmlElement);
                XmlNode serverBNode = element.SelectSingleNode("serverB");
                if (serverBNode is XmlElement)
                    serverB.LoadXML(serverBNode as XmlElement);

                // Get converter profiles
                XmlNode converterNode = element.SelectSingleNode("converter");
                if (converterNode is XmlElement)
                    converterProfile.LoadXML(converterNode as XmlElement);

                // Get copymode
                XmlNode copyModeNode = element.SelectSingleNode("copyMode");
                if (copyModeNode is XmlElement)
                {
                    string type = (copyModeNode as XmlElement).GetAttribute("type");
                    // A missing or empty type gives a plain copy mode without reading its
                    // settings; an unknown type keeps the current mode.
                    if (type == null || type == "")
                        copyMode = new CopyCopyMode();
                    else if (type == "copy")
                    {
                        copyMode = new CopyCopyMode();
                        copyMode.LoadXML(copyModeNode as XmlElement);
                    }
                    else if (type == "update")
                    {
                        copyMode = new UpdateCopyMode();
                        copyMode.LoadXML(copyModeNode as XmlElement);
                    }
                    else if (type == "export")
                    {
                        copyMode = new ExportCopyMode();
                        copyMode.LoadXML(copyModeNode as XmlElement);
                    }
                }

                // Remove all existing mapping
                tableMappings.Clear();
                // Get mappings.
                XmlNodeList mappings = element.SelectNodes("mappings/mapping");
                // Each mapping element becomes a new mapping even if its tables fail to load,
                // since TableMapping.LoadXML logs its own errors instead of throwing.
                foreach (XmlElement mapping in mappings)
                {
                    TableMapping tableMapping = new TableMapping();
                    tableMapping.LoadXML(mapping,serverA.Server,serverB.Server);
                    tableMappings.Add(tableMapping);
                }
            }
            catch (Exception ex)
            {
                // Load errors are logged, not thrown, so a failed load can leave the profile
                // partly filled.
                RootLogger.Info(dbEngine.Properties.Resources.UnabletoloadcopyprofileP, ex);
            }
        }

        public void SaveXML(XmlElement element)
        {
            try
            {
                if (element == null)
                    return;

                // Add the serverA server.
                XmlElement serverANode = element.OwnerDocument.CreateElement("serverA");
                serverA.SaveXML(serverANode);
                element.AppendChild(serverANode);

                // Add the serverB server.
                XmlElement serverBNode = element.OwnerDocument.CreateElement("serverB");
                serverB.SaveXML(serverBNode);
                element.AppendChild(serverBNode);

                // Add the converterprofiles
                XmlElement converterNode = element.OwnerDocument.CreateElement("converter");
                converterProfile.SaveXML(converterNode);
                element.AppendChild(converterNode);

                // Add the copymode.
                XmlElement copyModeNode = element.OwnerDocument.CreateElement("copyMode");
                // ExportCopyMode is tested before CopyCopyMode, so the more specific type wins if
                // one derives from the other. A null copy mode writes no element, so the job loads
                // without a mode.
                if (copyMode is ExportCopyMode)
                    copyModeNode.SetAttribute("type", "export");
                else if (copyMode is CopyCopyMode)
                    copyModeNode.SetAttribute("type", "copy");
                else if (copyMode is UpdateCopyMode)
                    copyModeNode.SetAttribute("type", "update");
                if (copyMode != null)
                {
                    copyMode.SaveXML(copyModeNode);
                    element.AppendChild(copyModeNode);
                }

                // Add the mappings.
                XmlElement mappingsNode = element.OwnerDocument.CreateElement("mappings");
                foreach (TableMapping tableMapping in tableMappings)
                {
                    XmlElement mappingNode = element.OwnerDocument.CreateElement("mapping");
                    // A mapping with no source or destination writes an empty mapping element.
                    tableMapping.SaveXML(mappingNode,serverA.Server,serverB.Server);
                    mappingsNode.AppendChild(mappingNode);
                }
                element.AppendChild(mappingsNode);
            }
            catch (Exception ex)
            {
                RootLogger.Info(dbEngine.Properties.Resources.UnabletosavecopyprofileP, ex);
            }
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // The constructor's connections are replaced below by hooked clones when the source
            // has connections.
            CopyProfile result = new CopyProfile();
            if (serverA != null)
            {
                result.serverA = (DataConnection)serverA.Clone();
                result.serverA.ServerSettingsChanged += new EventHandler(result.serverA_ServerSettingsChanged);
            }
            if (serverB != null)
            {
                result.serverB = (DataConnection)serverB.Clone();
                result.serverB.ServerSettingsChanged += new EventHandler(result.serverB_ServerSettingsChanged);
            }
            if (converterProfile != null)
                result.converterProfile = (ConverterProfile)converterProfile.Clone();
            if (copyMode != null)
                result.CopyMode = (CopyMode)copyMode.Clone();
            foreach (TableMapping mappingFrom in tableMappings)
            {
                TableMapping mappingTo = (TableMapping)mappingFrom.Clone();
                // Mappings are cloned with shared source and destination tables, not rebound to
                // the cloned servers.
                if (mappingTo != null)
                    result.AddTableMapping(mappingTo);
            }
            return result;
        }

        #endregion

        #region Genereric IEnumerable Members

        /// <summary>
        /// Get an enumerator over all table mappings in this copy profile.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<TableMapping> GetEnumerator()
        {
            // Iterates the live list, so changing mappings while enumerating throws.
            foreach (TableMapping mapping in tableMappings)
                yield return mapping;
        }

        /// <summary>
        /// Get the number of table mappings.
        /// </summary>
        /// <returns></returns>
        public int GetTableMappingCount()
        {
            return tableMappings.Count;
        }
        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        #endregion
    }
}
