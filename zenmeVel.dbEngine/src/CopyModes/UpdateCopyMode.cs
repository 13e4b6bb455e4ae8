/*
 * Copies rows from a mapping's data source into a destination table by updating records that
 * already exist there and, when insertNew is set, inserting the ones that don't. Start stores the
 * logger, sets working, draws a new receiver guid and runs StartInternal, which prepares column
 * lists, a converter, a receiver, a record checker, an updater and an optional writer before
 * pulling rows one by one. Cancel clears working and cancels the receiver's request under the
 * current guid, so the row loop ends at its next check. The counters rowsChanged, rowsProceeded
 * and rowCount are shared with callers under statusLock, and the whole run holds tableMappingLock.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Threading;
using System.Xml;
using zenmeVel.CommonUtils.Utilities;
using zenmeVel.dbEngine.CopyProcess;
using zenmeVel.dbEngine.Properties;
using zenmeVel.Logging;
using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.ModuleInterface.Interfaces.DataObject.CopyProcess;

namespace zenmeVel.dbEngine.CopyModes {
    public class UpdateCopyMode : CopyMode {
        /// <summary>
        /// Guards working, which the row loop reads between rows and Cancel clears.
        /// </summary>
        private readonly object workingLocker = new object();
        private bool working;
        /// <summary>
        /// Identifies the current asynchronous data request; guarded by receiverGuidLocker so
        /// Cancel and the start of the request use the same value.
        /// </summary>
        private Guid receiverGuid = Guid.NewGuid();
        private readonly object receiverGuidLocker = new object();
        /// <summary>
        /// Kept from Start so the receiver's completion handler has a logger to report errors to.
        /// </summary>
        private ILoggerInterface errorLogger;

        private BaseDataReceiver receiver;
        private BaseWriter writer;
        private BaseRecordChecker recordChecker;
        private BaseUpdater updater;

        /// <summary>
        /// Chooses between update-only and update-or-insert; it also decides destination
        /// compatibility and the display name.
        /// </summary>
        private bool insertNew = true;

        #region Modes

        /// <summary>
        /// This copy mode only updates existing records.
        /// </summary>
        /// <returns>CopyMode for updating existing records.</returns>
        public static UpdateCopyMode GetUpdateExisitingMode() {
            return new UpdateCopyMode {insertNew = false};
        }

        /// <summary>
        /// This copy mode updates existing records and inserts new ones.
        /// </summary>
        /// <returns>CopyMode for updating existing records and inserting new ones.</returns>
        public static UpdateCopyMode GetUpdateMode() {
            return new UpdateCopyMode {insertNew = true};
        }

        #endregion

        #region Override from Copymode

        public override bool CheckDestinationTableForCompatibility(IDataTable table) {
            // The destination must always be updateable and checkable, and must be insertable only
            // when insertNew is set; for example, with insertNew false, an updateable, checkable
            // table that is not insertable still passes.
            return table is IUpdateableDataTable && table is ICheckableDataTable && ((insertNew && table is IInsertableDataTable) || !insertNew);
        }

        public override bool CheckSourceTableForCompatibility(IDataTable table) {
            return table is IReadableDataTable;
        }

        /// <summary>
        /// Any exception from StartInternal is logged as fatal and turned into a failed result with
        /// the counters reached so far, while the finally block resets working in every case.
        /// </summary>
        public override CopyResults Start(ILoggerInterface logger) {
            errorLogger = logger;
            lock (workingLocker) {
                working = true;
            }
            try {
                lock (receiverGuidLocker) {
                    // A fresh guid per run lets Cancel target only the request started by this
                    // run.
                    receiverGuid = Guid.NewGuid();
                }
                return StartInternal(logger);
            } catch (Exception e) {
                logger.LogError(Resources.FatalcopyerrorP, e);
                lock (statusLock) {
                    return new CopyResults(false, rowsChanged, rowCount ?? 0);
                }
            } finally {
                lock (workingLocker) {
                    working = false;
                }
            }
        }

        /// <summary>
        /// workingLocker is taken before receiverGuidLocker so that clearing the flag and
        /// cancelling the request happen as one step relative to the row loop.
        /// </summary>
        public override void Cancel() {
            lock (workingLocker) {
                working = false;
                lock (receiverGuidLocker) {
                    if (receiver != null) {
                        receiver.CancelGetData(receiverGuid);
                    }
                }
            }
        }

        /// <summary>
        /// Requires converterProfile, tableMapping and a logger; if any is null, the
        /// NullReferenceException thrown here reaches Start's catch and yields a failed result.
        /// </summary>
        private CopyResults StartInternal(ILoggerInterface logger) {
            lock (tableMappingLock) {
                if (converterProfile == null || tableMapping == null || logger == null) {
                    throw new NullReferenceException();
                }
                lock (statusLock) {
                    rowCount = null;
                    rowsProceeded = 0;
                    rowsChanged = 0;
                }

                IDataTable sourceTable = null;

                var columns = new List<String>();
                var updateColumns = new List<String>();
                var updateColumnIndex = new List<Int32>();
                var fillcolumns = new List<String>();
                var replacer = new List<Replacer>();
                var splitter = new List<Splitter>();
                var sqlRequesters = new List<SQLRequester>();
                var merger = new List<Merger>();
                var remoteKeyColumns = new List<String>();
                var remoteKeyIndex = new List<Int32>();
                var localKeyColumns = new List<String>();
                var localKeyIndex = new List<Int32>();

                // One slot per field mapping; each row fills it from source values, merger output
                // and conversion, and the array is reused for every row.
                var values = new Object[tableMapping.GetFieldMappingCount()];
                Int32 mergeIndexOffset = 0;
                Int32 mergerCount = 0;
                Int32 sqlRequestCount = 0;
                ReadOnlyCollection<Type> inputTypes = null;
                Converter converter = null;

                try {
                    // The table built here is the one that the checker, updater and writer act on,
                    // while rows are read from tableMapping.DataSource.
                    sourceTable = CreateVirtualTable(logger);
                    CheckTableCompatibility(logger, sourceTable);

                    GenerateColumnInformation(sourceTable, columns, updateColumns, updateColumnIndex, fillcolumns, replacer, splitter, merger,
                                              localKeyColumns, localKeyIndex, remoteKeyColumns, remoteKeyIndex, values, ref mergeIndexOffset, ref mergerCount,
                                              ref sqlRequestCount, sqlRequesters, errorLogger);

                    inputTypes = DataTableHelperClass.GetColumnTypes(sourceTable.GetSchemaTable(), columns);

                    converter = new Converter(inputTypes, converterProfile, sourceTable.SupportsExtendedDateTime);
                } catch (Exception e) {
                    logger.LogError("Error while preparing copy process.", e);
                    lock (statusLock) {
                        return new CopyResults(false, rowsChanged, rowCount ?? 0);
                    }
                }

                // The filtered read is used only when a filter is initialized and the data source
                // can apply it; otherwise every row is requested with the fill columns.
                if (tableMapping.SourceFilter.IsInitialized() && tableMapping.DataSource is IFilterReadableDataTable) {
                    receiver = ((IFilterReadableDataTable)tableMapping.DataSource).GetFilteredData(fillcolumns.AsReadOnly(), tableMapping.SourceFilter);
                } else {
                    receiver = ((IReadableDataTable)tableMapping.DataSource).GetData(fillcolumns.AsReadOnly());
                }
                receiver.GetDataCompleted += receiver_GetDataCompleted;

                recordChecker = ((ICheckableDataTable)sourceTable).GetRecordChecker(remoteKeyColumns.AsReadOnly());

                // The check runs after the receiver exists but before GetDataAsync, so no data is
                // requested when there is nothing to update.
                if (updateColumns.Count == 0) {
                    logger.LogError("There has to be at least one column which should be updated.");
                    return new CopyResults(false, rowsChanged, rowCount ?? 0);
                }
                updater = ((IUpdateableDataTable)sourceTable).GetRecordUpdater(updateColumns.AsReadOnly(), remoteKeyColumns.AsReadOnly(),
                                                                                                localKeyColumns.AsReadOnly());

                if (insertNew) {
                    writer = ((IInsertableDataTable)sourceTable).GetWriter(columns.AsReadOnly());
                }

                // Started under the guid lock so a concurrent Cancel either sees this guid or
                // waits for the request to begin.
                lock (receiverGuidLocker) {
                    receiver.GetDataAsync(receiverGuid);
                }

                Object[] sourceData = null;

                // Key and update buffers are allocated once and overwritten for each row.
                Object[] mergeKey = new Object[localKeyIndex.Count];
                Object[] updateValues = new Object[updateColumnIndex.Count];
                Object[] primaryKeyValues = new Object[remoteKeyIndex.Count];

                try {
                    // The loop condition, including RequestData, runs while workingLocker is held,
                    // and the lock is released while a row is processed. A row is fetched before
                    // working is checked, so after Cancel the last fetched row is dropped.
                    Monitor.Enter(workingLocker);
                    while (((sourceData = (Object[])receiver.RequestData()) != null) && working) {
                        Monitor.Exit(workingLocker);

                        // Replacers and splitters rewrite sourceData in place, in list order,
                        // before any value is copied out.
                        for (Int32 i = 0; i < replacer.Count; i++) {
                            replacer[i].Replace(ref sourceData);
                        }
                        for (Int32 i = 0; i < splitter.Count; i++) {
                            splitter[i].Split(ref sourceData);
                        }
                        // SQL requesters operate on values rather than on sourceData.
                        for (Int32 i = 0; i < sqlRequesters.Count; i++) {
                            sqlRequesters[i].Request(ref values);
                        }

                        // The first mergeIndexOffset slots come straight from the source row, and
                        // the next mergerCount slots come from mergers; for example, with offset 3
                        // and 2 mergers, values[0..2] are copied and values[3] and values[4] come
                        // from merger[0] and merger[1].
                        Array.Copy(sourceData, 0, values, 0, mergeIndexOffset);
                        for (Int32 i = mergeIndexOffset; i < (mergeIndexOffset + mergerCount); i++) {
                            values[i] = merger[i - mergeIndexOffset].Merge(ref sourceData);
                        }
                        // Keys and update values are picked after conversion, so they carry
                        // converted values.
                        converter.Convert(ref values);
                        // Gathers values by index; localKeyIndex [0, 2] gives mergeKey {values[0],
                        // values[2]}.
                        for (Int32 i = 0; i < localKeyIndex.Count; i++) {
                            mergeKey[i] = values[localKeyIndex[i]];
                        }
                        for (Int32 i = 0; i < updateColumnIndex.Count; i++) {
                            updateValues[i] = values[updateColumnIndex[i]];
                        }
                        for (Int32 i = 0; i < remoteKeyIndex.Count; i++) {
                            primaryKeyValues[i] = values[remoteKeyIndex[i]];
                        }

                        try {
                            // An update counts as a change only when UpdateRecord reports more
                            // than zero affected rows, while each successful insert counts as one.
                            // Per-row failures are logged and the loop continues. When insertNew
                            // is false, a missing record is skipped but still counted as
                            // proceeded.
                            if (recordChecker.IfRecord(primaryKeyValues)) {
                                try {
                                    if (updater.UpdateRecord(updateValues, primaryKeyValues, mergeKey) > 0) {
                                        lock (statusLock) {
                                            rowsChanged++;
                                        }
                                    }
                                } catch (Exception e) {
                                    logger.LogError(Resources.UnabletoupdaterecordP, e);
                                }
                            } else if (insertNew) {
                                try {
                                    writer.InsertRecord(values);
                                    lock (statusLock) {
                                        rowsChanged++;
                                    }
                                } catch (Exception e) {
                                    logger.LogError(String.Format(Resources.UnabletoinsertrecordP, GetRecordString(values, columns)), e);
                                }
                            }
                        } catch (Exception e) {
                            logger.LogError(Resources.UnabletocheckifrecordexistsP, e);
                        }

                        lock (statusLock) {
                            rowsProceeded++;
                            // The total is taken from the receiver on every row, since it may only
                            // become known while reading.
                            rowCount = receiver.RowCount;
                        }
                        Monitor.Enter(workingLocker);
                    }
                    // Buffered inserts are flushed only after the loop ends and only when a writer
                    // was created.
                    if (writer != null) {
                        writer.FlushData();
                    }
                } catch (Exception e) {
                    logger.LogError(Resources.Generalcopyerror, e);
                } finally {
                    // An exception thrown from row processing after the lock was released leaves
                    // it unheld, and Exit would then throw, so that failure is ignored here.
                    try {
                        Monitor.Exit(workingLocker);
                    } catch {}
                }
                lock (statusLock) {
                    lock (workingLocker) {
                        return new CopyResults(!working, rowsChanged, rowCount ?? 0);
                    }
                }
            }
        }

        /// <summary>
        /// Only reports errors from the asynchronous read, and only once Start has supplied a
        /// logger.
        /// </summary>
        private void receiver_GetDataCompleted(Object sender, AsyncCompletedEventArgs e) {
            if (e.Error != null && errorLogger != null) {
                errorLogger.LogError(Resources.ErrorWhilePreparingDataReader, e.Error);
            }
        }

        #region Load/Save

        /// <summary>
        /// A missing insertNew element leaves the current mode unchanged; an unparsable value is
        /// logged at info level and also leaves it unchanged.
        /// </summary>
        public override void LoadXML(XmlElement element) {
            try {
                if (element == null) {
                    return;
                }
                XmlNode xmlNode = element.SelectSingleNode("insertNew");
                if (xmlNode is XmlElement) {
                    insertNew = Convert.ToBoolean(xmlNode.InnerText);
                }
            } catch (Exception e) {
                RootLogger.Info(String.Format(Resources.Unabletoloadthecopymode0, ToString()), e);
            }
        }

        public override void SaveXML(XmlElement element) {
            try {
                if (element == null) {
                    return;
                }
                // Written as "True" or "False" by bool.ToString, which Convert.ToBoolean in
                // LoadXML reads back.
                XmlElement xmlElement = element.OwnerDocument.CreateElement("insertNew");
                xmlElement.InnerText = insertNew.ToString();
                element.AppendChild(xmlElement);
            } catch (Exception e) {
                RootLogger.Info(String.Format(Resources.Unabletosavecopymode0, ToString()), e);
            }
        }

        #endregion

        public override Object Clone() {
            // Copies only the mode; locks, guid, counters and run objects start fresh.
            return new UpdateCopyMode {insertNew = insertNew};
        }

        public override String ToString() {
            // The display name depends on the mode and also appears in the load and save log
            // messages.
            return insertNew ? Resources.Update : Resources.Updateexisting;
        }

        #endregion

        #region Specific properties

        /// <summary>
        /// If set to true, new records will be inserted into the destination table.
        /// </summary>
        public Boolean InsertNew {
            get { return insertNew; }
            set { insertNew = value; }
        }

        #endregion

        #region Overrides of CopyMode

        /// <summary>
        /// Returns if this copy mode requires comparing columns.
        /// </summary>
        /// <returns>
        /// True, if comparing columns are required.
        /// False, otherwise.
        /// </returns>
        public override Boolean ComparisonColumnsNeeded() {
            // Update matching always needs comparison columns, whichever mode is set.
            return true;
        }

        #endregion
    }
}
