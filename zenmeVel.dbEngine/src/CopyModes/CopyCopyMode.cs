using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Threading;
using System.Xml;
using zenmeVel.dbEngine.CopyProcess;
using zenmeVel.dbEngine.Properties;
using zenmeVel.Logging;
using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.ModuleInterface.Interfaces.DataObject.CopyProcess;
using zenmeVel.CommonUtils.Utilities;

namespace zenmeVel.dbEngine.CopyModes
{
    /// <summary>
    /// Die Klasse repräsentiert den einfachen CopyCopyMode.
    /// In diesem Kopiermodus werden Daten von einer Quelltabelle in die Zieltabelle kopiert. Es kann
    /// eingestellt werden, ob vor dem eigentlichen Kopiervorgang die Zieldaten gelöscht werden sollen
    /// und ob neue Daten zu den bestehenden hinzugefügt oder die bestehenden mit den Quelldaten überschrieben
    /// werden sollen.
    /// </summary>
    public class CopyCopyMode : CopyMode
    {
        #region Private members

        /// <summary>
        /// Volatile Member variable. Wird verwendet, um einen laufenden Kopiervorgang zu markieren und 
        /// gegebenenfalls abzubrechen.
        /// </summary>
        private volatile bool working = false;
        /// <summary>
        /// Guards the working flag so that Start, Cancel and the copy loop see a consistent value;
        /// the copy loop holds this lock only while it evaluates its loop condition.
        /// </summary>
        private object workingLocker = new object();

        /// <summary>
        /// Hilfsvariable, die hilft den korrekten Datenempfänger beim Empfangen von Daten für
        /// diesen Kopiermodus zu erkennen.
        /// </summary>
        Guid receiverGuid=System.Guid.NewGuid();
        /// <summary>
        /// Serialises the swap of receiverGuid in Start against Cancel and GetDataAsync, so a
        /// cancel always targets the guid the current receiver was started with.
        /// </summary>
        private object receiverGuidLocker = new object();

        /// <summary>
        /// Member-Variable, in der der Logger gespeichert ist, welcher zur Fehlerprotokollierung verwendet wird.
        /// </summary>
        private ILoggerInterface errorLogger = null;

        /// <summary>
        /// Attribut, in dem abgelegt ist, ob die Zieltabelle auch vor der Durchfuehrung
        /// des Kopiervorgangs geloescht werden soll oder nicht.
        /// </summary>
        private bool deleteDestinationData = false;

        /// <summary>
        /// Attribut, in dem abgelegt ist, ob im Zieltabelle neue Datensaetze nur eingefügt werden
        /// sollen oder ob die bestehenden per Update-Befehl aktualisiert werden sollen.
        /// </summary>
        private bool addMode = false;

        /// <summary>
        /// Volatile Hilfsvariable, in der der Datenempfänger
        /// für den Kopiervorgang abgelegt werden kann.
        /// </summary>
        private volatile BaseDataReceiver receiver = null;

        /// <summary>
        /// Hilfsvariable, in der der Datenschreiber
        /// für den Kopiervorgang abgelegt werden kann.
        /// </summary>
        private BaseWriter writer = null;

        /// <summary>
        /// Hilfsvariable, in der der Prüfer für die Existenz eines Datensatzes
        /// für den Kopiervorgang abgelegt werden kann.
        /// </summary>
        private BaseRecordChecker recordChecker = null;

        #endregion

        /// <summary>
        /// Statische Methode zur Erzeugung eine CopyCopyMode-Objektes, welches für den Kopiervorgang
        /// mit Anhängen der Daten eingestellt ist.
        /// </summary>
        /// <returns>Neue Instanz des CopyCopyMode-Objektes</returns>
        public static CopyCopyMode GetAppendCopyMode()
        {
            return new CopyCopyMode() { DeleteDestinationData = false, AddMode = true };
        }

        /// <summary>
        /// Statische Methode zur Erzeugung eine CopyCopyMode-Objektes, welches für den Kopiervorgang
        /// mit Überschreiben der Daten eingestellt ist.
        /// </summary>
        /// <returns>Neue Instanz des CopyCopyMode-Objektes</returns>
        public static CopyCopyMode GetTransferCopyMode()
        {
            return new CopyCopyMode() { DeleteDestinationData = false, AddMode = false };
        }

        /// <summary>
        /// Statische Methode zur Erzeugung eine CopyCopyMode-Objektes, welches für den Kopiervorgang
        /// mit Löschen und Überschreiben der Daten eingestellt ist.
        /// </summary>
        /// <returns>Neue Instanz des CopyCopyMode-Objektes</returns>
        public static CopyCopyMode GetDeleteAndCopyCopyMode()
        {
            return new CopyCopyMode() { DeleteDestinationData = true, AddMode = false };
        }

        #region Methods

        public override CopyResults Start(ILoggerInterface logger)
        {
            errorLogger = logger;
            CopyResults result;
            lock (workingLocker)
            {
                // Set before the copy starts so that a Cancel arriving during preparation already
                // stops the loop before the first record.
                working = true;
            }
            try
            {
                lock (receiverGuidLocker)
                {
                    // Regenerated per run under its lock, because Cancel reads the guid
                    // concurrently.
                    receiverGuid = Guid.NewGuid();
                }
                result = StartInternal(logger);
            }
            catch (Exception e)
            {
                logger.LogError(Resources.FatalcopyerrorP, e);
                lock (statusLock)
                {
                    // rowCount may still be null here, so 0 is reported as the total.
                    result = new CopyResults(false, rowsChanged, rowCount.GetValueOrDefault(0));
                }
            }
            finally
            {
                lock (workingLocker)
                {
                    working = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Bricht den Kopiervorgang durch Umsetzung eines Synchronisationsobjektes ab.
        /// </summary>
        public override void Cancel()
        {
            lock (workingLocker)
            {
                working = false;
                lock (receiverGuidLocker)
                {
                    if (receiver != null)
                    {
                        receiver.CancelGetData(receiverGuid);
                    }
                }
            }
        }

        /// <summary>
        /// Interne Kopiermethode.
        /// </summary>
        /// <param name="logger">Logger-Objekt zur Protokollierung von Fehlern</param>
        /// <returns>Endergebnis des Kopiervorgangs</returns>
        private CopyResults StartInternal(ILoggerInterface logger)
        {
            lock (tableMappingLock)
            {
                if (converterProfile == null || tableMapping == null || logger == null)
                {
                    // All three objects are required; the missing one is not identified.
                    throw new NullReferenceException();
                }
                lock (statusLock)
                {
                    // Counters are reset under statusLock because progress can be read while a
                    // copy runs.
                    rowCount = null;
                    rowsProceeded = 0;
                    rowsChanged = 0;
                }
                //Virtuelle Zieltabelle für die Modifikationsregeln anlegen
                IDataTable virtualDestination = null;

                //Datenbankinformationen vorbereiten
                List<string> columns = new List<string>();
                List<string> directColumns = new List<string>();
                List<int> splitColumns = new List<int>();
                List<string> directRuleColumns = new List<string>();
                List<Replacer> replacers = new List<Replacer>();
                List<Splitter> splitters = new List<Splitter>();
                List<Merger> mergers = new List<Merger>();
                List<SQLRequester> SQLRequesters = new List<SQLRequester>();
                List<string> checkColumns = new List<string>();
                List<int> checkColumnsPositions = new List<int>();
                List<string> orderColumns = new List<string>();
                List<int> orderColumnsPositions = new List<int>();
                object[] values = new object[tableMapping.GetFieldMappingCount()];
                int directColumnsCount = 0;
                int mergerRuleCount = 0;
                int SQLRuleCount = 0;

                //Allgemeine Typinfomationen
                ReadOnlyCollection<Type> columnTypes = null; ;

                //Converter anlegen
                Converter converter = null;

                try
                {
                    //Virtuelle Zieltabelle anlegen
                    virtualDestination = CreateVirtualTable(logger);

                    //Vor dem eigentlichen Copy-Vorgang noch einmal auf Kompatibilität prüfen
                    CheckTableCompatibility(logger, virtualDestination);

                    //Hilfsobjekte füllen, die allgemein gebraucht werden
                    GenerateColumnInformation(virtualDestination, columns, directColumns, splitColumns,
                        directRuleColumns, replacers, splitters, mergers, orderColumns, orderColumnsPositions,
                        checkColumns, checkColumnsPositions, values, ref directColumnsCount, ref mergerRuleCount,
                        ref SQLRuleCount, SQLRequesters, logger);

                    //Typinformationen holen
                    columnTypes = DataTableHelperClass.GetColumnTypes(virtualDestination.GetSchemaTable(),columns);
                    converter = new Converter(columnTypes, converterProfile, virtualDestination.SupportsExtendedDateTime);
                }
                catch (Exception e)
                {
                    logger.LogError("Error while preparing copy process.", e);
                    lock (statusLock)
                    {
                        // Preparation failed before any data was read or deleted, so the counters
                        // are still at the values just reset.
                        return new CopyResults(false, rowsChanged, rowCount.GetValueOrDefault(0));
                    }
                }

                //Zieldaten löschen, falls eingestellt
                if (deleteDestinationData && !(addMode && checkColumns.Count == 0))
                {
                    ((IDeletableDataTable)virtualDestination).DeleteAllRecords();
                }

                //Datenobjekte vorbereiten
                if (tableMapping.SourceFilter.IsInitialized() && tableMapping.DataSource is IFilterReadableDataTable)
                {
                    // The filtered read is used only when a filter is set and the source supports
                    // it; otherwise the filter is ignored and all rows are read.
                    receiver = ((IFilterReadableDataTable)tableMapping.DataSource).GetFilteredData(directRuleColumns.AsReadOnly(), tableMapping.SourceFilter);
                }
                else
                {
                    receiver = ((IReadableDataTable)tableMapping.DataSource).GetData(directRuleColumns.AsReadOnly());
                }
                receiver.GetDataCompleted += new System.ComponentModel.AsyncCompletedEventHandler(receiver_GetDataCompleted);
                writer = ((IInsertableDataTable)virtualDestination).GetWriter(columns.AsReadOnly());
                if (addMode)
                {
                    // Append mode needs at least one check column to detect existing rows. This
                    // destination is not cleared when this check fails.
                    if (checkColumns.Count == 0)
                    {
                        logger.LogError("To append new records at least one primary column has to be selected.");
                        return new CopyResults(false, rowsChanged, rowCount.GetValueOrDefault(0));
                    }
                    recordChecker = ((ICheckableDataTable)virtualDestination).GetRecordChecker(checkColumns.AsReadOnly());
                }

                //Kopiervorgang vorbereiten
                lock (receiverGuidLocker)
                {
                    // A fresh guid is assigned at every Start, so a CancelGetData call with a guid
                    // from an earlier run does not affect this receiver.
                    receiver.GetDataAsync(receiverGuid);
                }
                object[] record = null;
                object[] checkRecord = new object[checkColumnsPositions.Count];
                //Tatsächlichen Copy-Vorgang vorbereiten
                try
                {
                    try
                    {
                        Monitor.Enter(workingLocker);
                        // The lock is held across RequestData and the working test, so Cancel
                        // blocks until the current condition check finishes. Every path back to
                        // this test must re-enter the lock, because the first statement in the
                        // body exits it.
                        while ((record = (object[])receiver.RequestData()) != null && working)
                        {
                            // Released for the per-record work so that Cancel is not blocked while
                            // a record is converted and written.
                            Monitor.Exit(workingLocker);
                            //für jeden Datensatz die Modifikationsregel für Ersetzen durchführen
                            for (int i = 0; i < replacers.Count; i++)
                            {

                                // Replacers run before splitters, and both run before mergers, so
                                // each rule sees the record as changed by the rules before it.
                                replacers[i].Replace(ref record);
                            }

                            //für jeden Datensatz die Modifikationsregel für aufteilen durchführen
                            for (int i = 0; i < splitters.Count; i++)
                            {

                                splitters[i].Split(ref record);
                            }

                            //für jeden Datensatz die Datenanforderungsregel durchführen
                            for (int i = 0; i < SQLRequesters.Count; i++)
                            {
                                // Requesters write into values before the direct columns and
                                // mergers fill their slots, so they must target positions from
                                // directColumnsCount + mergerRuleCount onward, or their results
                                // are overwritten.
                                SQLRequesters[i].Request(ref values);
                            }

                            //Daten in das Werte-Array vor dem Konvertieren einfügen
                            Array.Copy(record,0,values,0,directColumnsCount);
                            for (int i = directColumnsCount; i < directColumnsCount + mergerRuleCount; i++)
                            {
                                values[i] = mergers[i - directColumnsCount].Merge(ref record);
                            }

                            //Converter auf Datensatz anwenden
                            converter.Convert(ref values);

                            //Prüfungsdatensatz korrekt zusammenbauen
                            bool doUpdate = true;
                            if (addMode)
                            {
                                for (int i = 0; i < checkColumnsPositions.Count; i++)
                                {
                                    // checkColumnsPositions index into the converted values, so
                                    // the existence check compares destination-typed values, not
                                    // raw source values.
                                    checkRecord[i] = values[checkColumnsPositions[i]];
                                }
                                try
                                {
                                    if (recordChecker.IfRecord(checkRecord))
                                    {
                                        doUpdate = false;
                                    }
                                }
                                catch (Exception e)
                                {
                                    logger.LogError(Resources.UnabletocheckifrecordexistsP, e);
                                    // continue skips the Monitor.Enter at the end of the body, so
                                    // the lock has to be taken again here. Without it, the next
                                    // Exit would throw SynchronizationLockException. A record
                                    // whose existence check fails is skipped without counting it
                                    // in rowsProceeded.
                                    Monitor.Enter(workingLocker);
                                    continue;
                                }
                            }

                            //Datensatz evtl. schreiben
                            if (doUpdate)
                            {
                                try
                                {
                                    writer.InsertRecord(values);
                                    lock (statusLock)
                                    {
                                        rowsChanged++;
                                    }
                                }
                                catch (Exception e)
                                {
                                    logger.LogError(String.Format(Resources.UnabletoinsertrecordP, GetRecordString(values, columns)), e);
                                }
                            }

                            //StatusInformationen updaten
                            lock (statusLock)
                            {
                                rowsProceeded++;
                                // RowCount may stay null until the receiver knows the total;
                                // callers read it through GetValueOrDefault(0).
                                rowCount = receiver.RowCount;
                            }
                            Monitor.Enter(workingLocker);
                        }

                        //Nach der Schleife abschließende Kopiertätigkeiten durchführen
                        writer.FlushData();
                    }
                    catch (Exception e)
                    {
                        logger.LogError(Resources.Generalcopyerror, e);
                    }
                }
                finally
                {
                    try
                    {
                        // The lock is held here only when the loop ended through its condition;
                        // after an exception inside the body it is not held. The empty catch
                        // absorbs the resulting SynchronizationLockException.
                        Monitor.Exit(workingLocker);
                    }
                    catch { }
                }

                //CopyResult erzeugen
                lock (statusLock)
                {
                    lock (workingLocker)
                    {
                        // Success means the run was not cancelled: Cancel sets working to false,
                        // while a normal end leaves it true. Failures on single records still
                        // report success.
                        return new CopyResults(!working, rowsChanged, rowCount.GetValueOrDefault(0));
                    }

                }
            }
        }

        #region Eventhandler

        void receiver_GetDataCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // This runs on the receiver's completion, possibly on another thread. errorLogger is
            // null until Start has run.
            if (e.Error != null && errorLogger != null)
            {
                errorLogger.LogError(Resources.ErrorWhilePreparingDataReader, e.Error);
            }

        }

        #endregion

        #endregion

        #region Getter/Setter

        /// <summary>
        /// Setzt oder gibt eine Eigenschaft wieder, die angibt, ob die Daten vor dem Kopiervorgang
        /// in der Zieltabelle komplett gelöscht werden soll.
        /// </summary>
        public bool DeleteDestinationData
        {
            get
            {
                return deleteDestinationData;
            }
            set
            {
                deleteDestinationData = value;
            }
        }

        /// <summary>
        /// Setzt oder gibt eine Eigenschaft wieder, die angibt, ob bei einem Kopiervorgang die Datensätze
        /// der Zieltabelle erhalten bleiben sollen oder ob die Daten überschrieben werden sollen.
        /// </summary>
        public bool AddMode
        {
            get
            {
                return addMode;
            }
            set
            {
                addMode = value;
            }
        } 
        #endregion

        #region Interface-Implementation


        public override bool CheckDestinationTableForCompatibility(IDataTable table)
        {
            // The destination must always accept inserts. Deletion support is required only when
            // clearing first, and record checking only in append mode.
            if (table is IInsertableDataTable
                && ((deleteDestinationData && table is IDeletableDataTable) || !deleteDestinationData)
                && ((addMode && table is ICheckableDataTable) || !addMode))
            {
                return true;
            }
            return false;
        }

        public override bool CheckSourceTableForCompatibility(IDataTable table)
        {
            return table is IReadableDataTable;
        }

        #region LoadSaveXML

        public override void LoadXML(XmlElement element)
        {
            try
            {
                if (element == null)
                {
                    return;
                }
                //Das Element für den DeleteDestination Status holen und den Wert korrekt setzen
                XmlNode deleteDestinationNode = element.SelectSingleNode("deleteDestination");
                // A missing node leaves the current value unchanged. Unparsable text throws, is
                // logged, and stops loading, so addMode stays unchanged as well.
                if (deleteDestinationNode is XmlElement)
                {
                    deleteDestinationData = Convert.ToBoolean(deleteDestinationNode.InnerText);
                }
                //Das Element für den AddMode Status holen und den Wert korrekt setzen
                XmlNode addModeNode = element.SelectSingleNode("addMode");
                if (addModeNode is XmlElement)
                {
                    addMode = Convert.ToBoolean(addModeNode.InnerText);
                }
            }
            catch (Exception e)
            {
                RootLogger.Info(String.Format(Resources.Unabletoloadthecopymode0, this.ToString()), e);
            }
        }

        public override void SaveXML(XmlElement element)
        {
            try
            {
                if (element == null)
                {
                    return;
                }
                //Das Element für den DeleteDestination Status anlegen und den Wert korrekt setzen
                XmlElement deleteDestinationElement = element.OwnerDocument.CreateElement("deleteDestination");
                // bool.ToString writes "True"/"False", which Convert.ToBoolean in LoadXML reads
                // back.
                deleteDestinationElement.InnerText = deleteDestinationData.ToString();
                element.AppendChild(deleteDestinationElement);
                XmlElement addModeElement = element.OwnerDocument.CreateElement("addMode");
                addModeElement.InnerText = addMode.ToString();
                element.AppendChild(addModeElement);
            }
            catch (Exception e)
            {
                RootLogger.Info(String.Format(Resources.Unabletosavecopymode0, this.ToString()), e);
            }
        }

        #endregion

        #endregion

        #region Overrides

        /// <summary>
        /// Erzeugt einen Klon des CopyCopyMode.
        /// </summary>
        /// <returns>Erzeugter Klon</returns>
        public override object Clone()
        {
            // Copies only the two mode flags; run state and the table mapping are not carried into
            // the clone.
            return new CopyCopyMode() {deleteDestinationData = deleteDestinationData, addMode = addMode };
        }

        /// <summary>
        /// Gibt den Textwert des Copymodes wieder.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Delete combined with append has no factory method, but it can be set through the
            // properties or XML.
            if (deleteDestinationData && addMode)
            {
                return Resources.DeleteANDAppend;
            }
            else if (deleteDestinationData)
            {
                return Resources.DeleteANDCopy;
            }
            else if (addMode)
            {
                return Resources.Append;
            }
            else
            {
                return Resources.Transfer;
            }
        }

        /// <summary>
        /// Prüft, ob für diesen Copy-Modus Vergleichsspalten benötigt werden.
        /// </summary>
        /// <returns>true, wenn Vergleichsspalten benötigt werden</returns>
        public override bool ComparisonColumnsNeeded()
        {
            // Only append mode compares records, so only it needs comparison columns.
            return addMode;
        }

        #endregion
    }
}
