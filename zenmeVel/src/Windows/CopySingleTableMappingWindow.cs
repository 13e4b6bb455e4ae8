#region

using zenmeVel.CommonUtils.Utilities;
using zenmeVel.dbEngine.Profiles;
using zenmeVel.Properties;
using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;
using zenmeVel.ModuleInterface.Classes.CopyProcess.Export;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using FieldSource = zenmeVel.dbEngine.Profiles.FieldMapping.FieldSource;
using FieldStatus = zenmeVel.dbEngine.Profiles.TableMapping.FieldStatus;
using MergeSource = zenmeVel.dbEngine.Profiles.FieldMapping.MergeSource;
using NoSource = zenmeVel.dbEngine.Profiles.FieldMapping.NoSource;
using ReplacementSource = zenmeVel.dbEngine.Profiles.FieldMapping.ReplacementSource;
using ScriptSource = zenmeVel.dbEngine.Profiles.FieldMapping.ScriptSource;
using SQLSource = zenmeVel.dbEngine.Profiles.FieldMapping.SQLSource;
using SourceModes = zenmeVel.dbEngine.Profiles.FieldMapping.SourceModes;
using SplitSource = zenmeVel.dbEngine.Profiles.FieldMapping.SplitSource;
using ValueSource = zenmeVel.dbEngine.Profiles.FieldMapping.ValueSource;

#endregion

namespace zenmeVel.Windows
{
    /// <summary>
    /// Edits one table mapping as one grid row per destination column. Each row's tag holds its
    /// field mapping, and Save writes the mapped rows back into preferredMapping.
    /// </summary>
    public class CopySingleTableMappingWindow : ModernBaseWindow
    {
        /// <summary>
        /// These values index fieldMappingGrid.Columns directly, so their order must match the
        /// order of the Columns.AddRange call in InitializeComponent.
        /// </summary>
        private enum Columns
        {
            SourcePrim,
            Source,
            Options,
            Image,
            DestPrim,
            Destination,
            Comparison
        }

        private FieldStatus fieldStatus;

        /// <summary>
        /// Guards both the row fill in RefreshMapping and Save, so a save never reads the rows
        /// while they are being rebuilt.
        /// </summary>
        private readonly object lockObject = new object();

        /// <summary>
        /// the table mapping we need to return
        /// </summary>
        private TableMapping preferredMapping;

        /// <summary>
        /// the copy profile to work with
        /// </summary>
        private CopyProfile copyProfile;

        /// <summary>
        /// the source schema
        /// </summary>
        private DataTable sourceSchema;

        /// <summary>
        /// the destination schema
        /// </summary>
        private DataTable destinationSchema;

        #region public methods

        /// <summary>
        /// constructor for editing an existing tableMapping
        /// </summary>
        /// <param name="copyProfile"></param>
        /// <param name="preferredMapping"></param>
        public CopySingleTableMappingWindow(CopyProfile copyProfile, TableMapping preferredMapping)
        {
            InitializeComponent();

            //initialize all values
            this.preferredMapping = preferredMapping;
            this.copyProfile = copyProfile;

            RestorePositions();
        }

        /// <summary>
        /// refreshes to handle new tablemapping
        /// </summary>
        protected void RefreshMapping()
        {
            FieldMapping mapping;
            //clear all rows -> we have to rebuild them
            fieldMappingGrid.Rows.Clear();

            //sets schemata for tables - we need them
            sourceSchema = preferredMapping.DataSource.GetSchemaTable(true);
            if (preferredMapping.DataDestination is VirtualTable)
            {
                // A virtual destination has no schema of its own, so the grid gets one row per
                // source column.
                destinationSchema = sourceSchema; //change to normal source schema
            }
            else
            {
                destinationSchema = preferredMapping.DataDestination.GetSchemaTable(true);
            }

            //if there are no comparison columns needed, we hide that field...
            if (!copyProfile.CopyMode.ComparisonColumnsNeeded())
            {
                fieldMappingGrid.Columns[(int)Columns.Comparison].ReadOnly = true;
                fieldMappingGrid.Columns[(int)Columns.Comparison].Visible = false;
            }
            else
            {
                fieldMappingGrid.Columns[(int)Columns.Comparison].ReadOnly = false;
                fieldMappingGrid.Columns[(int)Columns.Comparison].Visible = true;
            }

            //fills all rows
            foreach (DataColumn column in destinationSchema.Columns)
            {
                //try to get the corresponding fieldMapping
                FieldMapping fm = preferredMapping.GetFieldMapping(column.ColumnName);
                //if not found, create new field mapping
                if (fm == null)
                {
                    fm = new FieldMapping();
                    fm.Destination = column.ColumnName;
                    fm.Source = new NoSource();
                    //setup modes if column is primary column...
                    if (destinationSchema.IsPrimaryColumn(column))
                    {
                        fm.Primary = true;
                        fm.ComparisonColumn = false;
                    }
                    else
                    {
                        fm.Primary = false;
                    }
                }
                else
                {
                    //get a copy of found FieldMapping
                    mapping = fm.Clone() as FieldMapping;
                    fm = mapping;
                }

                lock (lockObject)
                {
                    // Detach the change handler while a row is filled. Otherwise setting the
                    // source cell would run fieldMapping_CellValueChanged, which replaces
                    // fm.Source with a new, empty source object, so a configured value, SQL or
                    // replacement would be lost.
                    fieldMappingGrid.CellValueChanged -= fieldMapping_CellValueChanged;
                    SetRowContent(AddRow(fm), fm);
                    fieldMappingGrid.CellValueChanged += fieldMapping_CellValueChanged;
                }
                //add a row and set its content
            }

            // Recounted after all rows exist, so the display reflects the rebuilt grid.
            CheckFieldStatus();
        }

        private void CopySingleTableMappingWindow_Load(object sender, EventArgs e)
        {
            RefreshMapping();
            // Runs after RefreshMapping because destinationSchema is only assigned there.
            fieldMappingDisplay.SetData(preferredMapping.DataSource, preferredMapping.DataDestination,
                                        preferredMapping.GetFieldStatus(destinationSchema));
        }

        /// <summary>
        /// return value if there is a tablemapping for this copy process
        /// </summary>
        public FieldStatus FieldStatus
        {
            get { return fieldStatus; }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// save mapping
        /// </summary>
        public FieldStatus Save()
        {
            lock (lockObject)
            {
                // Status rules: a mapped row sets AllFields unless HalfFilledFields was already
                // reached. An unmapped row sets HalfFilledFields only once the status has left
                // NoFields. HalfFilledFields then stays. Example: rows mapped, unmapped, mapped
                // give AllFields, HalfFilledFields, HalfFilledFields. Unmapped rows before the
                // first mapped one are counted after the loop, as CheckFieldStatus counts them.
                FieldStatus newFieldStatus = FieldStatus.None;
                // Field mappings are rebuilt from the row tags, so rows left on no source are
                // dropped from preferredMapping.
                preferredMapping.RemoveAllFieldMappings();
                foreach (DataGridViewRow row in fieldMappingGrid.Rows)
                {
                    FieldMapping fm = row.Tag as FieldMapping;
                    if (fm.Source.SourceMode != SourceModes.None)
                    {
                        //only add them if setup
                        preferredMapping.AddFieldMapping(fm);
                        //toggle field status accordingly
                        if (newFieldStatus != FieldStatus.Some)
                            newFieldStatus = FieldStatus.All;
                    }
                    else
                    {
                        if (newFieldStatus != FieldStatus.None)
                            newFieldStatus = FieldStatus.Some;
                    }
                }

                if (newFieldStatus == FieldStatus.All && preferredMapping.GetFieldMappingCount() < fieldMappingGrid.Rows.Count)
                    newFieldStatus = FieldStatus.Some;

                //return wanted status
                fieldStatus = newFieldStatus;
                return newFieldStatus;
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// adds new row to the grid and returns a reference to the added row
        /// </summary>
        protected DataGridViewRow AddRow(FieldMapping fieldMapping)
        {
            // Items are added per cell and not per column, because the SQL entry and the source
            // column list depend on this mapping's data source and destination.
            fieldMappingGrid.Rows.Add(1);
            DataGridViewRow row = fieldMappingGrid.Rows[fieldMappingGrid.Rows.Count - 1];
            DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)row.Cells[(int)Columns.Source];
            cell.Sorted = false;
            //add entries for different modes
            cell.Items.Add("");
            cell.Items.Add(Resources.ValuePPP);
            cell.Items.Add(Resources.ReplacementtablePPP);
            cell.Items.Add(Resources.SplitPPP);
            cell.Items.Add(Resources.MergefieldsPPP);
            // SQL is offered only when the source or the destination can answer SQL requests.
            if ((preferredMapping.DataSource is ISQLValueRequester) ||
                (preferredMapping.DataDestination is ISQLValueRequester))
            {
                cell.Items.Add(Resources.SQLPPP);
            }

            // Source column names follow the mode labels. fieldMapping_CellValueChanged reads any
            // text that matches no label as a column name, so a column whose name equals a label
            // text is read as that mode.
            foreach (DataColumn column in sourceSchema.Columns)
            {
                cell.Items.Add(column.ColumnName);
            }
            return row;
        }

        /// <summary>
        /// adds the content of the fieldMapping for one row
        /// </summary>
        /// <param name="row"></param>
        /// <param name="fieldMapping"></param>
        protected void SetRowContent(DataGridViewRow row, FieldMapping fieldMapping)
        {
            // The row tag is the single link from a grid row to its mapping. All event handlers
            // and Save read it from here.
            row.Tag = fieldMapping;
            //source
            DataGridViewComboBoxCell cbCell = (DataGridViewComboBoxCell)row.Cells[(int)Columns.Source];
            switch (fieldMapping.Source.SourceMode)
            {
                case SourceModes.Script:
                    cbCell.Value = Resources.ScriptPPP;
                    break;
                case SourceModes.SQL:
                    cbCell.Value = Resources.SQLPPP;
                    break;
                case SourceModes.Split:
                    cbCell.Value = Resources.SplitPPP;
                    break;
                case SourceModes.Value:
                    cbCell.Value = Resources.ValuePPP;
                    break;
                case SourceModes.Replacement:
                    cbCell.Value = Resources.ReplacementtablePPP;
                    break;
                case SourceModes.Merge:
                    cbCell.Value = Resources.MergefieldsPPP;
                    break;
                case SourceModes.Field:
                    string text = ((FieldSource)fieldMapping.Source).Field.ToString();
                    if (cbCell.Items.Contains(text))
                    {
                        cbCell.Value = text;
                    }
                    else
                    {
                        // The stored source column is not offered in this combo. The mapping falls
                        // back to no source, so Save drops it.
                        fieldMapping.Source = new NoSource();
                        cbCell.Value = "";
                    }
                    break;
                default:
                    cbCell.Value = "";
                    break;
            }

            //set the options column, image column and the primary column
            SetOptionsColumn(row, fieldMapping);
            SetImageColumn(row, fieldMapping);
            SetPrimaryColumn(row, fieldMapping);

            //setting destinations
            row.Cells[(int)Columns.Destination].Value = fieldMapping.Destination;
            row.Cells[(int)Columns.Comparison].Value = fieldMapping.ComparisonColumn;
        }

        /// <summary>
        /// handles the enable states of the statements in the form
        /// </summary>
        protected void SetOptionsColumn(DataGridViewRow row, FieldMapping fieldMapping)
        {
            DataGridViewLinkCell cell = (DataGridViewLinkCell)row.Cells[(int)Columns.Options];
            //handle enable state of the different combos
            switch (fieldMapping.Source.SourceMode)
            {
                case SourceModes.None:
                    cell.Value = "";
                    break;
                case SourceModes.Field:
                    cell.Value = "";
                    break;
                case SourceModes.Script:
                    // An empty text means the source is not configured yet, so the link offers to
                    // set it instead of edit it, and the tooltip is cleared.
                    if (string.IsNullOrEmpty(fieldMapping.Source.ToString()))
                    {
                        cell.Value = Resources.SetscriptPPP;
                        cell.ToolTipText = "";
                    }
                    else
                    {
                        cell.Value = Resources.EditscriptPPP;
                        cell.ToolTipText = fieldMapping.Source.ToString();
                    }
                    break;
                case SourceModes.SQL:
                    if (string.IsNullOrEmpty(fieldMapping.Source.ToString()))
                    {
                        cell.Value = Resources.SetSQLPPP;
                        cell.ToolTipText = "";
                    }
                    else
                    {
                        cell.Value = Resources.EditSQLPPP;
                        cell.ToolTipText = fieldMapping.Source.ToString();
                    }
                    break;
                case SourceModes.Value:
                    if (string.IsNullOrEmpty(fieldMapping.Source.ToString()))
                    {
                        cell.Value = Resources.SetvaluePPP;
                        cell.ToolTipText = "";
                    }
                    else
                    {
                        cell.Value = Resources.EditvaluePPP;
                        cell.ToolTipText = fieldMapping.Source.ToString();
                    }
                    break;
                case SourceModes.Replacement:
                    if (string.IsNullOrEmpty(fieldMapping.Source.ToString()))
                    {
                        cell.Value = Resources.SetreplacementPPP;
                        cell.ToolTipText = "";
                    }
                    else
                    {
                        cell.Value = Resources.EditreplacementPPP;
                        cell.ToolTipText = fieldMapping.Source.ToString();
                    }
                    break;
                case SourceModes.Split:
                    cell.Value = Resources.EditSplitPPP;
                    break;
                case SourceModes.Merge:
                    cell.Value = Resources.ConfiguremergePPP;
                    cell.ToolTipText = "";
                    break;
            }
        }

        /// <summary>
        /// handles the primary column content
        /// </summary>
        /// <param name="row"></param>
        /// <param name="fieldMapping"></param>
        protected void SetPrimaryColumn(DataGridViewRow row, FieldMapping fieldMapping)
        {
            DataGridViewImageCell cell = (DataGridViewImageCell)row.Cells[(int)Columns.DestPrim];
            // Primary and comparison handling apply only to rows that have a source.
            if (fieldMapping.Source as NoSource == null) //if there is a source
            {
                // A destination key column always shows the primary icon and has its comparison
                // flag forced off. fieldMapping_CellClick does not let the user toggle it.
                if (destinationSchema.IsPrimaryColumn(destinationSchema.GetColumn(fieldMapping.Destination)))
                {
                    cell.Value = Resources.primary; //set destination primary also
                    row.Cells[(int)Columns.Comparison].ReadOnly = true; //set it to unchangeable
                    row.Cells[(int)Columns.Comparison].Value = false; //make it false
                    fieldMapping.ComparisonColumn = false;
                    // Returning here skips the reset below, which would make the comparison cell
                    // editable again.
                    return; //exit on destination primary - force comparisons
                }
                if (fieldMapping.Primary)
                {
                    cell.Value = Resources.primary_green; //set primary field
                    row.Cells[(int)Columns.Comparison].ReadOnly = true; //set it to unchangeable
                    row.Cells[(int)Columns.Comparison].Value = false; //make it false
                    fieldMapping.ComparisonColumn = false;
                    return; //exit - we don't need the rest is already correct
                }
            }
            // Reached for rows with no source and for non-primary mapped rows. The comparison
            // value is only written when the copy mode uses comparison columns, because the column
            // is hidden otherwise.
            cell.Value = Resources.field;
            row.Cells[(int)Columns.Comparison].ReadOnly = false; //set it to changeable
            if (copyProfile.CopyMode.ComparisonColumnsNeeded())
            {
                row.Cells[(int)Columns.Comparison].Value = fieldMapping.ComparisonColumn;
            }
        }

        /// <summary>
        /// sets the image column of the row
        /// </summary>
        /// <param name="row"></param>
        /// <param name="fieldMapping"></param>
        protected void SetImageColumn(DataGridViewRow row, FieldMapping fieldMapping)
        {
            DataGridViewImageCell cell = (DataGridViewImageCell)row.Cells[(int)Columns.Image];
            switch (fieldMapping.Source.SourceMode)
            {
                case SourceModes.None:
                    cell.ValueIsIcon = false;
                    cell.Value = Resources.nonearrow;
                    break;
                default:
                    cell.ValueIsIcon = false;
                    cell.Value = Resources.copyarrow;
                    break;
            }
        }

        #endregion

        #region events

        private void fieldMapping_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == (int)Columns.Source && e.RowIndex >= 0)
            {
                if (fieldMappingGrid.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewComboBoxCell)
                {
                    // Opens the source dropdown on the first click instead of needing one click to
                    // select the cell and another to open it.
                    fieldMappingGrid.BeginEdit(true);
                    if (fieldMappingGrid.EditingControl is ComboBox)
                    {
                        ComboBox combo = (ComboBox)fieldMappingGrid.EditingControl;
                        combo.DroppedDown = true;
                    }
                }
            }
            else if (e.ColumnIndex == (int)Columns.DestPrim && e.RowIndex >= 0)
            {
                FieldMapping fm = fieldMappingGrid.Rows[e.RowIndex].Tag as FieldMapping;
                // The primary flag can only be toggled on mapped rows that are not destination key
                // columns.
                if ((fm.Source as NoSource == null)) //if there is a source
                {
                    if (
                        !destinationSchema.IsPrimaryColumn(destinationSchema.GetColumn(fm.Destination))
                        ) //and it's not a designated destination primary
                    {
                        if (fm.Primary)
                        {
                            fm.Primary = false; //toggle flag
                            // A column taken out of the key becomes a comparison column when the
                            // copy mode needs them, because a row is never both key and
                            // comparison.
                            if (copyProfile.CopyMode.ComparisonColumnsNeeded())
                            {
                                fm.ComparisonColumn = true; //can't combine the 2 of them
                            }
                        }
                        else
                        {
                            fm.Primary = true; //toggle flag
                        }

                        SetPrimaryColumn(fieldMappingGrid.Rows[e.RowIndex], fm);
                    }
                }
            }
        }

        /// <summary>
        /// Counts rows with a source. Example: 3 of 5 rows mapped gives HalfFilledFields, 0 gives
        /// NoFields and 5 gives AllFields.
        /// </summary>
        private void CheckFieldStatus()
        {
            int cnt = 0;
            foreach (DataGridViewRow row in fieldMappingGrid.Rows)
            {
                FieldMapping fm = row.Tag as FieldMapping;
                if ((fm != null) && (fm.Source as NoSource == null))
                {
                    cnt++;
                }
            }

            //halffilled
            if (cnt == 0)
            {
                fieldMappingDisplay.FieldStatus = FieldStatus.None;
            }
            else if (cnt < fieldMappingGrid.Rows.Count)
            {
                fieldMappingDisplay.FieldStatus = FieldStatus.Some;
            }
            else
            {
                fieldMappingDisplay.FieldStatus = FieldStatus.All;
            }
        }

        private void fieldMapping_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Commits a combo selection at once, so CellValueChanged fires on the pick itself and
            // not only when the cell loses focus.
            if (fieldMappingGrid.IsCurrentCellDirty)
            {
                if ((fieldMappingGrid.EditingControl is ComboBox))
                {
                    fieldMappingGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }
        }

        /// <summary>
        /// A source pick replaces the whole source object, so any settings of the previous source
        /// are discarded.
        /// </summary>
        private void fieldMapping_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if ((e.RowIndex >= 0))
            {
                //handle selection of source in source combo box
                if ((e.ColumnIndex == (int)Columns.Source))
                {
                    string text = "";
                    //ignore events caused by wrong comboboxes, filter events through nulls
                    if (fieldMappingGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null)
                    {
                        text = fieldMappingGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
                    }
                    FieldMapping fm = fieldMappingGrid.Rows[e.RowIndex].Tag as FieldMapping;
                    if (text == Resources.ScriptPPP)
                    {
                        fm.Source = new ScriptSource();
                    }
                    else if (text == Resources.ValuePPP)
                    {
                        fm.Source = new ValueSource();
                    }
                    else if (text == Resources.ReplacementtablePPP)
                    {
                        fm.Source = new ReplacementSource();
                    }
                    else if (text == Resources.MergefieldsPPP)
                    {
                        fm.Source = new MergeSource();
                    }
                    else if (text == Resources.SQLPPP)
                    {
                        fm.Source = new SQLSource();
                    }
                    else if (text == Resources.SplitPPP)
                    {
                        fm.Source = new SplitSource();
                    }
                    else if (text == "")
                    {
                        fm.Source = new NoSource();
                    }
                    else
                    {
                        FieldSource fs = new FieldSource();
                        fs.Field = text;
                        fm.Source = fs;
                    }

                    // The options link, arrow, primary state and overall status all depend on the
                    // source mode, so all are refreshed after every source change.
                    SetOptionsColumn(fieldMappingGrid.Rows[e.RowIndex], fm);
                    SetImageColumn(fieldMappingGrid.Rows[e.RowIndex], fm);
                    SetPrimaryColumn(fieldMappingGrid.Rows[e.RowIndex], fm);
                    CheckFieldStatus();
                }
                //handle comparison column value change
                if ((e.ColumnIndex == (int)Columns.Comparison))
                {
                    FieldMapping fm = fieldMappingGrid.Rows[e.RowIndex].Tag as FieldMapping;
                    // Only a boolean value updates the flag, so a null cell value leaves
                    // ComparisonColumn unchanged.
                    if ((fieldMappingGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value is Boolean))
                    {
                        fm.ComparisonColumn =
                            (Boolean)fieldMappingGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                    }
                }
            }
        }

        private void defaultMappingBtn_Click(object sender, EventArgs e)
        {
            // RefreshMapping rebuilds every row from preferredMapping, so source choices made only
            // in the grid rows are replaced by what this call leaves there.
            preferredMapping.SetupDefaultFieldMapping(copyProfile.CopyMode, sourceSchema, destinationSchema);
            RefreshMapping();
        }

        private void removeAllMappingsBtn_Click(object sender, EventArgs e)
        {
            // After this every row is rebuilt with no source, except destination key columns,
            // which start out marked as primary.
            preferredMapping.RemoveAllFieldMappings();
            RefreshMapping();
        }

        private void fieldMappingGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if ((e.ColumnIndex == (int)Columns.Options) && (e.RowIndex >= 0))
            {
                //help function to access properties of selected field mapping
                FieldMapping fm = fieldMappingGrid.Rows[e.RowIndex].Tag as FieldMapping;
                // Each editor changes the source object in place. The link text is refreshed
                // afterwards because it depends on whether the source is configured.
                if (fm.Source is ReplacementSource)
                {
                    ReplacementTableWindow rtWindow = new ReplacementTableWindow(fm.Source as ReplacementSource,
                                                                                 sourceSchema.Columns,
                                                                                 Math.Max(0, sourceSchema.Columns.IndexOf(fm.Destination)));
                    rtWindow.ShowDialog();
                    //update the link column for this row
                    SetOptionsColumn(fieldMappingGrid.Rows[e.RowIndex], fm);
                }
                else if (fm.Source is MergeSource)
                {
                    FieldMergeWindow mWindow = new FieldMergeWindow(fm.Source as MergeSource, sourceSchema.Columns);
                    mWindow.ShowDialog();
                    //update the link column for this row
                    SetOptionsColumn(fieldMappingGrid.Rows[e.RowIndex], fm);
                }
                else if (fm.Source is ValueSource)
                {
                    ValueSource vs = fm.Source as ValueSource;
                    InputBox ib = new InputBox(Resources.Value,
                                               Resources.TypeInDesiredValue, vs.Value, true);
                    // The value is stored only on OK. Cancelling keeps the previous value and the
                    // link text.
                    if (ib.ShowDialog() == DialogResult.OK)
                    {
                        vs.Value = ib.Value;
                        //update the link column for this row
                        SetOptionsColumn(fieldMappingGrid.Rows[e.RowIndex], fm);
                    }
                }
                else if (fm.Source is SQLSource)
                {
                    //calling the window...
                    ISQLValueRequester reqRef = preferredMapping.DataDestination as ISQLValueRequester;
                    // With a virtual destination, the source also serves as the destination-side
                    // requester, so both editor arguments refer to the source.
                    if (preferredMapping.DataDestination is VirtualTable)
                    {
                        reqRef = preferredMapping.DataSource as ISQLValueRequester; //if dst is vtable, use src
                    }
                    // With neither side able to answer SQL requests, no editor is opened and the
                    // row keeps its current source.
                    if ((!(preferredMapping.DataSource is ISQLValueRequester)) && (reqRef == null))
                    {
                        return; //this combination must not happen - do nothing
                    }
                    FieldSQLWindow fsWindow = new FieldSQLWindow(fm.Source as SQLSource,
                                                                 preferredMapping.DataSource as ISQLValueRequester,
                                                                 reqRef);
                    fsWindow.ShowDialog();
                    //update the link column for this row
                    SetOptionsColumn(fieldMappingGrid.Rows[e.RowIndex], fm);
                }
                else if (fm.Source is SplitSource)
                {
                    FieldSplitWindow fsWindow = new FieldSplitWindow(fm.Source as SplitSource,
                                                                     sourceSchema.Columns, Math.Max(0, sourceSchema.Columns.IndexOf(fm.Destination)));
                    fsWindow.ShowDialog();
                    SetOptionsColumn(fieldMappingGrid.Rows[e.RowIndex], fm);
                }
            }
        }

        #endregion

        private void oneOnOneMapBtn_Click(object sender, EventArgs e)
        {
            // Same as the default mapping: the grid is rebuilt from preferredMapping, and row
            // edits not yet saved are replaced.
            preferredMapping.Setup1On1FieldMapping(copyProfile.CopyMode, sourceSchema, destinationSchema);
            RefreshMapping();
        }

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Designer

        private IContainer components;
        private DataGridView fieldMappingGrid;
        private zenmeVel.Controls.Special.FieldMappingDisplay fieldMappingDisplay;
        private Button oneOnOneMapBtn;
        private Button autoMapBtn;
        private Button deleteAllBtn;
        private DataGridViewImageColumn SourcePrimaryColumn;
        private DataGridViewComboBoxColumn Source;
        private DataGridViewLinkColumn Options;
        private DataGridViewImageColumn arrowColumn;
        private DataGridViewImageColumn DestinationPrimaryColumn;
        private DataGridViewTextBoxColumn Destination;
        private DataGridViewCheckBoxColumn ComparisonColumn;
        private Elegant.Ui.Button okButton;
        private Elegant.Ui.Button cancelButton;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(zenmeVel.Windows.CopySingleTableMappingWindow));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.oneOnOneMapBtn = new System.Windows.Forms.Button();
            this.autoMapBtn = new System.Windows.Forms.Button();
            this.deleteAllBtn = new System.Windows.Forms.Button();
            this.fieldMappingGrid = new System.Windows.Forms.DataGridView();
            this.SourcePrimaryColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.Source = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.Options = new System.Windows.Forms.DataGridViewLinkColumn();
            this.arrowColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.DestinationPrimaryColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.Destination = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ComparisonColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.fieldMappingDisplay = new zenmeVel.Controls.Special.FieldMappingDisplay();
            this.okButton = new Elegant.Ui.Button();
            this.cancelButton = new Elegant.Ui.Button();
            ((System.ComponentModel.ISupportInitialize)(this.fieldMappingGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // oneOnOneMapBtn
            // 
            this.oneOnOneMapBtn.AccessibleDescription = null;
            this.oneOnOneMapBtn.AccessibleName = null;
            resources.ApplyResources(this.oneOnOneMapBtn, "oneOnOneMapBtn");
            this.oneOnOneMapBtn.BackgroundImage = null;
            this.oneOnOneMapBtn.Font = null;
            this.oneOnOneMapBtn.Image = global::zenmeVel.Properties.Resources.ArrangeSideBySideHS;
            this.oneOnOneMapBtn.Name = "oneOnOneMapBtn";
            this.oneOnOneMapBtn.UseVisualStyleBackColor = true;
            this.oneOnOneMapBtn.Click += new System.EventHandler(this.oneOnOneMapBtn_Click);
            // 
            // autoMapBtn
            // 
            this.autoMapBtn.AccessibleDescription = null;
            this.autoMapBtn.AccessibleName = null;
            resources.ApplyResources(this.autoMapBtn, "autoMapBtn");
            this.autoMapBtn.BackgroundImage = null;
            this.autoMapBtn.Font = null;
            this.autoMapBtn.Image = global::zenmeVel.Properties.Resources.Edit_UndoHS;
            this.autoMapBtn.Name = "autoMapBtn";
            this.autoMapBtn.UseVisualStyleBackColor = true;
            this.autoMapBtn.Click += new System.EventHandler(this.defaultMappingBtn_Click);
            // 
            // deleteAllBtn
            // 
            this.deleteAllBtn.AccessibleDescription = null;
            this.deleteAllBtn.AccessibleName = null;
            resources.ApplyResources(this.deleteAllBtn, "deleteAllBtn");
            this.deleteAllBtn.BackgroundImage = null;
            this.deleteAllBtn.Font = null;
            this.deleteAllBtn.Image = global::zenmeVel.Properties.Resources.delete;
            this.deleteAllBtn.Name = "deleteAllBtn";
            this.deleteAllBtn.UseVisualStyleBackColor = true;
            this.deleteAllBtn.Click += new System.EventHandler(this.removeAllMappingsBtn_Click);
            // 
            // fieldMappingGrid
            // 
            this.fieldMappingGrid.AccessibleDescription = null;
            this.fieldMappingGrid.AccessibleName = null;
            this.fieldMappingGrid.AllowUserToAddRows = false;
            this.fieldMappingGrid.AllowUserToDeleteRows = false;
            this.fieldMappingGrid.AllowUserToResizeColumns = false;
            this.fieldMappingGrid.AllowUserToResizeRows = false;
            resources.ApplyResources(this.fieldMappingGrid, "fieldMappingGrid");
            this.fieldMappingGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.fieldMappingGrid.BackgroundImage = null;
            this.fieldMappingGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.fieldMappingGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SourcePrimaryColumn,
            this.Source,
            this.Options,
            this.arrowColumn,
            this.DestinationPrimaryColumn,
            this.Destination,
            this.ComparisonColumn});
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.fieldMappingGrid.DefaultCellStyle = dataGridViewCellStyle1;
            this.fieldMappingGrid.Font = null;
            this.fieldMappingGrid.MultiSelect = false;
            this.fieldMappingGrid.Name = "fieldMappingGrid";
            this.fieldMappingGrid.RowHeadersVisible = false;
            this.fieldMappingGrid.RowTemplate.Height = 23;
            this.fieldMappingGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.fieldMapping_CellValueChanged);
            this.fieldMappingGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.fieldMapping_CellClick);
            this.fieldMappingGrid.CurrentCellDirtyStateChanged += new System.EventHandler(this.fieldMapping_CurrentCellDirtyStateChanged);
            this.fieldMappingGrid.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.fieldMappingGrid_CellContentClick);
            // 
            // SourcePrimaryColumn
            // 
            this.SourcePrimaryColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.SourcePrimaryColumn, "SourcePrimaryColumn");
            this.SourcePrimaryColumn.Image = global::zenmeVel.Properties.Resources.field;
            this.SourcePrimaryColumn.Name = "SourcePrimaryColumn";
            this.SourcePrimaryColumn.ReadOnly = true;
            this.SourcePrimaryColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // Source
            // 
            this.Source.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Source, "Source");
            this.Source.Name = "Source";
            this.Source.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // Options
            // 
            this.Options.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.Options, "Options");
            this.Options.Name = "Options";
            this.Options.ReadOnly = true;
            this.Options.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // arrowColumn
            // 
            this.arrowColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.arrowColumn, "arrowColumn");
            this.arrowColumn.Name = "arrowColumn";
            this.arrowColumn.ReadOnly = true;
            this.arrowColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // DestinationPrimaryColumn
            // 
            this.DestinationPrimaryColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.DestinationPrimaryColumn, "DestinationPrimaryColumn");
            this.DestinationPrimaryColumn.Image = global::zenmeVel.Properties.Resources.field;
            this.DestinationPrimaryColumn.Name = "DestinationPrimaryColumn";
            this.DestinationPrimaryColumn.ReadOnly = true;
            this.DestinationPrimaryColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // Destination
            // 
            this.Destination.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Destination, "Destination");
            this.Destination.Name = "Destination";
            this.Destination.ReadOnly = true;
            this.Destination.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Destination.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ComparisonColumn
            // 
            this.ComparisonColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.ComparisonColumn, "ComparisonColumn");
            this.ComparisonColumn.Name = "ComparisonColumn";
            this.ComparisonColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // fieldMappingDisplay
            // 
            this.fieldMappingDisplay.AccessibleDescription = null;
            this.fieldMappingDisplay.AccessibleName = null;
            resources.ApplyResources(this.fieldMappingDisplay, "fieldMappingDisplay");
            this.fieldMappingDisplay.BackgroundImage = null;
            this.fieldMappingDisplay.FieldStatus = zenmeVel.dbEngine.Profiles.TableMapping.FieldStatus.None;
            this.fieldMappingDisplay.Font = null;
            this.fieldMappingDisplay.Name = "fieldMappingDisplay";
            // 
            // okButton
            // 
            this.okButton.AccessibleDescription = null;
            this.okButton.AccessibleName = null;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.BackgroundImage = null;
            this.okButton.Font = null;
            this.okButton.Id = "65934ece-32d1-46e9-b4a5-8cee91d20ce1";
            this.okButton.Name = "okButton";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.AccessibleDescription = null;
            this.cancelButton.AccessibleName = null;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.BackgroundImage = null;
            this.cancelButton.Font = null;
            this.cancelButton.Id = "0e13eee1-7ab6-4d6d-a34f-6bc019590fba";
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // CopySingleTableMappingWindow
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.oneOnOneMapBtn);
            this.Controls.Add(this.fieldMappingDisplay);
            this.Controls.Add(this.deleteAllBtn);
            this.Controls.Add(this.fieldMappingGrid);
            this.Controls.Add(this.autoMapBtn);
            this.Font = null;
            this.Name = "CopySingleTableMappingWindow";
            this.Load += new System.EventHandler(this.CopySingleTableMappingWindow_Load);
            this.Controls.SetChildIndex(this.autoMapBtn, 0);
            this.Controls.SetChildIndex(this.fieldMappingGrid, 0);
            this.Controls.SetChildIndex(this.deleteAllBtn, 0);
            this.Controls.SetChildIndex(this.fieldMappingDisplay, 0);
            this.Controls.SetChildIndex(this.oneOnOneMapBtn, 0);
            this.Controls.SetChildIndex(this.okButton, 0);
            this.Controls.SetChildIndex(this.cancelButton, 0);
            ((System.ComponentModel.ISupportInitialize)(this.fieldMappingGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
