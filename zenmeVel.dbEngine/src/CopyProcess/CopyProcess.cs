using System;
using System.Collections;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;

using zenmeVel.dbEngine.Profiles;
using zenmeVel.ModuleInterface.Classes;
using zenmeVel.Logging;
using zenmeVel.dbEngine.CopyModes;
using zenmeVel.CommonUtils.Utilities;
using zenmeVel.ActivationClient.Manager;

namespace zenmeVel.dbEngine.CopyProcess
{
    /// <summary>
    /// The class responsible for the copy process.
    /// </summary>
    public class CopyProcess
    {
        /// <summary>
        /// Permanent storing-folder for the copy process logs.
        /// </summary>
        public static readonly string copyProcessLog = System.IO.Path.Combine(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Properties.Settings.Default.AppDataPath), Properties.Settings.Default.CopyProcessLogPath);

        /// <summary>
        /// Delegate for handling the <see cref="StartProcessCompleted"/> event.
        /// </summary>
        public delegate void AsyncCompletedEventHandler(object sender, AsyncCompletedEventArgs e);

        #region Fields (13)         

        /// <summary>
        /// Stores the userState with the lifetime. Used for garbage collecting.
        /// </summary>
        private HybridDictionary userStateToLifetimeStartProcess = new HybridDictionary();

        /// <summary>
        /// The event for notifying after all copy process is completed.
        /// </summary>
        public event AsyncCompletedEventHandler StartProcessCompleted;
        /// <summary>
        /// Fires after a whole table mapping is complete.
        /// </summary>
        public event EventHandler<TableMappingCompletedEventArgs> TableMappingCompleted;
        
        /// <summary>
        /// Fires when beginning a new table mapping.
        /// </summary>
        /// <seealso cref="StartProcess"/>
        public event EventHandler<TableMappingStartedEventArgs> TableMappingStarted;
        /// <summary>
        /// The copy mode.
        /// </summary>
        private CopyMode copyMode;
        /// <summary>
        /// Indicates whether this <see cref="CopyProcess"/> is working.
        /// </summary>
        private bool working;
        /// <summary>
        /// The copy profile.
        /// </summary>
        private CopyProfile profile;
        /// <summary>
        /// Instance of the logger.
        /// </summary>
        private ILoggerInterface logger;
        /// <summary>
        /// Converter profile for converting the field mapping.
        /// </summary>
        private ConverterProfile converterProfile;
        /// <summary>
        /// Enumerator of the current copy process.
        /// </summary>
        private IEnumerator<TableMapping> enumerator;
        /// <summary>
        /// The synchronized lock object for starting the process.
        /// </summary>
        private object startProcessLocker = new object();
        /// <summary>
        /// The synchronized lock object for the to save working status.
        /// </summary>
        private object workingLocker = new object();

        /// <summary>
        /// Fires when a new table in the destination has been created.
        /// </summary>
        public event EventHandler<CopyMode.TableCreatedEventArgs> TableCreated;


        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="CopyProcess"/> class.
        /// </summary>
        /// <param name="profile">The copy profile.</param>
        /// <param name="logger">The logger instance.</param>
        /// <exception cref="ArgumentNullException"><paramref name="profile"/> is <see langword="null"/>.</exception>
        public CopyProcess(CopyProfile profile, ILoggerInterface logger)
        {
            // The profile is used without a null check; a null profile throws a
            // NullReferenceException on the next line's property access, not
            // ArgumentNullException.
            this.profile = profile;
            if (logger != null)
                this.logger = logger;
            else
                this.logger = RootLogger.GetRootLogger();
            this.converterProfile = profile.CopyConverterProfile;
        }

        #endregion Constructors 

        #region Methods (9) 

        /// <summary>
        /// Runs StartProcess on a dedicated thread. taskId must be unique among running operations,
        /// and completion is raised on the context captured here, usually the UI thread.
        /// </summary>
        public virtual void StartProcessAsync(object taskId)
        {
            // The operation is created on the calling thread so PostOperationCompleted can later
            // marshal back to that thread's synchronization context.
            AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);

            // The duplicate check and the insert happen under one lock, so two callers cannot both
            // register the same taskId.
            lock (userStateToLifetimeStartProcess.SyncRoot)
            {
                if (userStateToLifetimeStartProcess.Contains(taskId))
                {
                    throw new ArgumentException("Task ID parameter must be unique", "taskId");
                }

                userStateToLifetimeStartProcess[taskId] = asyncOp;
            }

            ThreadStart ts = new ThreadStart(delegate()
            {
                StartProcessCaller(asyncOp);
            });

            Thread t = new Thread(ts);
            //Sets thread name (for debugging purposes)
            t.Name = GetType().AssemblyQualifiedName + ": StartProcessAsync";
            // The thread is started before it is registered with the thread manager, so it can
            // already be running or even finished when Add is called.
            t.Start();

            //Add to thread manager for thread aborting
            ThreadManager.GetThreadManager().Add(t, CancelProcess, asyncOp.UserSuppliedState);
        }

        /// <summary>
        /// Callback function for the worker thread to verify if copy process has been executed successfully.
        /// </summary>
        /// <param name="asyncOp">The asynchronous op.</param>
        private void StartProcessCaller(AsyncOperation asyncOp)
        {
            // Exceptions are caught and passed along in the completion arguments instead of
            // escaping on the worker thread, where they would end the process.
            Exception e = null;

            // Run the actual code
            try
            {
                StartProcess();
            }
            catch (Exception ex)
            {
                e = ex;
            }

            // The cancelled flag is always false, even after CancelProcess; a cancel shows up only
            // as an earlier end of the loop.
            CompletionStartProcess(new AsyncCompletedEventArgs(e, false, asyncOp));
        }

        /// <summary>
        /// Cleanup the garbage and sends the important data of the execution to <see cref="StartProcessCompletedCaller(Object)">callback function</see>.
        /// </summary>
        /// <param name="state">The object with the event arguments.</param>
        /// <remarks>Event will be only called once.</remarks>
        private void CompletionStartProcess(object state)
        {
            AsyncCompletedEventArgs e = state as AsyncCompletedEventArgs;
            AsyncOperation asyncOp = (AsyncOperation)e.UserState;

            lock (userStateToLifetimeStartProcess.SyncRoot)
            {
                // The task ID is released before the completion event is posted, so a handler may
                // start a new run with the same ID.
                userStateToLifetimeStartProcess.Remove(asyncOp.UserSuppliedState);
            }

            asyncOp.PostOperationCompleted(
                new SendOrPostCallback(StartProcessCompletedCaller),
                e);
        }

        /// <summary>
        /// Callback function for the main thread to enable cross-threading events.
        /// </summary>
        /// <param name="state">The object with restored execution information.</param>
        private void StartProcessCompletedCaller(object state)
        {
            if (!(state is AsyncCompletedEventArgs))
                throw new ArgumentNullException();
            OnStartProcessCompleted((AsyncCompletedEventArgs)state); // Finally, fire the StartProcessCompleted event
        }

        /// <summary>
        /// Fires the <see cref="StartProcessCompleted">StartProcessCompleted</see> event.
        /// </summary>
        /// <param name="e">The arguments.</param>
        protected void OnStartProcessCompleted(AsyncCompletedEventArgs e)
        {
            if (StartProcessCompleted != null)
                StartProcessCompleted(this, e);
        }



        /// <summary>
        /// Starts the whole copy process.
        /// </summary>
        public void StartProcess()
        {
            // The outer lock serialises whole runs, so a second StartProcess waits until the first
            // has finished.
            lock (startProcessLocker)
            {
                lock (workingLocker)
                {
                    working = true;
                }

                // The enumerator is kept in a field so GetMappingStatus can see which mapping is
                // current.
                enumerator = profile.GetEnumerator();

                TableMapping tableMapping;
                Logger mappingLogger;
                CopyMode.CopyResults results;

                bool workingLocked = false;
                try
                {
                    // The evaluation limit warning is written once at the start of every run.
                    logger.LogWarning(String.Format(Properties.Resources.ThisEvaluationVersionIsLimitedTo0Records, EvaluationManager.MaxCopiedDataRecords));

                    // Entered manually rather than with lock because it is released and
                    // re-acquired each iteration; the workingLocked flag tells the finally block
                    // whether it is still held.
                    Monitor.Enter(workingLocker);
                    workingLocked = true;
                    copyMode = profile.CopyMode;
                    //Reregister event to ensure that only current method are in it
                    //(e.g. when multiple copy process are run after each ohter)
                    copyMode.TableCreated -= copyMode_TableCreated;
                    copyMode.TableCreated += copyMode_TableCreated;

                    // The working flag is read under workingLocker. A cancel takes effect only
                    // between tables, unless copyMode.Cancel stops the current table earlier.
                    while (enumerator.MoveNext() && working)
                    {
                        // Released during the table copy so CancelProcess can take the lock and
                        // clear working while a table is being processed.
                        Monitor.Exit(workingLocker);
                        workingLocked = false;

                        tableMapping = enumerator.Current;
                        // A null entry in the profile stops the whole run with an exception rather
                        // than skipping that table.
                        if (tableMapping == null)
                            throw new ArgumentNullException();
                        copyMode.TableMapping = tableMapping;
                        copyMode.ConverterProfile = converterProfile;
                        if (TableMappingStarted != null)
                            TableMappingStarted(this, new TableMappingStartedEventArgs(tableMapping));

                        mappingLogger = new Logger(String.Format(Properties.Resources.TableMappingLog, tableMapping.DataSource.ToString(), tableMapping.DataDestination.ToString()));
                        // The per-table logger is hooked into the main logger so its entries also
                        // reach the run log.
                        logger.HookInLogger(mappingLogger);
                        mappingLogger.LogInfo(String.Format(Properties.Resources.TableMappingStarted, tableMapping.DataSource.ToString(), tableMapping.DataDestination.ToString()));

                        results = copyMode.Start(mappingLogger);

                        mappingLogger.LogInfo(String.Format(Properties.Resources.TableMappingFinished, results.RowsCount.ToString(), results.RowsChanged.ToString()));

                        if (TableMappingCompleted != null)
                        {
                            TableMappingCompleted(this, new TableMappingCompletedEventArgs(tableMapping, results));
                        }

                        // Re-acquired before the next loop test so the working check is made under
                        // the lock.
                        Monitor.Enter(workingLocker);
                        workingLocked = true;
                    }
                }
                finally
                {
                    if (workingLocked)
                        Monitor.Exit(workingLocker);
                }

                // Reached only on normal completion; if a table throws, working stays true until
                // CancelProcess or the next run resets it.
                lock (workingLocker)
                {
                    working = false;
                }
            }
        }

        /// <summary>
        /// Gets a new revolving copy process logger.
        /// </summary>
        /// <returns></returns>
        public static XMLLogWriter GetRevolvingCopyProcessLogger()
        {
            // Rotation happens before the new file is created, so the folder can end up holding
            // RevolvingLogs + 1 files.
            if (!Directory.Exists(copyProcessLog))
                Directory.CreateDirectory(copyProcessLog);

            //Ensure that the files are removed if the amount is exceeded (2x prevents accidental breaks)
            for (int i = 0; i < Properties.Settings.Default.RevolvingLogs * 2 && Directory.GetFiles(copyProcessLog).Length > Properties.Settings.Default.RevolvingLogs; i++)
            {
                DeleteOldestCopyProcessLog();
            }

            // The name comes from the current time as text in the current culture, stripped down
            // to safe characters by FilenameFromTitle.
            string filename = FilenameFromTitle(DateTime.Now.ToString());
            string fullname = filename + ".xml";

            int z = 1;
            // Runs started within the same second get the same name, so a suffix " (1)", " (2)", …
            // is added until the name is unused.
            while (File.Exists(Path.Combine(copyProcessLog, fullname)))
            {
                fullname = filename + " (" + z.ToString() + ").xml";
                z++;
            }

            return new XMLLogWriter(Path.Combine(copyProcessLog, fullname));
        }


        /// <summary>
        /// Converts a text to a valid filename.
        /// </summary>
        /// <param name="name">The text.</param>
        /// <returns>The valid filename.</returns>
        public static string FilenameFromTitle(string name)
        {
            String validFilename = name.Trim();
            // Everything except ASCII letters, digits, '_', '@', '.' and '-' is removed, including
            // spaces and path separators.
            validFilename = Regex.Replace(validFilename, @"[^a-zA-Z0-9_@\.\-]", "");
            // Long names keep their last 50 characters, which preserves the end of the text; for a
            // timestamp that end changes most often.
            if (validFilename.Length > 50)
                validFilename = validFilename.Substring(validFilename.Length - 50);
            // Leading and trailing '-' and '.' are trimmed after the cut. The result may be empty
            // if nothing valid remains.
            validFilename = validFilename.TrimStart(new char[] { '-', '.' });
            validFilename = validFilename.TrimEnd(new char[] { '-', '.' });
            return validFilename;
        }

        /// <summary>
        /// Deletes the oldest copy process log.
        /// </summary>
        private static void DeleteOldestCopyProcessLog()
        {
            DateTime oldTime = DateTime.MaxValue;
            String oldFile = "";
            // Age is decided by last write time, not by file name. If the folder is empty, oldFile
            // stays "" and the delete fails silently.
            foreach (String file in Directory.GetFiles(copyProcessLog))
            {
                if (File.GetLastWriteTime(file) < oldTime)
                {
                    oldTime = File.GetLastWriteTime(file);
                    oldFile = file;
                }
            }
            // A failed delete (for example a file locked by another writer) is ignored; the
            // caller's bounded loop then simply stops trying.
            try
            {
                File.Delete(oldFile);
            }
            catch
            {
            }
        }


        /// <summary>
        /// Called on <see cref="TableCreated"/>. Do not call directly.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">The event arguments.</param>
        private void copyMode_TableCreated(object sender, CopyMode.TableCreatedEventArgs e)
        {
            if (TableCreated != null)
                TableCreated(this, e);
        }

        /// <summary>
        /// Cancels this action.
        /// </summary>
        public void CancelProcess(Object taskId)
        {
            lock (workingLocker)
            {
                // Setting working under the lock only stops the loop before the next table;
                // copyMode.Cancel below is what interrupts the current one.
                working = false;
            }
            // copyMode is null until a run has begun, and it is read without a lock.
            if (copyMode != null)
                copyMode.Cancel();
        }

        /// <summary>
        /// Gets the status of the current mapping when working on a mapping.
        /// </summary>
        /// <returns>The status of the num of processed records and rows changed. If nothing is processed at the moment or not working <see langword="null"/> is returned.</returns>
        public MappingStatus GetMappingStatus()
        {
            // working and enumerator are read without workingLocker. Calling this before any run
            // has started throws, because enumerator is still null.
            if (working && enumerator.Current != null)
                return copyMode.GetMappingStatus();
            return null;
        }

        /// <summary>
        /// Arguments for the <see cref="CopyProcess.TableMappingCompleted"/> event.
        /// </summary>
        public class TableMappingCompletedEventArgs : EventArgs
        {
            #region Fields (2) 

            /// <summary>
            /// The table mapping which has finished.
            /// </summary>
            private TableMapping actualMapping;
            /// <summary>
            /// The result of the table mapping.
            /// </summary>
            private CopyMode.CopyResults copyResults;

            #endregion Fields 

            #region Properties (2) 

            /// <summary>
            /// Gets the actual table mapping. 
            /// Especially important when updating/inserting/merging, because the actual mapping differs from the mapping used for execution.
            /// </summary>
            /// <value>The actual table mapping.</value>
            public TableMapping ActualTableMapping
            {
                get { return actualMapping; }
            }



            /// <summary>
            /// Gets or sets the copy results.
            /// </summary>
            /// <value>The copy results.</value>
            public CopyMode.CopyResults CopyResults
            {
                get { return copyResults; }
                set { copyResults = value; }
            }

            #endregion Properties 

            #region Constructors (1) 

            /// <summary>
            /// Initializes a new instance of the <see cref="TableMappingCompletedEventArgs"/> class.
            /// </summary>
            /// <param name="actualTableMapping">The actual table mapping.</param>
            /// <param name="copyResults">The copy results.</param>
            public TableMappingCompletedEventArgs(TableMapping actualTableMapping, CopyMode.CopyResults copyResults)
            {
                this.actualMapping = actualTableMapping;
                this.copyResults = copyResults;
            }

            #endregion Constructors 
        }

        /// <summary>
        /// Arguments for the <see cref="CopyProcess.TableMappingStarted"/> event.
        /// </summary>
        public class TableMappingStartedEventArgs : EventArgs
        {
            #region Fields (1) 
            /// <summary>
            /// The actual table mapping.
            /// </summary>
            private TableMapping actualMapping;
            #endregion Fields 
            #region Properties (1) 
            /// <summary>
            /// Gets the actual table mapping.
            /// </summary>
            /// <value>The actual table mapping.</value>
            public TableMapping ActualTableMapping
            {
                get { return actualMapping; }
            }
            #endregion Properties 
            #region Constructors (1) 
            /// <summary>
            /// Initializes a new instance of the <see cref="TableMappingStartedEventArgs"/> class.
            /// </summary>
            /// <param name="actualTableMapping">The actual table mapping.</param>
            public TableMappingStartedEventArgs(TableMapping actualTableMapping)
            {
                this.actualMapping = actualTableMapping;
            }
            #endregion Constructors 
        }
        /// <summary>
        /// Represents the current status of the copy mode process.
        /// </summary>
        public class MappingStatus
        {
            #region Fields (4) 

            /// <summary>
            /// The total num of records to process. If not set this value is <c>null</c>.
            /// </summary>
            private Nullable<long> rowCount = null;
            /// <summary>
            /// The rows actual changed.
            /// </summary>
            private long rowsChanged = 0;
            /// <summary>
            /// The rows actaul proceeded.
            /// </summary>
            private long rowsProceeded = 0;
            /// <summary>
            /// The actual processed table mapping.
            /// </summary>
            private TableMapping tableMapping;

            #endregion Fields 

            #region Properties (4) 

            /// <summary>
            /// Gets the total num of records to process. If not set this value is <c>null</c>.
            /// </summary>
            /// <value>The num of records to process. If not set this value is <c>null</c>.</value>
            public Nullable<long> RowCount
            {
                get { return rowCount; }
            }

            /// <summary>
            /// Gets the rows actaul proceeded.
            /// </summary>
            /// <value>The rows proceeded.</value>
            public long RowsProceeded
            {
                get { return rowsProceeded; }
            }

            /// <summary>
            /// Gets the rows actual changed.
            /// </summary>
            /// <value>The rows changed.</value>
            public long RowsChanged
            {
                get { return rowsChanged; }
            }

            /// <summary>
            /// Gets the actual processed table mapping.
            /// </summary>
            /// <value>The table mapping.</value>
            public TableMapping Mapping
            {
                get { return tableMapping; }
            }

            #endregion Properties 

            #region Constructors (1) 
            /// <summary>
            /// Initializes a new instance of the <see cref="MappingStatus"/> class.
            /// </summary>
            /// <param name="mapping">The actual processed table mapping.</param>
            /// <param name="rowCount">The total num of records to process. <c>null</c> if not set.</param>
            /// <param name="rowsProceeded">The num of rows already proceeded.</param>
            /// <param name="rowsChanged">The num of rows actual changed.</param>
            public MappingStatus(TableMapping mapping, Nullable<long> rowCount, long rowsProceeded, long rowsChanged)
            {
                this.tableMapping = mapping;
                this.rowCount = rowCount;
                this.rowsProceeded = rowsProceeded;
                this.rowsChanged = rowsChanged;
            }
            #endregion Constructors 
        }

        #endregion Methods 
    }
}
