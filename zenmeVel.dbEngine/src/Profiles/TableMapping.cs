/*
 * Pairs a source table with a destination table, a filter on the source and an ordered list of
 * column-level field mappings. The field mappings can be built from a copy mode and the two table
 * schemas, by column position or by case-insensitive column name, and GetFieldStatus then rates
 * how much of the destination they cover. Loading and saving need both servers, which turn the
 * tableA and tableB elements into tables and back, and the field mappings are read and written
 * against those tables, so the tables are handled first.
 */
using System;
using System.Collections.Generic;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.CommonUtils.Utilities;
using zenmeVel.dbEngine.CopyModes;
using zenmeVel.ModuleInterface.Classes.Support;
using System.Xml;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using System.Collections;

namespace zenmeVel.dbEngine.Profiles
{
    public class TableMapping : IProfile, ICloneable, IEnumerable<FieldMapping>, CommonUtils.Interfaces.IXMLStoreable
    {
        private IDataTable dataSource;
        private IDataTable dataDestination;
        /// <summary>
        /// Unlike the tables, the filter is never replaced: LoadXML loads into this instance and
        /// Clone gives the copy its own clone.
        /// </summary>
        private Filter sourceFilter = new Filter(0, false);
        private List<FieldMapping> fieldMappings = new List<FieldMapping>();

        #region IEnumerable<FieldMapping> Members

        /// <summary>
        /// The enumerators walk a read-only wrapper of the list; from outside the class the list
        /// changes only through AddFieldMapping and the remove methods.
        /// </summary>
        public IEnumerator<FieldMapping> GetEnumerator()
        {
            return fieldMappings.AsReadOnly().GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return fieldMappings.AsReadOnly().GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Get or set the data source.
        /// </summary>
        public IDataTable DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
            }
        }

        /// <summary>
        /// Get the filter of the datasource.
        /// </summary>
        public Filter SourceFilter
        {
            get { return sourceFilter; }
        }

        /// <summary>
        /// Get or set the data destitantion.
        /// </summary>
        public IDataTable DataDestination
        {
            get { return dataDestination; }
            set { dataDestination = value; }
        }

        #region FieldMapping.
        /// <summary>
        /// Add a field mapping to the table mapping.
        /// </summary>
        /// <param name="fieldMapping"></param>
        public void AddFieldMapping(FieldMapping fieldMapping)
        {
            if (fieldMapping == null)
                throw new ArgumentNullException();
            fieldMappings.Add(fieldMapping);
        }

        /// <summary>
        /// Count the number of fields.
        /// </summary>
        /// <returns></returns>
        public int GetFieldMappingCount()
        {
            return fieldMappings.Count;
        }

        /// <summary>
        /// Result of GetFieldStatus, which judges coverage only by comparing the number of mappings
        /// with the destination's column count.
        /// </summary>
        public enum FieldStatus
        {
            None,
            Some,
            All
        }

        /// <summary>
        /// Setup default field mapping based on a 1 on 1 basis 
        /// i.e. field in A[0] match field in B[0] and so on. 
        /// This overrules existing field mappings.
        /// </summary>
        /// <param name="sourceSchema">The table schema for the source data</param>
        /// <param name="destinationSchema">The table schema for the destination data</param>
        /// <param name="copyMode"></param>
        /// <returns></returns>
        public FieldStatus Setup1On1FieldMapping(CopyMode copyMode, System.Data.DataTable sourceSchema, System.Data.DataTable destinationSchema)
        {
            if (sourceSchema == null || destinationSchema == null || copyMode == null)
                throw new ArgumentNullException();

            // Existing mappings are dropped before the checks of the schemas' columns, so each
            // call replaces the whole set.
            RemoveAllFieldMappings();

            // Map the columns by their position. 
            for (int column = 0; column < Math.Min(sourceSchema.Columns.Count,destinationSchema.Columns.Count); column++)
            {
                // Only the first Math.Min of the two column counts are paired: with 5 source and 3
                // destination columns, columns 0 to 2 are mapped and the status is All; with 2
                // source and 4 destination columns, 2 are mapped and the status is Some.
                FieldMapping newMapping = new FieldMapping();
                newMapping.Source = new FieldMapping.FieldSource(sourceSchema.Columns[column].ColumnName);
                newMapping.Destination = destinationSchema.Columns[column].ColumnName;
                // Primary key status is read from the destination column, and a primary column is
                // never marked as a comparison column; other columns are marked only when the copy
                // mode asks for comparison columns.
                newMapping.Primary = DataTableHelperClass.IsPrimaryColumn(destinationSchema, destinationSchema.Columns[column]);
                newMapping.ComparisonColumn = !newMapping.Primary && copyMode.ComparisonColumnsNeeded();
                AddFieldMapping(newMapping);
            }
            return GetFieldStatus(destinationSchema);
        }

        /// <summary>
        /// Maps columns by name, ignoring case, rather than by position, replacing any existing
        /// mappings and returning the coverage of the destination.
        /// </summary>
        public FieldStatus SetupDefaultFieldMapping(CopyMode copyMode, System.Data.DataTable sourceSchema, System.Data.DataTable destinationSchema)
        {
            if (sourceSchema == null || destinationSchema == null || copyMode == null)
                throw new ArgumentNullException();

            RemoveAllFieldMappings();

            foreach (System.Data.DataColumn column in sourceSchema.Columns)
            {
                foreach (System.Data.DataColumn destinationColumn in destinationSchema.Columns)
                {
                    // Every matching pair adds a mapping, so one source column maps to each
                    // destination column whose name differs only in case. For source Id, Name,
                    // Extra and destination ID, name, Created, two mappings result and the status
                    // is Some; each mapping keeps the destination's own spelling.
                    if (column.ColumnName.Equals(destinationColumn.ColumnName,StringComparison.OrdinalIgnoreCase))
                    {
                        // Create a base field mapping that maps all coloumns having same name. 
                        FieldMapping newMapping = new FieldMapping();
                        newMapping.Source = new FieldMapping.FieldSource(column.ColumnName);
                        newMapping.Destination = destinationColumn.ColumnName;
                        newMapping.Primary = DataTableHelperClass.IsPrimaryColumn(destinationSchema, destinationColumn);
                        newMapping.ComparisonColumn = !newMapping.Primary && copyMode.ComparisonColumnsNeeded();
                        AddFieldMapping(newMapping);
                    }
                }
            }
            return GetFieldStatus(destinationSchema);
        }

        public FieldStatus GetFieldStatus(System.Data.DataTable destinationSchema)
        {
            if (destinationSchema == null)
                throw new ArgumentNullException();

            // Return the status.
            if (fieldMappings.Count == 0)
                return FieldStatus.None;
            // With 4 destination columns, 0 mappings give None, 1 to 3 give Some, and 4 or more
            // give All, whichever columns they cover.
            if (fieldMappings.Count < destinationSchema.Columns.Count)
                return FieldStatus.Some;
            return FieldStatus.All;
        }

        /// <summary>
        /// Remove a fieldmapping from the table mapping.
        /// </summary>
        /// <param name="fieldMapping"></param>
        public void RemoveFieldMapping(FieldMapping fieldMapping)
        {
            if (fieldMapping == null)
                throw new ArgumentNullException();
            // Contains and Remove use the list's equality, and a mapping not in the list throws
            // ArgumentException instead of being ignored.
            if (!fieldMappings.Contains(fieldMapping))
                throw new ArgumentException();
            fieldMappings.Remove(fieldMapping);
        }

        /// <summary>
        /// Remove all field mappings.
        /// </summary>
        public void RemoveAllFieldMappings()
        {
            // Removes through RemoveFieldMapping, always taking the first item, until the list is
            // empty.
            while (fieldMappings.Count > 0)
                RemoveFieldMapping(fieldMappings[0]);
        }

        /// <summary>
        /// Get the field mapping that matches the field.
        /// </summary>
        /// <param name="destinationField"></param>
        /// <returns></returns>
        public FieldMapping GetFieldMapping(string destinationField)
        {
            // The match is exact and case-sensitive, unlike the name match in
            // SetupDefaultFieldMapping; the first mapping found wins and null means none.
            foreach (FieldMapping fieldMapping in fieldMappings)
                if (fieldMapping.Destination.Equals(destinationField))
                    return fieldMapping;
            return null;
        }

        /// <summary>
        /// Count the number of primary key fields
        /// </summary>
        /// <returns></returns>
        public int GetNumberOfPrimaryMappings()
        {
            int count = 0;
            // Counts the mappings flagged Primary, not the key columns of any schema.
            foreach (FieldMapping mapping in fieldMappings)
                if (mapping.Primary)
                    count = count + 1;

            return count;
        }

        #endregion

        #region IXMLStoreable Members

        public void LoadXML(XmlElement element, IServer serverA, IServer serverB)
        {
            try
            {
                // The servers turn the tableA and tableB elements into tables; the method returns
                // with nothing changed when element or either server is null.
                if (element == null || serverA == null || serverB == null)
                    return;

                // Load tableA.
                XmlNode sourceNode = element.SelectSingleNode("tableA");
                // A missing tableA or tableB element leaves the table from before the call in
                // place, and the field mappings below are then loaded against that table.
                if (sourceNode is XmlElement)
                    dataSource = serverA.LoadDataTable(sourceNode as XmlElement);

                // Load the sourcefilter if any
                XmlNode sourceFilterNode = element.SelectSingleNode("sourceFilter");
                if (sourceFilterNode is XmlElement)
                    sourceFilter.LoadXML(sourceFilterNode as XmlElement);
                
                // Load tableB.
                XmlNode destinationNode = element.SelectSingleNode("tableB");
                if (destinationNode is XmlElement)
                    dataDestination = serverB.LoadDataTable(destinationNode as XmlElement);

                // Remove all old mappings:
                fieldMappings.Clear();

                // Load field mappings.
                XmlNodeList fieldNodes = element.SelectNodes("fieldMappings/fieldMapping");

                // Each fieldMapping element is loaded against the tables just read; if one throws,
                // the mappings added before it stay, the rest are skipped and the error is logged.
                foreach (XmlElement fieldNode in fieldNodes)
                {
                    FieldMapping fieldMapping = new FieldMapping();
                    fieldMapping.LoadXML(fieldNode, dataSource, dataDestination);
                    fieldMappings.Add(fieldMapping);
                }
            }
            catch (Exception ex)
            {
                Logging.RootLogger.Info(dbEngine.Properties.Resources.UnabletoloadtablemappingP, ex);
            }
        }

        public void SaveXML(XmlElement element, IServer serverA, IServer serverB)
        {
            try
            {
                // Nothing is written unless both tables are set; the order tableA, sourceFilter,
                // tableB, fieldMappings uses the names LoadXML reads back.
                if (element == null || serverA == null || serverB == null || dataSource == null|| dataDestination == null)
                    return;

                // Save tableA.
                XmlElement sourceNode = element.OwnerDocument.CreateElement("tableA");
                serverA.SaveDataTable(sourceNode, dataSource);
                element.AppendChild(sourceNode);

                // Save the sourceFilter
                XmlElement sourceFilterNode = element.OwnerDocument.CreateElement("sourceFilter");
                sourceFilter.SaveXML(sourceFilterNode);
                element.AppendChild(sourceFilterNode);

                // Save tableB.
                XmlElement destinationNode = element.OwnerDocument.CreateElement("tableB");
                serverB.SaveDataTable(destinationNode, dataDestination);
                element.AppendChild(destinationNode);

                // Save field mappings.
                XmlElement fieldMappingsNode = element.OwnerDocument.CreateElement("fieldMappings");
                foreach (FieldMapping fieldMapping in fieldMappings)
                {
                    XmlElement fieldNode = element.OwnerDocument.CreateElement("fieldMapping");
                    fieldMapping.SaveXML(fieldNode, dataSource, dataDestination);
                    fieldMappingsNode.AppendChild(fieldNode);
                }
                element.AppendChild(fieldMappingsNode);
            }
            catch (Exception ex)
            {
                // The exception is logged, and the children already appended to element stay
                // there.
                Logging.RootLogger.Info(dbEngine.Properties.Resources.UnabletosavetablemappingP, ex);
            }
        }

        #endregion

        #region CommonUtils.Interfaces.IXMLStoreable Members

        // Not used.
        public void LoadXML(XmlElement element)
        {
            // CopyProfile calls the overloads that take both servers; these single-argument forms
            // throw on every call.
            throw new Exception("Not implemented");
        }

        // Not used.
        public void SaveXML(XmlElement element)
        {
            throw new Exception("Not implemented");
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Clone the tablemapping including field mapping and all
        /// Note that we do NOT clone the datasorce or the datadestitnation
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            TableMapping result = new TableMapping();

            result.dataSource = this.dataSource;
            result.dataDestination = this.dataDestination;
            // The filter is cloned, so changing the clone's filter leaves the original's alone.
            result.sourceFilter = (Filter)this.sourceFilter.Clone();
            // Each field mapping is cloned and added through AddFieldMapping, so edits to the
            // clone's mappings leave this mapping's list and items untouched.
            foreach (FieldMapping mapping in this.fieldMappings)
                result.AddFieldMapping((FieldMapping)mapping.Clone());
            return result;
        }

        #endregion
    }
}
