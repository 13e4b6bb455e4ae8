/*
 * Base class for copy modes that move rows from a source table to a destination table.
 * TableMapping and ConverterProfile are set first through locked setters. Subclasses then run
 * Start and Cancel and do their own compatibility checks and XML storage.
 * GenerateColumnInformation turns the mapping into parallel column lists and per-field helpers
 * that a subclass uses to read and write rows. CreateVirtualTable replaces a virtual destination
 * with a real table and raises TableCreated. GetMappingStatus reads the progress counters under
 * statusLock, so subclasses should update those counters under the same lock.
 */
using System;
using System.Collections.Generic;
using zenmeVel.CommonUtils.Interfaces;
using zenmeVel.Logging;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using System.Xml;
using zenmeVel.dbEngine.CopyProcess;
using zenmeVel.dbEngine.Profiles;
using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;
using System.Data;
using zenmeVel.ModuleInterface.Classes.CopyProcess.Export;

namespace zenmeVel.dbEngine.CopyModes
{
	public abstract class CopyMode : IXMLStoreable, ICloneable
	{
		/// <summary>
		/// Progress counters that subclasses advance during a copy and that GetMappingStatus
		/// reports.
		/// </summary>
		protected long rowsProceeded = 0;
		protected long rowsChanged = 0;
		/// <summary>
		/// Shared by the TableMapping and ConverterProfile setters.
		/// </summary>
		protected object tableMappingLock = new object();
		protected TableMapping tableMapping;
		protected ConverterProfile converterProfile;

		public abstract CopyResults Start(ILoggerInterface logger);

		public abstract void Cancel();

		/// <summary>
		/// Write-only; helpers below dereference tableMapping, so it must be set before they are
		/// called.
		/// </summary>
		public TableMapping TableMapping {
			set {
				lock (tableMappingLock) {
					this.tableMapping = value;
				}
			}
		}

		public abstract bool CheckSourceTableForCompatibility(IDataTable table);

		public abstract bool CheckDestinationTableForCompatibility(IDataTable table);

		/// <summary>
		/// Throws a plain Exception when CopyModeManager rejects the mapping's source and the given
		/// destination for this mode.
		/// </summary>
		protected void CheckTableCompatibility(ILoggerInterface logger, IDataTable dataDestination)
		{
			if (!CopyModeManager.CheckTablesForModeCompatibility(tableMapping.DataSource, dataDestination, this))
			{
				throw new Exception("Tables incompatible with this copy mode.");
			}
		}

		#region ErrorMessages

		/// <summary>
		/// Builds name="value" pairs joined by ", ", e.g. columns [Id, Name] with data [5, null]
		/// gives Id="5", Name="". Gives an empty string when either list is null or their lengths
		/// differ.
		/// </summary>
		protected string GetRecordString(object[] data, List<string> columns)
		{
			if (data != null && columns != null && columns.Count == data.Length)
			{
				string ret = "";
				for (int i = 0; i < data.Length; i++)
				{
					// Each value is cut to 30 characters so error messages stay short; a null
					// entry gives an empty value.
					string value = Convert.ToString(data[i]);
					if (value.Length > 30)
					{
						value = value.Substring(0, 30);
					}
					ret += columns[i] + "=\"" + value + "\"";
					if (i < data.Length - 1)
					{
						ret += ", ";
					}
				}
				return ret;
			}
			else
				return "";
		}

		#endregion

		/// <summary>
		/// Walks the mapping in three passes: field, replacement and split sources first, then
		/// merges, then value and SQL sources. Write positions therefore follow that order. The
		/// counters are only incremented, never reset, so callers pass them in at zero. dataToWrite
		/// must have room for every mapped field, because constant values are stored at their write
		/// index.
		/// </summary>
		protected void GenerateColumnInformation(IDataTable DataDestination, List<string> columnsToWrite, List<string> columnsToUpdate, List<int> columnsToUpdateIds, List<string> columnsToRead, List<Replacer> replacerList, List<Splitter> splitterList, List<Merger> mergerList, List<string> compareColumns, List<int> compareColumnIds, List<string> primaryColumns, List<int> primaryColumnIds, object[] dataToWrite, ref int numberOfFieldsDirectlyCopied, ref int numberOfFieldsMerged, ref int numberOfFieldsValue, List<SQLRequester> sqlRequesterList, ILoggerInterface logger)
		{
			foreach (FieldMapping field in tableMapping)
			{
				if (field.Source.SourceMode == FieldMapping.SourceModes.Field)
				{
					//symbol to directly copy into new table
					columnsToRead.Add(((FieldMapping.FieldSource)field.Source).Field);
					AddColumnToWrite(columnsToWrite, columnsToUpdate, columnsToUpdateIds, field, primaryColumns, primaryColumnIds, compareColumns, compareColumnIds);

					numberOfFieldsDirectlyCopied++;
				}
				else if (field.Source.SourceMode == FieldMapping.SourceModes.Replacement)
				{
					// columnsToRead.Count before the Add is the read index that the replacer's
					// source field is about to take.
					Replacer replacer = new Replacer(columnsToRead.Count, (FieldMapping.ReplacementSource)field.Source, converterProfile, DataDestination.SupportsExtendedDateTime);
					replacerList.Add(replacer);
					columnsToRead.Add(((FieldMapping.ReplacementSource)field.Source).SourceField);
					AddColumnToWrite(columnsToWrite, columnsToUpdate, columnsToUpdateIds, field, primaryColumns, primaryColumnIds, compareColumns, compareColumnIds);

					numberOfFieldsDirectlyCopied++;
				}
				else if (field.Source.SourceMode == FieldMapping.SourceModes.Split)
				{
					// As with the replacer, the splitter gets the read index of its source field.
					Splitter splitter = new Splitter(columnsToRead.Count, (FieldMapping.SplitSource)field.Source);
					splitterList.Add(splitter);
					columnsToRead.Add(((FieldMapping.SplitSource)field.Source).SourceField);
					AddColumnToWrite(columnsToWrite, columnsToUpdate, columnsToUpdateIds, field, primaryColumns, primaryColumnIds, compareColumns, compareColumnIds);

					numberOfFieldsDirectlyCopied++;
				}
			}

			List<int> ids;
			foreach (FieldMapping field in tableMapping)
			{
				if (field.Source.SourceMode == FieldMapping.SourceModes.Merge)
				{
					ids = new List<int>();
					foreach (FieldMapping.MergeSource.SingleMerge singleMerge in (FieldMapping.MergeSource)field.Source)
					{
						if (singleMerge is FieldMapping.MergeSource.SingleFieldMerge)
						{
							// Only field pieces of a merge read a column. E.g. with 3 read columns
							// already listed, two field pieces get read indexes [3, 4].
							ids.Add(columnsToRead.Count);
							columnsToRead.Add(((FieldMapping.MergeSource.SingleFieldMerge)singleMerge).Field);
						}
					}

					Merger merger = new Merger(ids.AsReadOnly(), (FieldMapping.MergeSource)field.Source, converterProfile, DataDestination.SupportsExtendedDateTime);
					mergerList.Add(merger);
					AddColumnToWrite(columnsToWrite, columnsToUpdate, columnsToUpdateIds, field, primaryColumns, primaryColumnIds, compareColumns, compareColumnIds);

					numberOfFieldsMerged++;
				}
			}

			ISQLValueRequester requester;
			object sqlValueObject;
			foreach (FieldMapping field in tableMapping)
			{
				if (field.Source.SourceMode == FieldMapping.SourceModes.Value)
				{
					// Before AddColumnToWrite, columnsToWrite.Count is this field's own write
					// index, e.g. 4 when four columns precede it.
					dataToWrite[columnsToWrite.Count] = ((FieldMapping.ValueSource)field.Source).Value;
					AddColumnToWrite(columnsToWrite, columnsToUpdate, columnsToUpdateIds, field, primaryColumns, primaryColumnIds, compareColumns, compareColumnIds);

					numberOfFieldsValue++;
				}
				else if (field.Source.SourceMode == FieldMapping.SourceModes.SQL && !((FieldMapping.SQLSource)field.Source).CheckEveryTime)
				{
					// Fails before any row is copied if the side that should run the SQL cannot
					// execute it.
					if (((FieldMapping.SQLSource)field.Source).TargetIsDestination && !(DataDestination is ISQLValueRequester))
					{
						throw new Exception(Properties.Resources.DatabaseDoesNotSupportExecutingSQLsDuringCopy);
					}
					else if (!((FieldMapping.SQLSource)field.Source).TargetIsDestination && !(tableMapping.DataSource is ISQLValueRequester))
					{
						throw new Exception(Properties.Resources.DatabaseDoesNotSupportExecutingSQLsDuringCopy);
					}
					else
					{
						// The destination runs the SQL when TargetIsDestination is set, otherwise
						// the source does.
						requester = DataDestination as ISQLValueRequester;
						if (!((FieldMapping.SQLSource)field.Source).TargetIsDestination)
						{
							requester = tableMapping.DataSource as ISQLValueRequester;
						}

						sqlValueObject = "";
						try
						{
							sqlValueObject = requester.RequestSQLValue(((FieldMapping.SQLSource)field.Source).SQL);
							if (((FieldMapping.SQLSource)field.Source).ReplaceNull)
							{
								// Both null and DBNull count as empty for the replacement.
								if (sqlValueObject == null || sqlValueObject == DBNull.Value)
								{
									sqlValueObject = ((FieldMapping.SQLSource)field.Source).ReplaceNullValue;
								}
							}
						}
						catch (Exception ex)
						{
							// ReturnNULL yields null and ReturnValue yields the configured text.
							// For any other setting the value keeps the empty string assigned
							// before the call.
							switch (((FieldMapping.SQLSource)field.Source).CaseOfErrorHandling)
							{
								case FieldMapping.SQLSource.CaseOfError.ReturnNULL:
									sqlValueObject = null;
									break;
								case FieldMapping.SQLSource.CaseOfError.ReturnValue:
									sqlValueObject = ((FieldMapping.SQLSource)field.Source).ReturnValueText;
									break;
							}

							// ReturnError wraps and rethrows the failure. A warning is logged only
							// when the copy goes on and LogWarningInCaseOfError is set.
							if (((FieldMapping.SQLSource)field.Source).CaseOfErrorHandling == FieldMapping.SQLSource.CaseOfError.ReturnError)
							{
								throw new Exception(string.Format(Properties.Resources.TheFollowingSQLAsPartOfTheFieldMappingIsNotExecut, ((FieldMapping.SQLSource)field.Source).SQL), ex);
							}
							else if (((FieldMapping.SQLSource)field.Source).LogWarningInCaseOfError)
							{
								logger.LogWarning(string.Format(Properties.Resources.TheFollowingSQLAsPartOfTheFieldMappingIsNotExecut, ((FieldMapping.SQLSource)field.Source).SQL), ex);
							}
						}

						dataToWrite[columnsToWrite.Count] = sqlValueObject;
						AddColumnToWrite(columnsToWrite, columnsToUpdate, columnsToUpdateIds, field, primaryColumns, primaryColumnIds, compareColumns, compareColumnIds);

						numberOfFieldsValue++;
					}
				}
				else if (field.Source.SourceMode == FieldMapping.SourceModes.SQL && ((FieldMapping.SQLSource)field.Source).CheckEveryTime)
				{
					// Per-row SQL is deferred to a SQLRequester, which gets both sides' requesters
					// and the write index it must fill in each row.
					SQLRequester sqlRequester = new SQLRequester(tableMapping.DataSource as ISQLValueRequester, DataDestination as ISQLValueRequester, ((FieldMapping.SQLSource)field.Source), columnsToWrite.Count, logger);
					sqlRequesterList.Add(sqlRequester);
					AddColumnToWrite(columnsToWrite, columnsToUpdate, columnsToUpdateIds, field, primaryColumns, primaryColumnIds, compareColumns, compareColumnIds);

					numberOfFieldsValue++;
				}
			}
		}

		/// <summary>
		/// Each column lands in exactly one of the primary or update lists, and also in the compare
		/// lists when marked. E.g. a third written column that is primary and a comparison column
		/// adds 2 to both primaryColumnIds and compareColumnIds.
		/// </summary>
		private static void AddColumnToWrite(List<string> columnsToWrite, List<string> columnsToUpdate, List<int> columnsToUpdateIds, FieldMapping fieldMapping, List<string> primaryColumns, List<int> primaryColumnIds, List<string> compareColumns, List<int> compareColumnIds)
		{
			columnsToWrite.Add(fieldMapping.Destination);
			if (fieldMapping.Primary)
			{
				//if the column is setting as primary field, it have to be added to primary fields
				primaryColumns.Add(fieldMapping.Destination);
				primaryColumnIds.Add(columnsToWrite.Count - 1);
			}
			else
			{
				//if the column is no primary field, it have to be added to update fields to allow a change at this column
				columnsToUpdate.Add(fieldMapping.Destination);
				columnsToUpdateIds.Add(columnsToWrite.Count - 1);
			}
			
			if (fieldMapping.ComparisonColumn)
			{
				compareColumns.Add(fieldMapping.Destination);
				compareColumnIds.Add(columnsToWrite.Count - 1);
			}
		}

		/// <summary>
		/// rowCount stays null until the total is known, and GetMappingStatus passes it on
		/// unchanged.
		/// </summary>
		protected object statusLock = new object();
		protected long? rowCount = null;

		/// <summary>
		/// Outcome returned by Start: whether the copy was cancelled, rows changed, and row count.
		/// </summary>
		public class CopyResults
		{
			bool cancelled;
			long rowsChanged;
			long rowsCount;

			public CopyResults(bool canceled, long rowsChanged, long rowsCount)
			{
				this.cancelled = canceled;
				this.rowsChanged = rowsChanged;
				this.rowsCount = rowsCount;
			}

			public bool Cancelled {
				get { return cancelled; }
				set { cancelled = value; }
			}

			public long RowsChanged {
				get { return rowsChanged; }
				set { rowsChanged = value; }
			}

			public long RowsCount {
				get { return rowsCount; }
				set { rowsCount = value; }
			}
		}

		#region TableCreatedEvent

		/// <summary>
		/// The new table takes an empty copy of the source schema, named from the virtual table's
		/// text, and is created under the virtual table's parent node. tableMapping.DataDestination
		/// is not replaced, so callers must use the returned table. A destination that is not
		/// virtual is returned as it is.
		/// </summary>
		protected IDataTable CreateVirtualTable(ILoggerInterface logger)
		{
			IDataTable DataDestination = tableMapping.DataDestination;
			if (DataDestination is VirtualTable)
			{
				zenmeVel.ModuleInterface.Interfaces.Nodes.ITableParent table_parent = ((zenmeVel.ModuleInterface.Interfaces.Nodes.INode)tableMapping.DataDestination).ParentNode as zenmeVel.ModuleInterface.Interfaces.Nodes.ITableParent;
				// Throws when the virtual table's parent node cannot create tables.
				if (table_parent == null)
					throw new Exception(Properties.Resources.DatabaseServerNotFound);

				try {
					DataTable d = tableMapping.DataSource.GetSchemaTable(true).Clone();
					d.TableName = ExportCopyMode.GenerateFormatedTableName(((VirtualTable)DataDestination).ToString());
					DataDestination = table_parent.CreateTable(d);
					logger.LogInfo(string.Format(Properties.Resources.Table0Created, d.TableName));

					// The event is raised inside the try, so an exception from a handler is also
					// reported as UnableToCreateNewTable.
					CallTableCreated(tableMapping, (tableMapping.DataDestination as VirtualTable), DataDestination);
				} catch(Exception ex) {
					throw new Exception(Properties.Resources.UnableToCreateNewTable, ex);
				}
			}
			return DataDestination;
		}

		/// <summary>
		/// Event throwed when an table has been automaically created for executing seconds passes during data copy
		/// </summary>
		public event EventHandler<TableCreatedEventArgs> TableCreated;

		/// <summary>
		/// Event arguments for the new table created event
		/// </summary>
		public class TableCreatedEventArgs : EventArgs
		{
			TableMapping actualMapping;
			VirtualTable virtualTable;
			IDataTable createdTable;

			/// <summary>
			/// Initializes a new instance of the <see cref="TableCreatedEventArgs"/> class.
			/// </summary>
			/// <param name="actualTableMapping">The actual table mapping, where a new table has been created.</param>
			/// <param name="virtualTable">The virtual table destination, which implement the requested table.</param>
			/// <param name="createdTable">The table, which has been created</param>
			public TableCreatedEventArgs(TableMapping actualTableMapping, VirtualTable virtualTable, IDataTable createdTable)
			{
				this.actualMapping = actualTableMapping;
				this.virtualTable = virtualTable;
				this.createdTable = createdTable;
			}

			/// <summary>
			/// Gets the actual table mapping, to which the the new table was added.
			/// </summary>
			/// <value>The actual table mapping which has been used to create the table.</value>
			public TableMapping ActualTableMapping {
				get { return actualMapping; }
			}

			/// <summary>
			/// Gets the virtual table destination, which implement the requested table
			/// </summary>
			/// <value>The virtual table.</value>
			public VirtualTable VirtualTable {
				get { return virtualTable; }
			}

			/// <summary>
			/// Gets the table, which has been created
			/// </summary>
			/// <value>The created table.</value>
			public IDataTable CreatedTable {
				get { return createdTable; }
			}
		}

		protected void CallTableCreated(TableMapping actualTableMapping, VirtualTable virtualTable, IDataTable createdTable)
		{
			// Raised only when a handler is attached.
			if (TableCreated != null)
				TableCreated(this, new TableCreatedEventArgs(actualTableMapping, virtualTable, createdTable));
		}
		#endregion

		/// <summary>
		/// Replacer and Merger take this profile when GenerateColumnInformation builds them, so it
		/// must be set before that call.
		/// </summary>
		public ConverterProfile ConverterProfile {
			set {
				lock (tableMappingLock) {
					this.converterProfile = value;
				}
			}
		}

		/// <summary>
		/// Resolves the mapping status.
		/// </summary>
		/// <returns>The actual status of the mapping</returns>
		public CopyProcess.CopyProcess.MappingStatus GetMappingStatus()
		{
			CopyProcess.CopyProcess.MappingStatus mapStatus;
			// Reads the mapping and counters together under statusLock, so the returned status is
			// one consistent snapshot.
			lock (statusLock) {
				mapStatus = new CopyProcess.CopyProcess.MappingStatus(tableMapping,
				                              rowCount,
				                              rowsProceeded,
				                              rowsChanged);
			}
			return mapStatus;
		}

		public abstract bool ComparisonColumnsNeeded();

		#region IXMLStoreable Member

		public abstract void LoadXML(System.Xml.XmlElement element);

		public abstract void SaveXML(System.Xml.XmlElement element);

		#endregion

		#region ICloneable Member

		public abstract object Clone();

		#endregion

		public abstract override string ToString();
	}
}
