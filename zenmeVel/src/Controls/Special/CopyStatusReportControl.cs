/*
 * Runs a copy of the table mappings in a profile and shows its progress. Refresh sets the profile,
 * lists one row per mapping with the mapping as its Tag, and resets the bar, the label and the log
 * button. StartProcess connects a logger to a log writer, starts the copy engine asynchronously
 * under a new task id, and starts a polling timer. Engine events update each mapping's row, found
 * through its Tag; the timer shows the counts for the current mapping, and the completion handler
 * stops the timer, fills the bar and shows the log. The started field decides what
 * StartStopProcess does.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using zenmeVel.dbEngine.Profiles;
using zenmeVel.Logging;
using CopyProcessEngine = zenmeVel.dbEngine.CopyProcess.CopyProcess;

namespace zenmeVel.Controls.Special
{
    /// <summary>
    /// The progress step of a copy job: lists the table mappings of the profile, runs the copy
    /// process for them, shows each mapping's progress and result, and offers the process log.
    /// </summary>
    public class CopyStatusReportControl : UserControl
    {
        public enum CopyStatus
        {
            NotStarted,
            Started
        }

        /// <summary>
        /// Passes the path of the log file written during the run to ProcessCompleted subscribers.
        /// </summary>
        public class ProcessCompletedEventArgs : EventArgs
        {
            private string xmlLogFile;

            public ProcessCompletedEventArgs(string xmlLogFile)
            {
                this.xmlLogFile = xmlLogFile;
            }

            public string XmlLogFile
            {
                get { return xmlLogFile; }
            }
        }

        public event EventHandler ProcessStarted;
        public event EventHandler<ProcessCompletedEventArgs> ProcessCompleted;

        private CopyProfile profile;
        private CopyProcessEngine process;
        private XMLLogWriter logWriter;
        /// <summary>
        /// The id the run was started with; CancelProcess is given the same id.
        /// </summary>
        private object taskId;
        private CopyStatus started = CopyStatus.NotStarted;

        private ListView mappingList;
        private Panel bottomPanel;
        private ProgressBar progressBar;
        private Label statusLabel;
        private LogButton logButton;
        private Timer timer;

        public CopyStatusReportControl()
        {
            InitializeComponent();
        }

        public CopyStatus Started
        {
            get { return started; }
        }

        /// <summary>
        /// Lists the table mappings of the profile, each with the state "waiting".
        /// </summary>
        public void Refresh(CopyProfile profile)
        {
            // The profile is kept for StartProcess and for later runs started by StartStopProcess.
            this.profile = profile;
            started = CopyStatus.NotStarted;
            mappingList.Items.Clear();
            foreach (TableMapping mapping in profile)
            {
                // The status text sits in column index 2, which the event handlers overwrite; the
                // Tag lets ItemOf find the row for a mapping.
                ListViewItem item = new ListViewItem(new string[] { mapping.DataSource.ToString(), mapping.DataDestination.ToString(), "waiting" });
                item.Tag = mapping;
                mappingList.Items.Add(item);
            }
            progressBar.Value = 0;
            statusLabel.Text = "";
            logButton.Visible = false;
        }

        public void StartProcess()
        {
            // Each run gets its own log writer, whose File goes to the log button and to
            // ProcessCompleted at the end.
            logWriter = CopyProcessEngine.GetRevolvingCopyProcessLogger();
            Logger logger = new Logger(Properties.Resources.CopyProcess);
            logger.AddWriterToAllLogEvents(logWriter.Write);
            RootLogger.GetRootLogger().HookInLogger(logger, Level.Warning);

            process = new CopyProcessEngine(profile, logger);
            process.TableMappingStarted += new EventHandler<CopyProcessEngine.TableMappingStartedEventArgs>(process_TableMappingStarted);
            process.TableMappingCompleted += new EventHandler<CopyProcessEngine.TableMappingCompletedEventArgs>(process_TableMappingCompleted);
            process.StartProcessCompleted += new CopyProcessEngine.AsyncCompletedEventHandler(process_StartProcessCompleted);
            taskId = Guid.NewGuid();
            // started is set before the asynchronous start, so a StopProcess issued right after
            // this call reaches this run.
            started = CopyStatus.Started;
            process.StartProcessAsync(taskId);
            timer.Start();
            if (ProcessStarted != null)
            {
                ProcessStarted(this, EventArgs.Empty);
            }
        }

        public void StopProcess()
        {
            // Does nothing unless a process exists and a run is marked as started.
            if (process != null && started == CopyStatus.Started)
            {
                process.CancelProcess(taskId);
            }
        }

        public void StartStopProcess()
        {
            if (started == CopyStatus.Started)
            {
                StopProcess();
            }
            else
            {
                // Resets every row to "waiting" with the last profile; Refresh must have been
                // called once, because a null profile fails in its loop.
                Refresh(profile);
                StartProcess();
            }
        }

        private ListViewItem ItemOf(TableMapping mapping)
        {
            // Compares Tags by reference; returns null when the mapping is not listed, and the
            // handlers then leave the list unchanged.
            foreach (ListViewItem item in mappingList.Items)
            {
                if (item.Tag == mapping)
                {
                    return item;
                }
            }
            return null;
        }

        private void process_TableMappingStarted(object sender, CopyProcessEngine.TableMappingStartedEventArgs e)
        {
            // When the event is raised off the UI thread, BeginInvoke posts the same handler to
            // the UI thread without waiting.
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler<CopyProcessEngine.TableMappingStartedEventArgs>(process_TableMappingStarted), sender, e);
                return;
            }
            ListViewItem item = ItemOf(e.ActualTableMapping);
            if (item != null)
            {
                item.SubItems[2].Text = "copying";
            }
        }

        private void process_TableMappingCompleted(object sender, CopyProcessEngine.TableMappingCompletedEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler<CopyProcessEngine.TableMappingCompletedEventArgs>(process_TableMappingCompleted), sender, e);
                return;
            }
            ListViewItem item = ItemOf(e.ActualTableMapping);
            if (item != null && e.CopyResults != null)
            {
                // Gives, for example, "done, 120 of 150 records" or "cancelled, 40 of 150
                // records".
                item.SubItems[2].Text = (e.CopyResults.Cancelled ? "cancelled, " : "done, ") + e.CopyResults.RowsChanged + " of " + e.CopyResults.RowsCount + " records";
            }
        }

        private void process_StartProcessCompleted(object sender, AsyncCompletedEventArgs e)
        {
            timer.Stop();
            // A finished run can be started again (the quick export's start button).
            started = CopyStatus.NotStarted;
            // The bar is filled whether the run succeeded or failed.
            progressBar.Value = progressBar.Maximum;
            statusLabel.Text = e.Error != null ? e.Error.Message : "Completed";
            logButton.LogFile = logWriter.File;
            logButton.Visible = true;
            if (ProcessCompleted != null)
            {
                ProcessCompleted(this, new ProcessCompletedEventArgs(logWriter.File));
            }
        }

        /// <summary>
        /// Shows the records done of the mapping being copied.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            CopyProcessEngine.MappingStatus status;
            try
            {
                status = process.GetMappingStatus();
            }
            catch (NullReferenceException)
            {
                // The process marks itself working a moment before it has a mapping to report.
                return;
            }
            // With no mapping in progress, the label keeps its last text.
            if (status == null || status.Mapping == null)
            {
                return;
            }
            // Gives, for example, "A -> B: 300 / 1200 records"; without a known row count the " /
            // n" part is left out.
            statusLabel.Text = status.Mapping.DataSource + " -> " + status.Mapping.DataDestination + ": " + status.RowsProceeded + (status.RowCount.HasValue ? " / " + status.RowCount.Value : "") + " records";
            if (status.RowCount.HasValue && status.RowCount.Value > 0)
            {
                // The value is scaled to Maximum: 300 of 1200 rows with Maximum 100 gives 25.
                // Math.Min caps it when more rows are processed than were counted, and the check
                // for a row count above 0 avoids dividing by zero.
                progressBar.Value = (int)Math.Min(progressBar.Maximum, status.RowsProceeded * progressBar.Maximum / status.RowCount.Value);
            }
        }

        /// <summary>
        /// The timer ticks every 500 ms once StartProcess starts it.
        /// </summary>
        private void InitializeComponent()
        {
            this.mappingList = new ListView();
            this.bottomPanel = new Panel();
            this.progressBar = new ProgressBar();
            this.statusLabel = new Label();
            this.logButton = new LogButton();
            this.timer = new Timer();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            this.mappingList.Columns.Add("Source", 220);
            this.mappingList.Columns.Add("Destination", 220);
            this.mappingList.Columns.Add("Status", 260);
            this.mappingList.Dock = DockStyle.Fill;
            this.mappingList.FullRowSelect = true;
            this.mappingList.View = View.Details;
            // The progress bar, the status text and the log button stay below the list.
            this.bottomPanel.Dock = DockStyle.Bottom;
            this.bottomPanel.Height = 58;
            this.progressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.progressBar.Location = new System.Drawing.Point(0, 6);
            this.progressBar.Size = new System.Drawing.Size(780, 20);
            this.statusLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.statusLabel.AutoEllipsis = true;
            this.statusLabel.Location = new System.Drawing.Point(0, 34);
            this.statusLabel.Size = new System.Drawing.Size(690, 20);
            this.logButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.logButton.Location = new System.Drawing.Point(705, 32);
            this.logButton.Visible = false;
            this.bottomPanel.Controls.Add(this.progressBar);
            this.bottomPanel.Controls.Add(this.statusLabel);
            this.bottomPanel.Controls.Add(this.logButton);
            this.bottomPanel.Size = new System.Drawing.Size(780, 58);
            this.timer.Interval = 500;
            this.timer.Tick += new EventHandler(this.timer_Tick);
            this.Controls.Add(this.mappingList);
            this.Controls.Add(this.bottomPanel);
            this.Size = new System.Drawing.Size(780, 412);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
