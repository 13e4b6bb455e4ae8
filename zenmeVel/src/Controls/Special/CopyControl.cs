/*
 * Drives a four-step wizard for a table copy job: pick a copy mode, choose the source and
 * destination connections, map source tables to destination tables in a grid, then run the copy
 * and watch its progress. One CopyProfile holds the mode, both servers and the table mappings.
 * While the grid is on screen, the live mappings sit in the grid rows' Tag, and SaveTableMappings
 * copies them back into the profile. currentStep records the furthest step reached: GotoStep
 * checks each forward move, while ResetToLevel and ChangeProfil move it back and drop mappings
 * when an earlier choice changes. In export mode the grid has one row per source table and checked
 * rows get generated destinations; in the other modes it has one row per destination table and the
 * user picks a source for each row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using zenmeVel.dbEngine.Profiles;
using zenmeVel.ModuleInterface.Interfaces.Module;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.ModuleInterface.Interfaces.DataObject.Viewer;
using zenmeVel.Windows;
using System.Drawing;
using zenmeVel.Logging;
using zenmeVel.Windows.PopUps;
using System.Data;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Flags;
using zenmeVel.dbEngine.CopyModes;
using zenmeVel.ModuleInterface.Classes.Server;
using zenmeVel.ModuleInterface.Classes.CopyProcess.Export;
using zenmeVel.ModuleInterface.Classes.CopyProcess;
using zenmeVel.ModuleInterface.Interfaces.DataObject.CopyProcess;
using zenmeVel.Controls.DataGridViewEx;

namespace zenmeVel.Controls.Special
{
    public partial class CopyControl : UserControl
    {
        /// <summary>
        /// Raised with this control as the sender. A null control means the message is not tied to
        /// one input, and GotoStep sends an empty text before each check, so subscribers see every
        /// step attempt begin without a message.
        /// </summary>
        public delegate void SetErrorTextHandler(Object sender, Control control, String text);
        /// <summary>
        /// Carries progress messages while tables are loaded. InitTableMappingPage and
        /// LoadStoredProfile finish by sending an empty string.
        /// </summary>
        public delegate void SetInfoTextHandler(Object sender, String text);

        /// <summary>
        /// Backing delegate for SetErrorTextEvent. It stays null until someone subscribes, and
        /// SetErrorText tests for null before invoking it.
        /// </summary>
        private SetErrorTextHandler setErrorText = null;
        /// <summary>
        /// Backing delegate for SetInfoTextEvent, with the same null handling in SetInfoText.
        /// </summary>
        private SetInfoTextHandler setInfoText = null;

        /// <summary>
        /// The wizard pages in order. The numeric values index the panel arrays in SwitchToTab and
        /// GetCurrentTabIndex, and the code compares steps with &lt; and &gt; and adds or subtracts
        /// one for Next and Back, so this order must match the page order.
        /// </summary>
        protected enum Steps 
        {
            Mode=0,
            Connections,
            Mapping,
            Progress
        }

        /// <summary>
        /// Grid column indexes, cast to Int32 to address cells. Filter and SourceIcon are numbered
        /// explicitly, so Arrow continues from Source = 3 and gets 4, DestinationIcon 5,
        /// Destination 6, FieldMapping 7 and Unmap 8. This matches the order in which the designer
        /// adds the columns, so reordering the columns there means renumbering here.
        /// </summary>
        private enum TableMappingColumn 
        {
            Export,
            SourceIcon = 2,
            Filter = 1,
            Source = 3,
            Arrow,
            DestinationIcon,
            Destination,
            FieldMapping,
            Unmap
        }

        /// <summary>
        /// The furthest step reached, which is not always the visible page (GetCurrentTabIndex
        /// gives that). GotoStep only ever raises it; ResetToLevel, ChangeProfil, NewJob and
        /// LoadStoredProfile lower it.
        /// </summary>
        private Steps currentStep;

        /// <summary>
        /// The job being edited. InitNewCopyJob and LoadStoredProfile replace it outright, and
        /// SaveTableMappings rebuilds its table mappings from the grid rows.
        /// </summary>
        protected CopyProfile copyProfile;

        /// <summary>
        /// Node whose children are offered as source tables. It is either the table parent chosen
        /// in the source selector or the server itself when the server implements ITableParent.
        /// </summary>
        protected ITableParent sourceTableParent;

        /// <summary>
        /// Destination counterpart of sourceTableParent. MapExportRow also uses it as the parent of
        /// the generated export tables.
        /// </summary>
        protected ITableParent destinationTableParent;

        /// <summary>
        /// Destination children cached by InitTableMappingPage. It is null until the mapping page
        /// has been built once, and AutoMapTables and OneOnOneMapTables throw ArgumentNullException
        /// in that state.
        /// </summary>
        private ReadOnlyCollection<INode> destinationTables;

        /// <summary>
        /// Source children cached by InitTableMappingPage. The same list is shown in the source
        /// picker popup of each row.
        /// </summary>
        private ReadOnlyCollection<INode> sourceTables;

        /// <summary>
        /// The row last right-clicked in the Export column. The select-only-this and
        /// select-all-except-this menu items act on it, and it keeps its value after the menu
        /// closes.
        /// </summary>
        protected DataGridViewRow rightClickedRow;

        /// <summary>
        /// Creates the profile before InitializeComponent, so copyProfile is already set when the
        /// controls and their handlers exist. Button captions and notes are then replaced with
        /// resource texts.
        /// </summary>
        public CopyControl()
        {
            this.InitNewCopyJob();
            this.InitializeComponent();
            // These overwrite the literal captions and notes set by InitializeComponent.
            // updateButton keeps its designer caption; only its note is replaced.
            this.transferButton.Caption = Properties.Resources.TransferButton;
            this.copyButton.Caption = Properties.Resources.CopyButton;
            this.appendButton.Caption = Properties.Resources.AppendButton;
            this.updateExisitingButton.Caption = Properties.Resources.UpdateExisitingButton;
            this.transferButton.Note = Properties.Resources.TransferButtonText;
            this.copyButton.Note = Properties.Resources.CopyButtonText;
            this.appendButton.Note = Properties.Resources.appendButtonText;
            this.updateButton.Note = Properties.Resources.updateButtonText;
            this.updateExisitingButton.Note = Properties.Resources.updateExisitingButtonText;
            this.exportButton.Note = Properties.Resources.exportButtonText;
        }

        /// <summary>
        /// The job changes only when the source table parent or the server differs from the stored
        /// one: mappings are dropped, the new parent is resolved and the server and module are
        /// stored. When the table parent is null and the server is not an ITableParent,
        /// sourceTableParent keeps its previous value.
        /// </summary>
        private void serverDatabaseSelectionControlA_ConnectionChanged(object sender, IServer server, IModule module, ITableParent tableParent,bool valid)
        {
            // The static Equals accepts null on either side. Because both the parent and the
            // server are compared, picking another database on the same server also counts as a
            // change.
            if (!Equals(tableParent, this.sourceTableParent) ||
                !Equals(server, this.copyProfile.ServerA.Server))
            {
                // Has an effect only when currentStep is Mapping or Progress. It then clears the
                // mappings and the grid, so no mapping still points at a table of the old
                // connection, and the next move to Mapping reloads the tables.
                this.ResetToLevel(Steps.Connections);
                
                
                // A chosen table parent takes precedence; the server is used as the parent only
                // when none is chosen.
                if (tableParent != null)
                {
                    this.sourceTableParent = tableParent;
                }
                else if (server is ITableParent)
                {
                    this.sourceTableParent = server as ITableParent;
                }

                this.copyProfile.ServerA.Server = server;
                this.copyProfile.ServerA.Module = module;
                
            }
            // Runs even when nothing changed. It passes the tableParent argument, which may be
            // null, and not the resolved sourceTableParent.
            this.copyConnectionDisplay.SetSourceConnection(copyProfile.ServerA.Server, tableParent);
        }

        /// <summary>
        /// Moves currentStep back to toStep and does nothing when currentStep is already at or
        /// below it. Mode and Connections also clear the mappings; Mapping and Progress only lower
        /// the step. Example: with currentStep Progress and toStep Connections, the mappings and
        /// grid are cleared and currentStep becomes Connections; with currentStep Connections, the
        /// method returns at once.
        /// </summary>
        private void ResetToLevel(Steps toStep)
        {
            if (this.currentStep <= toStep)
            {
                return;
            }
           
            switch (toStep)
            {
                case Steps.Mode:
                    this.ResetMappings();
                    break;
                case Steps.Connections:
                    this.ResetMappings();
                    break;
                case Steps.Mapping:
                    break;
                case Steps.Progress:
                    break;
            }
            this.currentStep = toStep;
        }

        /// <summary>
        /// Both stores must be emptied. SaveTableMappings rebuilds the profile from the rows, so
        /// clearing only the profile would let the rows bring the old mappings back.
        /// </summary>
        private void ResetMappings()
        {
            copyProfile.RemoveAllTableMappings();
            this.mappingGridView.Rows.Clear();
        }

        /// <summary>
        /// Destination counterpart of the source handler. It uses the same change test and reset,
        /// and the same precedence of table parent over server, with the result stored in
        /// destinationTableParent and ServerB.
        /// </summary>
        private void serverDatabaseSelectionControlB_ConnectionChanged(object sender, IServer server, IModule module, ITableParent tableParent, bool valid)
        {
            if (!Equals(tableParent, this.destinationTableParent) ||
                !Equals(server, this.copyProfile.ServerB.Server))
            {
                this.ResetToLevel(Steps.Connections);
               
                if( tableParent != null )
                {
                    this.destinationTableParent = tableParent;
                }
                else if( server is ITableParent )
                {
                    this.destinationTableParent = server as ITableParent;
                }

                this.copyProfile.ServerB.Server = server;
                this.copyProfile.ServerB.Module = module;
                
            }
            // Like the source side, this refreshes the display every time and passes the raw
            // tableParent argument.
            this.copyConnectionDisplay.SetDestinationConnection(copyProfile.ServerB.Server, tableParent);
    
        }

        /// <summary>
        /// Forwards the selector's message and names this control as the sender in place of the
        /// selector.
        /// </summary>
        private void serverDatabaseSelectionControlA_SetErrorText(object sender, Control control, String text)
        {
            SetErrorText(control, text);
        }

        /// <summary>
        /// Does nothing when nobody has subscribed to SetInfoTextEvent.
        /// </summary>
        private void SetInfoText(string text)
        {
            if (this.setInfoText != null)
            {
                this.setInfoText(this, text);
            }
        }

        /// <summary>
        /// Does nothing when nobody has subscribed to SetErrorTextEvent.
        /// </summary>
        private void SetErrorText(Control control, String text)
        {
            if (this.setErrorText != null)
            {
                this.setErrorText(this, control, text);
            } 
        }

        private void serverDatabaseSelectionControlB_SetErrorText(object sender, Control control, String text)
        {
            SetErrorText(control, text);
        }

        /// <summary>
        /// Clears the grid and adds one unmapped row per compatible table: one per destination
        /// table in normal modes, where the user then picks a source, and one per source table in
        /// export mode. Children that are not IDataTable are skipped. The cached lists must already
        /// be loaded. Example: three destination tables, one rejected by
        /// CheckDestinationTableForCompatibility, give two rows.
        /// </summary>
        private void AddDefaultMappingRows()
        {
            mappingGridView.Rows.Clear();
            if (!(copyProfile.CopyMode is ExportCopyMode))
            {
                for (Int32 i = 0; i < destinationTables.Count; i++)
                {
                    IDataTable table = destinationTables[i] as IDataTable;
                    if (table != null && copyProfile.CopyMode.CheckDestinationTableForCompatibility(table))
                    {
                        // Rows.Add() returns the new row's index, which is used to reach the fresh
                        // row and fill it.
                        Int32 rowId = mappingGridView.Rows.Add();
                        this.InitTableMappingRowNormal(mappingGridView.Rows[rowId], null, table);
                    }
                }
            }
            else
            {
                for (Int32 i = 0; i < sourceTables.Count; i++)
                {

                    IDataTable table = sourceTables[i] as IDataTable;
                    if (table != null && copyProfile.CopyMode.CheckSourceTableForCompatibility(table))
                    {
                        Int32 rowId = mappingGridView.Rows.Add();
                        this.InitTableMappingRowExport(mappingGridView.Rows[rowId], null, table);
                    }
                }
            }
        }
        
        /// <summary>
        /// Builds the default rows, then places each profile mapping on the first row that has the
        /// same table key and is not yet mapped. Rows without a mapping stay in their unmapped
        /// state. Example: if the profile maps Customers to Customers, the row for destination
        /// Customers receives that mapping.
        /// </summary>
        private void InitTableMappingGrid()
        {
            this.AddDefaultMappingRows();
            Int32 i;
            foreach (TableMapping mapping in copyProfile)
            {
                for (i = 0; i < mappingGridView.Rows.Count; i++)
                {
                    // In normal modes the key is the table in the Destination cell's Tag. A row
                    // that does not match, or is already mapped, is skipped with continue, and a
                    // match ends the search, so the export test below never runs in these modes.
                    if (!(copyProfile.CopyMode is ExportCopyMode))
                    {
                        if (!mapping.DataDestination.Equals(mappingGridView.Rows[i].Cells[(Int32)TableMappingColumn.Destination].Tag)
                            || mappingGridView.Rows[i].Tag is TableMapping)
				        {
					        continue;
				        }
                        this.InitTableMappingRow(mappingGridView.Rows[i], mapping);
                        break;
                    }
                    // Reached only in export mode, where rows are matched on the table stored in
                    // the Source cell's Tag.
                    if (mapping.DataSource.Equals(mappingGridView.Rows[i].Cells[(Int32)TableMappingColumn.Source].Tag) && !(mappingGridView.Rows[i].Tag is TableMapping))
                    {
                        this.InitTableMappingRow(mappingGridView.Rows[i], mapping);
                        break;
                    } 
                } 
            }
        }

        /// <summary>
        /// Fills one export row. Without a mapping the row shows just its source, greyed, with the
        /// export box unchecked. With a mapping it shows the generated destination, the field
        /// status and the Unmap text. Cell types are swapped because the same grid also serves the
        /// normal layout.
        /// </summary>
        private void InitTableMappingRowExport(DataGridViewRow row, TableMapping mapping, IDataTable source)
        {
            
            // At least one of the two arguments is needed to know which source the row stands for.
            if (mapping == null && source == null)
            {
                throw new ArgumentNullException();
            }

            // A given mapping overrides the source argument, so callers pass null for source when
            // they pass a mapping.
            if (mapping != null)
            {
                source = mapping.DataSource;
            }

            // row.Tag is the only record of whether a row is mapped. SaveTableMappings and every
            // click handler test row.Tag is TableMapping.
            row.Tag = mapping;

            // Mapped rows take the grid's default colours; unmapped rows use ControlLight for both
            // normal and selected states, so selecting a row does not hide whether it is mapped.
            // The export box is set to match.
            if (mapping != null)
            {
                row.DefaultCellStyle.BackColor = this.mappingGridView.DefaultCellStyle.BackColor;
                row.DefaultCellStyle.SelectionBackColor = this.mappingGridView.DefaultCellStyle.SelectionBackColor;
                row.Cells[(Int32)TableMappingColumn.Export].Value = true;
            }
            else
            {
                row.DefaultCellStyle.BackColor = System.Drawing.SystemColors.ControlLight;
                row.DefaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.ControlLight;
                row.Cells[(Int32)TableMappingColumn.Export].Value = false;
            }
            
            // The cell is replaced only when its type differs, so repainting a row that already
            // has the export layout keeps its cell objects.
            if (!(row.Cells[(Int32)TableMappingColumn.Source] is DataGridViewTextBoxCell))
            {
                row.SetCell((Int32)TableMappingColumn.Source, new DataGridViewTextBoxCell());
            }
            // The Source cell's Tag holds the table object. InitTableMappingGrid, ToogleExportRow
            // and the selection menu items read it back as the row's key.
            row.Cells[(Int32)TableMappingColumn.Source].Tag = source;
            row.Cells[(Int32)TableMappingColumn.Source].Value = source.ToString();
            row.Cells[(Int32)TableMappingColumn.Source].ReadOnly = true;

            
            // Views and tables get different icons.
            if (source is IView)
            {
                row.Cells[(Int32)TableMappingColumn.SourceIcon].Value = Properties.Resources.view;
            }
            else
            {
                row.Cells[(Int32)TableMappingColumn.SourceIcon].Value = Properties.Resources.table;
            }

            // A filter icon appears only for mapped rows whose source implements
            // IFilterReadableDataTable. It uses the filter image while the filter is not
            // initialized and filter_green once it is; other rows get the blank image.
            if (mapping != null && mapping.DataSource is IFilterReadableDataTable)
            {
                if (!mapping.SourceFilter.IsInitialized())
                {
                    row.Cells[(Int32)TableMappingColumn.Filter].Value = Properties.Resources.filter;
                }
                else
                {
                    row.Cells[(Int32)TableMappingColumn.Filter].Value = Properties.Resources.filter_green;
                }
            }
            else
            {
                row.Cells[(Int32)TableMappingColumn.Filter].Value = Properties.Resources.empty16_16;
            }

            // The blank image keeps the Arrow column's layout for unmapped rows.
            if (mapping != null)
            {
                row.Cells[(Int32)TableMappingColumn.Arrow].Value = Properties.Resources.copyarrow;
            }
            else
            {
                row.Cells[(Int32)TableMappingColumn.Arrow].Value = Properties.Resources.empty16_16;
            }

            // The Destination cell becomes a link so that clicking a generated VirtualTable
            // destination opens the rename popup in mappingGridView_CellContentClick.
            if (!(row.Cells[(Int32)TableMappingColumn.Destination] is DataGridViewLinkCell))
            {
                row.SetCell((Int32)TableMappingColumn.Destination, new DataGridViewLinkCell());
            }

            if (mapping != null)
            {
                row.Cells[(Int32)TableMappingColumn.Destination].Value = mapping.DataDestination.ToString();

                // The destination icon follows the source's kind, because the generated
                // destination is built from that source.
                if (source is IView)
                {
                    row.Cells[(Int32)TableMappingColumn.DestinationIcon].Value = Properties.Resources.view;
                }
                else
                {
                    row.Cells[(Int32)TableMappingColumn.DestinationIcon].Value = Properties.Resources.table;
                }
            }
            else
            {
                row.Cells[(Int32)TableMappingColumn.Destination].Value = "";
                row.Cells[(Int32)TableMappingColumn.DestinationIcon].Value = Properties.Resources.empty16_16;
            }

            // The status is measured against the source schema; MapExportRow builds the field
            // mapping with the source schema on both sides. Each outcome sets its own text and
            // background, and the selection background is copied from it so the status stays
            // visible while the row is selected.
            if( mapping != null )
            {
                switch (mapping.GetFieldStatus(source.GetSchemaTable(true)))
                {
                    case TableMapping.FieldStatus.None:
                        row.Cells[(Int32)TableMappingColumn.FieldMapping].Value = Properties.Resources.NoFieldsMapped;
                        row.Cells[(Int32)TableMappingColumn.FieldMapping].Style.BackColor = Color.FromArgb(255, 170, 170);
                        row.Cells[(Int32)TableMappingColumn.FieldMapping].Style.SelectionBackColor = row.Cells[(Int32)TableMappingColumn.FieldMapping].Style.BackColor;
                       break;
                    case TableMapping.FieldStatus.Some:
                        row.Cells[(Int32)TableMappingColumn.FieldMapping].Value = Properties.Resources.SomeFieldsMapped;
                        row.Cells[(Int32)TableMappingColumn.FieldMapping].Style.BackColor = Color.FromArgb(255, 255, 157);
                        row.Cells[(Int32)TableMappingColumn.FieldMapping].Style.SelectionBackColor = row.Cells[(Int32)TableMappingColumn.FieldMapping].Style.BackColor;
                        break;
                    case TableMapping.FieldStatus.All:
                        row.Cells[(Int32)TableMappingColumn.FieldMapping].Value = Properties.Resources.AllFieldsMapped;
                        row.Cells[(Int32)TableMappingColumn.FieldMapping].Style.BackColor = Color.FromArgb(170, 255, 170);
                        row.Cells[(Int32)TableMappingColumn.FieldMapping].Style.SelectionBackColor = row.Cells[(Int32)TableMappingColumn.FieldMapping].Style.BackColor;
                        break;
                }
            }
            else
            {
                // Unmapped rows show no status and take the row's colours.
                row.Cells[(Int32)TableMappingColumn.FieldMapping].Value = "";
                row.Cells[(Int32)TableMappingColumn.FieldMapping].Style.BackColor = row.DefaultCellStyle.BackColor;
                row.Cells[(Int32)TableMappingColumn.FieldMapping].Style.SelectionBackColor = row.DefaultCellStyle.SelectionBackColor;
            }

            // The Unmap text appears only on mapped rows. The click handler also checks row.Tag,
            // so clicking an empty Unmap cell does nothing.
            if (mapping == null)
            {
                row.Cells[(Int32)TableMappingColumn.Unmap].Value = "";
            }
            else
            {
                row.Cells[(Int32)TableMappingColumn.Unmap].Value = Properties.Resources.Unmap;
            }
        }

        /// <summary>
        /// Chooses the layout by copy mode. Because no table argument is passed, mapping must not
        /// be null, or the painter throws ArgumentNullException.
        /// </summary>
        private void InitTableMappingRow(DataGridViewRow row, TableMapping mapping)
        {
            if (copyProfile.CopyMode is ExportCopyMode)
            {
                this.InitTableMappingRowExport(row, mapping, null);
            }
            else
            {
                this.InitTableMappingRowNormal(row, mapping, null);
            }
        }

        /// <summary>
        /// Fills one normal-mode row, keyed by destination. The Source link shows either the mapped
        /// source or the SelectSourceTable prompt, and clicking it opens the source picker. Row
        /// colours are set only for mapped rows; an unmapped row keeps the colours it had.
        /// </summary>
        private void InitTableMappingRowNormal(DataGridViewRow row, TableMapping mapping, IDataTable destination )
        {

            // At least one argument is needed to know which destination the row stands for.
            if (mapping == null && destination == null)
            {
                throw new ArgumentNullException();
            }

            // A given mapping overrides the destination argument.
            if (mapping != null)
            {
                destination = mapping.DataDestination;
            }

            row.Tag = mapping;

            if (mapping != null)
            {
                row.DefaultCellStyle.BackColor = this.mappingGridView.DefaultCellStyle.BackColor;
                row.DefaultCellStyle.SelectionBackColor = this.mappingGridView.DefaultCellStyle.SelectionBackColor;
            }


            // The Source cell must be a link cell here so that CellContentClick fires on it and
            // opens the ChildsPopUpWindow.
            if (!(row.Cells[(Int32)TableMappingColumn.Source] is DataGridViewLinkCell))
            {
                row.SetCell((Int32)TableMappingColumn.Source, new DataGridViewLinkCell());
            }

            if (mapping != null)
            {
                row.Cells[(Int32)TableMappingColumn.Source].Value = mapping.DataSource.ToString();

                if (mapping.DataSource is IView)
                {
                    row.Cells[(Int32)TableMappingColumn.SourceIcon].Value = Properties.Resources.view;
                }
                else
                {
                    row.Cells[(Int32)TableMappingColumn.SourceIcon].Value = Properties.Resources.table;
                }

            }
            else
            {
                // An unmapped row shows the prompt text as its link, inviting the user to pick a
                // source.
                row.Cells[(Int32)TableMappingColumn.Source].Value = Properties.Resources.SelectSourceTable;
                row.Cells[(Int32)TableMappingColumn.SourceIcon].Value = Properties.Resources.empty16_16;
            }

            if (mapping != null && mapping.DataSource is IFilterReadableDataTable)
            {
                if (!mapping.SourceFilter.IsInitialized())
                {
                    row.Cells[(Int32)TableMappingColumn.Filter].Value = Properties.Resources.filter;
                }
                else
                {
                    row.Cells[(Int32)TableMappingColumn.Filter].Value = Properties.Resources.filter_green;
                }
            }
            else
            {
                row.Cells[(Int32)TableMappingColumn.Filter].Value = Properties.Resources.empty16_16;
            }

            if (mapping != null)
            {
                row.Cells[(Int32)TableMappingColumn.Arrow].Value = Properties.Resources.copyarrow;
            }
            else
            {
                row.Cells[(Int32)TableMappingColumn.Arrow].Value = Properties.Resources.empty16_16;
            }

            // The destination is read-only text. Its Tag holds the table, which
            // window_TableSelected uses to build a new mapping and InitTableMappingGrid uses to
            // match profile mappings to rows.
            if (!(row.Cells[(Int32)TableMappingColumn.Destination] is DataGridViewTextBoxCell))
            {
                row.SetCell((Int32)TableMappingColumn.Destination, new DataGridViewTextBoxCell());
            }
            row.Cells[(Int32)TableMappingColumn.Destination].Tag = destination;
            row.Cells[(Int32)TableMappingColumn.Destination].Value = destination.ToString();
            row.Cells[(Int32)TableMappingColumn.Destination].ReadOnly = true;

            if (destination is IView)
            {
                row.Cells[(Int32)TableMappingColumn.DestinationIcon].Value = Properties.Resources.view;
            }
            else
            {
                row.Cells[(Int32)TableMappingColumn.DestinationIcon].Value = Properties.Resources.table;
            }


            // When the mode needs comparison columns and no primary field is mapped, the
            // NoPrimariesMapped warning replaces the field status, even if every field is mapped.
            // The same condition makes GotoStep refuse to move to Progress.
            if (mapping != null)
            {
                if (this.copyProfile.CopyMode.ComparisonColumnsNeeded() && mapping.GetNumberOfPrimaryMappings() == 0)
                {
                    row.Cells[(Int32)TableMappingColumn.FieldMapping].Value = Properties.Resources.NoPrimariesMapped;
                    row.Cells[(Int32)TableMappingColumn.FieldMapping].Style.BackColor = Color.FromArgb(255, 170, 170);
                    row.Cells[(Int32)TableMappingColumn.FieldMapping].Style.SelectionBackColor = row.Cells[(Int32)TableMappingColumn.FieldMapping].Style.BackColor;
                }
                else
                {
                    // In normal modes the status is measured against the destination schema, not
                    // the source schema used for export rows.
                    switch (mapping.GetFieldStatus(destination.GetSchemaTable(true)))
                    {
                        case TableMapping.FieldStatus.None:
                            row.Cells[(Int32)TableMappingColumn.FieldMapping].Value = Properties.Resources.NoFieldsMapped;
                            row.Cells[(Int32)TableMappingColumn.FieldMapping].Style.BackColor = Color.FromArgb(255, 170, 170);
                            row.Cells[(Int32)TableMappingColumn.FieldMapping].Style.SelectionBackColor = row.Cells[(Int32)TableMappingColumn.FieldMapping].Style.BackColor;
                            break;
                        case TableMapping.FieldStatus.Some:
                            row.Cells[(Int32)TableMappingColumn.FieldMapping].Value = Properties.Resources.SomeFieldsMapped;
                            row.Cells[(Int32)TableMappingColumn.FieldMapping].Style.BackColor = Color.FromArgb(255, 255, 157);
                            row.Cells[(Int32)TableMappingColumn.FieldMapping].Style.SelectionBackColor = row.Cells[(Int32)TableMappingColumn.FieldMapping].Style.BackColor;
                            break;
                        case TableMapping.FieldStatus.All:
                            row.Cells[(Int32)TableMappingColumn.FieldMapping].Value = Properties.Resources.AllFieldsMapped;
                            row.Cells[(Int32)TableMappingColumn.FieldMapping].Style.BackColor = Color.FromArgb(170, 255, 170);
                            row.Cells[(Int32)TableMappingColumn.FieldMapping].Style.SelectionBackColor = row.Cells[(Int32)TableMappingColumn.FieldMapping].Style.BackColor;
                            break;
                    }
                }
            }
            else
            {
                row.Cells[(Int32)TableMappingColumn.FieldMapping].Value = "";
                row.Cells[(Int32)TableMappingColumn.FieldMapping].Style.BackColor = row.DefaultCellStyle.BackColor;
                row.Cells[(Int32)TableMappingColumn.FieldMapping].Style.SelectionBackColor = row.DefaultCellStyle.SelectionBackColor;
            }

            if (mapping == null)
            {
                row.Cells[(Int32)TableMappingColumn.Unmap].Value = "";
            }
            else
            {
                row.Cells[(Int32)TableMappingColumn.Unmap].Value = Properties.Resources.Unmap;
            }
        }

        /// <summary>
        /// Returns the live profile object. Its mappings reflect the last SaveTableMappings, not
        /// grid edits made since.
        /// </summary>
        public CopyProfile GetCurrentCopyProfile()
        {
            return copyProfile;
        }

        /// <summary>
        /// After a confirmation, replaces the job with the stored one and resumes at the furthest
        /// step it supports: the mode page when it has no mode, the connection page when a server
        /// is missing, and otherwise the mapping page. The wait cursor and info text are reset in
        /// finally on every exit.
        /// </summary>
        public void LoadStoredProfile(zenmeVel.dbEngine.Configuration.StoredProfile profile)
        {
            try
            {
                if (profile == null)
                {
                    MessageBox.Show(Properties.Resources.UnableToLoadCopyProfile, Properties.Resources.CopyProfile, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                // ChangeProfil asks only when currentStep is not already Mode. If the user answers
                // No, the current job stays untouched.
                if (!this.ChangeProfil(Steps.Mode))
                {
                    return;
                }

                Cursor.Current = Cursors.WaitCursor;
                this.SetInfoText(Properties.Resources.LoadingProfile);

                try
                {
                    // The as cast gives null for a profile of another type. Using that null below
                    // raises an exception that the outer catch turns into the load error message.
                    copyProfile = profile.Profile as CopyProfile;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Properties.Resources.UnableToLoadCopyProfile + "\n" + ex.Message, Properties.Resources.CopyProfile, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }

                // Starting from Mode lets the GotoStep calls below run the mode-dependent
                // connection setup, and GotoStep then raises currentStep again.
                this.currentStep = CopyControl.Steps.Mode;
                if (copyProfile.CopyMode == null)
                {
                    // At Mode with currentStep Mode, GotoStep disables Next and clears the
                    // displayed mode.
                    this.GotoStep(Steps.Mode,true);
                }
                else if (copyProfile.ServerA.Server == null ||
                    copyProfile.ServerB.Server == null)
                {
                    this.copyConnectionDisplay.SetSelectedMode(copyProfile.CopyMode);
                    this.SetServerControls();
                    this.GotoStep(Steps.Connections, true);
                }
                else
                {
                    this.copyConnectionDisplay.SetSelectedMode(copyProfile.CopyMode);
                    this.SetServerControls();
                    // false keeps the loaded mappings instead of auto-mapping by name. Errors from
                    // reading the tables reach the outer catch.
                    this.InitTableMappingPage(false);
                    // Setting Mapping first makes GotoStep skip its connection checks and a second
                    // table load, since currentStep is no longer below Mapping.
                    this.currentStep = Steps.Mapping;
                    this.GotoStep(Steps.Mapping, true);
                }

                return;
            }
            catch (Exception e)
            {
                // Load failures are both shown and logged, and the wizard stays on whatever page
                // was visible.
                MessageBox.Show(Properties.Resources.UnableToLoadCopyProfile + "\n" + e.Message, Properties.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                zenmeVel.Logging.RootLogger.Error(Properties.Resources.UnableToLoadCopyProfile, e);
            }
            finally
            {
                // Also runs after the early returns above, so the wait cursor never outlives the
                // method.
                Cursor.Current = Cursors.Default;
                this.SetInfoText(String.Empty);
            }
        }

        /// <summary>
        /// Pushes the profile's servers into the two selectors with ConnectionChanged detached, so
        /// SetConnection does not reach the handlers, which would lower currentStep and clear the
        /// mappings. The table parents are resolved with the same precedence as in the handlers,
        /// but set to null when neither applies. A side whose server is null is left as it was.
        /// </summary>
        private void SetServerControls( )
        {
            if (this.copyProfile.ServerA.Server != null)
            {
                this.serverDatabaseSelectionControlA.ConnectionChanged -= new ServerDatabaseSelectionControl.ConnectionChangedHandler(serverDatabaseSelectionControlA_ConnectionChanged);
                this.serverDatabaseSelectionControlA.SetConnection(copyProfile.ServerA.Server, copyProfile.ServerATableParent);
                if (copyProfile.ServerATableParent != null)
                {
                    sourceTableParent = copyProfile.ServerATableParent;
                }
                else if (copyProfile.ServerA.Server is ITableParent)
                {
                    sourceTableParent = (ITableParent)copyProfile.ServerA.Server;
                }
                else
                {
                    sourceTableParent = null;
                }
                // Reattached only after the parent is resolved, so later user changes in the
                // selector are tracked again.
                this.serverDatabaseSelectionControlA.ConnectionChanged +=new ServerDatabaseSelectionControl.ConnectionChangedHandler(serverDatabaseSelectionControlA_ConnectionChanged);
                this.copyConnectionDisplay.SetSourceConnection(copyProfile.ServerA.Server, sourceTableParent);
            }
            if (this.copyProfile.ServerB.Server != null)
            {
                this.serverDatabaseSelectionControlB.ConnectionChanged -= new ServerDatabaseSelectionControl.ConnectionChangedHandler(serverDatabaseSelectionControlB_ConnectionChanged);
                // The destination selector receives the copy mode before its connection, as
                // GotoStep does when leaving the mode page.
                this.serverDatabaseSelectionControlB.CurrentCopyMode = copyProfile.CopyMode;
                this.serverDatabaseSelectionControlB.SetConnection(copyProfile.ServerB.Server, copyProfile.ServerBTableParent);
                if (copyProfile.ServerBTableParent != null)
                {
                    this.destinationTableParent = copyProfile.ServerBTableParent;
                }
                else if (copyProfile.ServerB.Server is ITableParent)
                {
                    this.destinationTableParent = (ITableParent)copyProfile.ServerB.Server;
                }
                else
                {
                    this.destinationTableParent = null;
                }
                this.serverDatabaseSelectionControlB.ConnectionChanged +=new ServerDatabaseSelectionControl.ConnectionChangedHandler(serverDatabaseSelectionControlB_ConnectionChanged);
                this.copyConnectionDisplay.SetDestinationConnection(copyProfile.ServerB.Server, this.destinationTableParent);
            }
        }

        /// <summary>
        /// Asks for confirmation only once the wizard has gone past Mode. It then replaces the
        /// profile, clears both selectors and returns to the mode page with Back and Next disabled.
        /// </summary>
        public void NewJob()
        {
            if (currentStep > Steps.Mode)
            {
                if (MessageBox.Show(
                    Properties.Resources.NewJobQuestion, 
                    Properties.Resources.NewJobQuest, 
                    MessageBoxButtons.YesNo, 
                    MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }
            }
            this.InitNewCopyJob();

            this.serverDatabaseSelectionControlA.SetConnection(null, null);
            this.serverDatabaseSelectionControlB.SetConnection(null, null);

            // Set before GotoStep so that the Mode branch there also disables Next and clears the
            // displayed mode.
            this.currentStep = Steps.Mode;
            this.GotoStep(Steps.Mode,true);
        }

        /// <summary>
        /// Starts a new job in the given mode, as the mode buttons do; nothing changes when the
        /// user keeps the current job.
        /// </summary>
        public void NewJob(CopyMode mode)
        {
            this.NewJob();
            // NewJob leaves currentStep above Mode only when the user declined, which is how a
            // refusal is detected here.
            if (currentStep != Steps.Mode)
            {
                return;
            }
            // The mode is set while currentStep is Mode, so GotoStep runs the connection setup
            // that depends on it.
            this.copyProfile.CopyMode = mode;
            this.GotoStep(Steps.Connections);
        }

        /// <summary>
        /// Each job starts with an empty profile plus the result of Clone on the stored
        /// converterProfile settings, and ConvertOptionsWindow later edits that per-job object
        /// rather than the one the config manager returned.
        /// </summary>
        private void InitNewCopyJob()
        {
            copyProfile = new CopyProfile();
            copyProfile.CopyConverterProfile = (ConverterProfile) ((ICloneable)zenmeVel.dbEngine.Configuration.ConfigManager.GetConfigManager().GetProfile("converterProfile", typeof(ConverterProfile))).Clone();
        }

        /// <summary>
        /// All mode buttons follow one pattern: confirm via ChangeProfil, set the mode, go to
        /// Connections. After a Yes currentStep is Mode, so the next move to Mapping reloads the
        /// tables and rebuilds the grid.
        /// </summary>
        private void transferButton_Click(object sender, EventArgs e)
        {
            if (!this.ChangeProfil(Steps.Mode))
            {
                return;
            }

            CopyCopyMode tcm = CopyCopyMode.GetTransferCopyMode();
            this.copyProfile.CopyMode = tcm;

            this.GotoStep(Steps.Connections);
        }

        /// <summary>
        /// Same pattern with the update mode from UpdateCopyMode.GetUpdateMode.
        /// </summary>
        private void updateButton_Click(object sender, EventArgs e)
        {
            if (!this.ChangeProfil(Steps.Mode))
            {
                return;
            }

            UpdateCopyMode ucm = UpdateCopyMode.GetUpdateMode();
            this.copyProfile.CopyMode = ucm;

            this.GotoStep(Steps.Connections);
        }

        /// <summary>
        /// Same pattern with the delete-and-copy mode. GotoStep disables the additional destination
        /// box when the chosen CopyCopyMode has DeleteDestinationData set.
        /// </summary>
        private void copyButton_Click(object sender, EventArgs e)
        {
            if (!this.ChangeProfil(Steps.Mode))
            {
                return;
            }

            CopyCopyMode copyCopy = CopyCopyMode.GetDeleteAndCopyCopyMode();
            this.copyProfile.CopyMode = copyCopy;
            
            this.GotoStep(Steps.Connections);
        }

        /// <summary>
        /// Same pattern with the mode from UpdateCopyMode.GetUpdateExisitingMode.
        /// </summary>
        private void updateExisitingButton_Click(object sender, EventArgs e)
        {
            if (!this.ChangeProfil(Steps.Mode))
            {
                return;
            }

            UpdateCopyMode updateCopy = UpdateCopyMode.GetUpdateExisitingMode();
            this.copyProfile.CopyMode = updateCopy;

            this.GotoStep(Steps.Connections);
        }

        /// <summary>
        /// Same pattern with the append mode from CopyCopyMode.GetAppendCopyMode.
        /// </summary>
        private void appendButton_Click(object sender, EventArgs e)
        {
            if (!this.ChangeProfil(Steps.Mode))
            {
                return;
            }

            CopyCopyMode copyCopy = CopyCopyMode.GetAppendCopyMode();
            this.copyProfile.CopyMode = copyCopy;

            this.GotoStep(Steps.Connections);
        }

        /// <summary>
        /// Defines which tab should be visible and activates it
        /// </summary>
        protected void SwitchToTab(Steps step)
        {
            // The array order must follow the Steps values, because the step is used as the index.
            Control[] tabs = new Control[] { this.modePanel,this.connectionPanel,this.mappingPanel,this.copyStatusReportControl};

            // The target page is shown before the others are hidden.
            tabs[(Int32)step].Visible = true;
            for (Int32 i = 0; i < tabs.Length; i++)
            {
                Control tab = tabs[i];
                if (i != (Int32)step)
                {
                    tab.Visible = false;
                }
            }
        }

        /// <summary>
        /// Returns the tab index of the currently visible tab
        /// </summary>
        protected Steps GetCurrentTabIndex()
        {
            // The Visible getter of a WinForms control is false while any parent is hidden, so
            // before this control is shown no page counts as visible and Mode is returned.
            Control[] tabs = new Control[] { this.modePanel, this.connectionPanel, this.mappingPanel, this.copyStatusReportControl };

            for (Int32 i = 0; i < tabs.Length; i++)
            {
                Control tab = tabs[i];
                if (tab.Visible)
                {
                    return (Steps)i;
                }
            }
            return Steps.Mode;
        }

        /// <summary>
        /// Only lowers currentStep after a confirmation; it neither clears mappings nor changes the
        /// page.
        /// </summary>
        private void completeButton_OnButtonClicked(Object sender, EventArgs e)
        {
            this.ChangeProfil(Steps.Mode);
        }

        /// <summary>
        /// The usual path, which also switches the visible page.
        /// </summary>
        private Boolean GotoStep(Steps step)
        {
            return GotoStep(step, true);
        }

        /// <summary>
        /// Checks the move into step, updates the connection display, shows the page, sets the Back
        /// and Next buttons and raises currentStep. It returns false, with an error text and
        /// without changing the page or currentStep, when a check fails. Checks run only on first
        /// arrival: after Mapping has been reached, going Back to Connections and Next again reuses
        /// the grid; a changed connection lowers currentStep and forces a reload.
        /// </summary>
        private Boolean GotoStep(Steps step,Boolean switchToTab)
        {
            this.SetErrorText(null, String.Empty);
            
            if (step == Steps.Connections)
            {
                if (this.currentStep == Steps.Mode)
                {
                    
                    // Connection setup runs only when arriving from the mode page, and without a
                    // mode the move is refused.
                    if (this.copyProfile.CopyMode == null)
                    {
                        this.SetErrorText(null, Properties.Resources.PleaseSelectACopyMode);
                        return false;
                    }
                    if (this.copyProfile.CopyMode is CopyCopyMode && ((CopyCopyMode)this.copyProfile.CopyMode).DeleteDestinationData)
                    {
                        this.additionalDestinationGroupBox.Enabled = false;
                    }
                    else
                    {
                        this.additionalDestinationGroupBox.Enabled = true;
                    }
                    this.serverDatabaseSelectionControlB.CurrentCopyMode = this.copyProfile.CopyMode;
                }
                this.copyConnectionDisplay.CurrentStatus = CopyConnectionDisplay.Status.Connection;
            }
            else if (step == Steps.Mapping)
            {
                // Connections are checked and tables loaded only while currentStep is below
                // Mapping.
                if (this.currentStep < Steps.Mapping)
                {
                    if (!this.serverDatabaseSelectionControlA.IsValidConnection())
                    {
                        this.SetErrorText(null, Properties.Resources.SelectSourceConnection);
                        return false;
                    }

                    if (!this.serverDatabaseSelectionControlB.IsValidConnection())
                    {
                        this.SetErrorText(null, Properties.Resources.SelectDestinationConnection);
                        return false;
                    }
                    try
                    {
                        // Loading talks to both servers. Any failure is shown, logged and blocks
                        // the step; currentStep stays below Mapping, so the next attempt loads
                        // again.
                        this.InitTableMappingPage(false);
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.Message, Properties.Resources.ErrorWhileConnecting, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        RootLogger.Error(Properties.Resources.ErrorWhileConnecting, e);
                        this.SetErrorText(null, Properties.Resources.ErrorWhileConnecting);
                        return false;
                    } 
                }

                this.copyConnectionDisplay.CurrentStatus = CopyConnectionDisplay.Status.TableMapping;
            }
            else if (step == Steps.Progress)
            {
                // The grid is written into the profile before the checks, so the profile matches
                // the grid even when the move is refused.
                this.SaveTableMappings();
                if (this.copyProfile.GetTableMappingCount() == 0)
                {
                    MessageBox.Show(Properties.Resources.PleaseMapAtLeastOneSourceTableToOneTargetTable, Properties.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.SetErrorText(null, Properties.Resources.PleaseMapAtLeastOneSourceTableToOneTargetTable);
                    return false;
                }

                // When the mode needs comparison columns, every mapping needs at least one primary
                // field mapping; the first mapping without one stops the move.
                if (this.copyProfile.CopyMode.ComparisonColumnsNeeded())
                {
                    foreach (TableMapping map in this.copyProfile)
                    {
                        if (map.GetNumberOfPrimaryMappings() == 0)
                        {
                            MessageBox.Show(Properties.Resources.NoPrimariesVirtualInstead, Properties.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            this.SetErrorText(null, Properties.Resources.NoPrimariesVirtualInstead);
                            return false;
                        }
                    }
                }

               
                // The status page receives the current profile before it is shown.
                this.copyStatusReportControl.Refresh(copyProfile);
                this.copyConnectionDisplay.CurrentStatus = CopyConnectionDisplay.Status.CopyProcess;
                
            }

            if (switchToTab)
            {
                this.SwitchToTab(step);
            }

            // Back is off on the mode page. Next is disabled and the displayed mode cleared only
            // when the job is still at Mode; returning to Mode from later steps keeps both.
            if (step == Steps.Mode)
            {
                this.backBtn.Enabled = false;
                if (this.currentStep == Steps.Mode)
                {
                    this.nextButton.Enabled = false;
                    this.copyConnectionDisplay.SetSelectedMode(null);
                }
            }
            else
            {
                this.nextButton.Enabled = true;
                this.backBtn.Enabled = true;
                this.copyConnectionDisplay.SetSelectedMode(this.copyProfile.CopyMode);
            }
            // On the Progress page Next becomes Start, and nextButton_Click then starts the copy
            // instead of moving on.
            if (step == Steps.Progress)
            {
                this.nextButton.Text = Properties.Resources.StartButton;
                this.nextButton.DefaultSmallImage = Properties.Resources.start;
            }
            else
            {
                this.nextButton.Text = Properties.Resources.NextButton;
                this.nextButton.DefaultSmallImage = Properties.Resources.fwd;
            }

            // currentStep only grows here, so Back keeps the furthest step. That is why choosing a
            // mode after going back to the first page asks for confirmation.
            if (step > currentStep)
            {
                currentStep = step;
            }
            return true;
        }
        
        /// <summary>
        /// Fetches the child lists of both parents, sets up the layout for the mode, then builds
        /// the grid from the profile mappings. Normal modes show Unmap and hide Export and fill the
        /// extra destination list; export mode does the opposite. With autoMap, the profile
        /// mappings are first replaced by name-based ones. A null table parent makes this throw,
        /// and GotoStep reports that.
        /// </summary>
        private void InitTableMappingPage(Boolean autoMap)
        {
            this.SetInfoText(Properties.Resources.RequestSourceTables);
            this.sourceTables = this.sourceTableParent.GetChilds(false);

            this.SetInfoText(Properties.Resources.RequestDesinationTables);
            this.destinationTables = this.destinationTableParent.GetChilds(false);

            if (!(this.copyProfile.CopyMode is ExportCopyMode))
            {
                this.additionalDestinationGroupBox.Enabled = true;
                this.InitAdditionalDestinationTableComboBox();

                // Column 0 is Export and column 8 is Unmap, as numbered in TableMappingColumn.
                this.mappingGridView.Columns[0].Visible = false;
                this.mappingGridView.Columns[8].Visible = true;

                if (autoMap)
                {
                    this.SetInfoText(Properties.Resources.AutoMappingFields);
                    this.AutoMapTables();
                }
            }
            else
            {
                this.additionalDestinationGroupBox.Enabled = false;

                this.mappingGridView.Columns[0].Visible = true;
                this.mappingGridView.Columns[8].Visible = false;
            }

            this.SetInfoText(Properties.Resources.InitMapping);
            this.InitTableMappingGrid();

            this.SetInfoText("");
        }

        /// <summary>
        /// Offers the destination tables that the mode accepts. The items are the nodes themselves,
        /// and addAdditionalButton_Click accepts only a selection that is an IDataTable.
        /// </summary>
        private void InitAdditionalDestinationTableComboBox()
        {
            additionalDestinationComboBox.Items.Clear();
            foreach (INode node in destinationTables)
            {
                if (node is IDataTable && copyProfile.CopyMode.CheckDestinationTableForCompatibility(node as IDataTable))
                {
                    additionalDestinationComboBox.Items.Add(node);
                }
            }
        }

        /// <summary>
        /// Rebuilds the profile's mappings from the rows in grid order, so moving rows up or down
        /// changes the order of the mappings in the profile. Unmapped rows are skipped. Example:
        /// three rows with the middle one unmapped give two mappings, in the order of row 0 then
        /// row 2.
        /// </summary>
        private void SaveTableMappings()
        {
            copyProfile.RemoveAllTableMappings();
            foreach (DataGridViewRow row in mappingGridView.Rows)
            {
                if (row.Tag is TableMapping)
                {
                    copyProfile.AddTableMapping(row.Tag as TableMapping);
                }
            }
        }

        /// <summary>
        /// Replaces all profile mappings with pairs whose names match ignoring case, each with a
        /// default field mapping. Example: destination Customers and source CUSTOMERS are paired.
        /// The grid changes only when InitTableMappingGrid runs afterwards.
        /// </summary>
        private void AutoMapTables()
        {

            // The table lists exist only after InitTableMappingPage has run.
            if (this.destinationTables == null || this.sourceTables == null)
            {
                throw new ArgumentNullException();
            }
            List<Int32> usedSources = new List<Int32>();
            copyProfile.RemoveAllTableMappings();
            for(Int32 tbl = 0; tbl < this.destinationTables.Count; tbl++)
            {
				if (this.destinationTables[tbl] is IDataTable && copyProfile.CopyMode.CheckDestinationTableForCompatibility((IDataTable)this.destinationTables[tbl]))
				{
					for(Int32 src = 0; src < this.sourceTables.Count; src++)
					{
						// usedSources holds source indexes, so a source already paired with an
						// earlier destination is not paired again.
						if (this.sourceTables[src] is IDataTable && copyProfile.CopyMode.CheckSourceTableForCompatibility((IDataTable)this.sourceTables[src]) && !usedSources.Contains(src) && this.destinationTables[tbl].ToString().Equals(this.sourceTables[src].ToString(), StringComparison.OrdinalIgnoreCase))
						{
							TableMapping mapping = new TableMapping();
							mapping.DataSource = (IDataTable)this.sourceTables[src];
							mapping.DataDestination = (IDataTable)this.destinationTables[tbl];
							// The default field mapping follows the rules of the current mode and
							// both schemas.
							mapping.SetupDefaultFieldMapping(copyProfile.CopyMode, ((IDataTable)this.sourceTables[src]).GetSchemaTable(true),((IDataTable)this.destinationTables[tbl]).GetSchemaTable(true));
							this.copyProfile.AddTableMapping(mapping);
							usedSources.Add(src);
						}
					}
				}
            }
        }
        
        /// <summary>
        /// Returns true without asking when step already equals currentStep. Otherwise it asks, and
        /// on Yes moves currentStep to step. It neither clears mappings nor switches the page.
        /// Example: at Mapping, clicking Transfer asks; after Yes currentStep is Mode and the
        /// following GotoStep(Connections) runs the mode setup.
        /// </summary>
        private Boolean ChangeProfil(Steps step)
        {
            
            if (step == currentStep)
            {
                return true;
            }
            else if (MessageBox.Show(
                Properties.Resources.ChangingThisSetting, 
                Properties.Resources.ResetFurtherSettings, 
                MessageBoxButtons.YesNo, 
                MessageBoxIcon.Question) == DialogResult.Yes)
            {
                currentStep = step;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// After a run, Next shows Start again so the copy can be run once more, and Back is
        /// enabled.
        /// </summary>
        private void copyStatusReportControl_ProcessCompleted(object sender, CopyStatusReportControl.ProcessCompletedEventArgs e)
        {
            this.nextButton.Text = Properties.Resources.StartButton;
            this.nextButton.DefaultSmallImage = Properties.Resources.start;
            this.nextButton.Enabled = true;
            this.backBtn.Enabled = true;
            this.copyConnectionDisplay.CurrentStatus = CopyConnectionDisplay.Status.Finish;
            
        }

        /// <summary>
        /// While the copy runs, Next becomes Stop and Back is disabled, so the progress page cannot
        /// be left mid-run.
        /// </summary>
        private void copyStatusReportControl_ProcessStarted(object sender, EventArgs e)
        {
            this.nextButton.Text = Properties.Resources.StopButton;
            this.nextButton.DefaultSmallImage = Properties.Resources.stop;
            this.nextButton.Enabled = true;
            this.backBtn.Enabled = false;
            this.copyConnectionDisplay.CurrentStatus = CopyConnectionDisplay.Status.CopyProcess;
        }

        private void newToolStripButton_Click(object sender, EventArgs e)
        {
            this.NewJob();
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            this.SaveProfile();
        }

        /// <summary>
        /// Asks for a file and stores the result of Clone on the profile, not the live object, then
        /// adds it to the recent list. The dialog opens in the last used folder, or in the user's
        /// documents folder the first time. The folder is remembered as soon as a file is chosen,
        /// even if saving then fails; save errors are shown in a message box.
        /// </summary>
        public void SaveProfile()
        {
            if (copyProfile != null)
            {
                // Before the mapping page is reached the grid may be empty; for a loaded profile,
                // saving the rows would then wipe the mappings it still holds.
                if (this.currentStep >= Steps.Mapping)
                {
                    this.SaveTableMappings();
                }

                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "Copy Job File (*.dbp)|*.dbp";
                sfd.OverwritePrompt = true;
                sfd.InitialDirectory = String.IsNullOrEmpty(Properties.Settings.Default.LastJobSaveFolder) ? Environment.GetFolderPath(Environment.SpecialFolder.Personal) : Properties.Settings.Default.LastJobSaveFolder;
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    Properties.Settings.Default.LastJobSaveFolder = System.IO.Path.GetDirectoryName(sfd.FileName);
                    Properties.Settings.Default.Save();
                    try
                    {
                        CopyProfile clone = (CopyProfile)this.copyProfile.Clone();
                        zenmeVel.dbEngine.Configuration.StoredProfile profile = new zenmeVel.dbEngine.Configuration.StoredProfile(System.IO.Path.GetFileNameWithoutExtension(sfd.FileName), clone);
                        zenmeVel.dbEngine.Configuration.ProfileManager.SaveWithCompletePath(sfd.FileName, profile);
                        zenmeVel.dbEngine.Configuration.ProfileManager.GetRecentFolder().AddStoredProfile(profile, true);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, Properties.Resources.Unabletosavefile, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }

        /// <summary>
        /// Repaints the row as unmapped but keeps its key table: the source in export mode, the
        /// destination otherwise. The mapping leaves the profile only at the next
        /// SaveTableMappings.
        /// </summary>
        private void UnmapSingleRow(DataGridViewRow row, TableMapping mapping)
        {
            if (copyProfile.CopyMode is ExportCopyMode)
            {
                this.InitTableMappingRowExport(row, null, mapping.DataSource);
            }
            else
            {
                this.InitTableMappingRowNormal(row, null, mapping.DataDestination);
            }
        }

        /// <summary>
        /// The Source link opens the list of source tables under the cell; the Unmap link removes
        /// the row's mapping.
        /// </summary>
        private void mappingGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks on the header row arrive with RowIndex -1.
            if (e.RowIndex < 0)
                return;
            DataGridViewRow row = this.mappingGridView.Rows[e.RowIndex];
            if (e.ColumnIndex == (Int32)TableMappingColumn.Source && !(copyProfile.CopyMode is ExportCopyMode))
            {
                Rectangle cell = this.mappingGridView.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
                // The picker opens just below the clicked cell, in screen coordinates. The row
                // travels in the window's Tag so window_TableSelected knows which row to map.
                ChildsPopUpWindow window = new ChildsPopUpWindow(this.mappingGridView.PointToScreen(new Point(cell.Left, cell.Bottom)), this.sourceTables);
                window.Tag = row;
                window.TableSelected += new ChildsPopUpWindow.TableSelectedHandler(window_TableSelected);
                window.Show(this.FindForm());
            }
            else if (e.ColumnIndex == (Int32)TableMappingColumn.Unmap && row.Tag is TableMapping)
            {
                this.UnmapSingleRow(row, (TableMapping)row.Tag);
            }
            else if (e.ColumnIndex == (Int32)TableMappingColumn.FieldMapping && row.Tag is TableMapping)
            {
                // The dialog works on the row's mapping, and its edits are kept only when it
                // closes with OK.
                CopySingleTableMappingWindow window = new CopySingleTableMappingWindow(copyProfile, (TableMapping)row.Tag);
                if (window.ShowDialog(this.FindForm()) == DialogResult.OK)
                {
                    window.Save();
                }
                // The field status and the primary warning of the row follow the edited mapping.
                this.InitTableMappingRow(row, (TableMapping)row.Tag);
            }
            else if (e.ColumnIndex == (Int32)TableMappingColumn.Filter && row.Tag is TableMapping && ((TableMapping)row.Tag).DataSource is IFilterReadableDataTable)
            {
                // The filter is the native where clause of the source; an empty one reads all rows.
                TableMapping mapping = (TableMapping)row.Tag;
                // The dialog opens with the current where clause as its default text.
                InputBox box = new InputBox(Properties.Resources.SourceFilter, Properties.Resources.SourceFilterWhere, mapping.SourceFilter.Where, true);
                if (box.ShowDialog(this.FindForm()) == DialogResult.OK)
                {
                    mapping.SourceFilter.Where = box.Value;
                    // Repainting turns the filter icon to filter_green once the filter counts as
                    // initialized.
                    this.InitTableMappingRow(row, mapping);
                }
            }
            else if (e.ColumnIndex == (Int32)TableMappingColumn.SourceIcon && row.Tag is TableMapping && ((TableMapping)row.Tag).DataSource is IBrowseableDataTable)
            {
                // Each side's table is browsed on the server of that side.
                App.StartViewer(this.copyProfile.ServerA.Server, (IBrowseableDataTable)((TableMapping)row.Tag).DataSource);
            }
            else if (e.ColumnIndex == (Int32)TableMappingColumn.DestinationIcon && row.Tag is TableMapping && ((TableMapping)row.Tag).DataDestination is IBrowseableDataTable)
            {
                App.StartViewer(this.copyProfile.ServerB.Server, (IBrowseableDataTable)((TableMapping)row.Tag).DataDestination);
            }
            else if (e.ColumnIndex == (Int32)TableMappingColumn.Destination && row.Tag is TableMapping && ((TableMapping)row.Tag).DataDestination is VirtualTable)
            {
                // An export target is named by the user; date parts in brackets are filled in at
                // the copy.
                VirtualTable destination = (VirtualTable)((TableMapping)row.Tag).DataDestination;
                Rectangle cell = this.mappingGridView.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
                TableNamePopUpWindow window = new TableNamePopUpWindow(destination.ToString(), this.mappingGridView.PointToScreen(new Point(cell.Left, cell.Bottom)));
                // A blank or whitespace-only name is ignored; other names are stored trimmed.
                if (window.ShowDialog(this.FindForm()) == DialogResult.OK && window.TableName.Trim() != "")
                {
                    destination.VirtualName = window.TableName.Trim();
                    this.InitTableMappingRow(row, (TableMapping)row.Tag);
                }
            }
        }

        /// <summary>
        /// Builds a new mapping for the row that opened the picker. Nodes that are not tables,
        /// unexpected senders, the source already mapped on that row, and rows without a
        /// destination table are ignored. A source the mode rejects brings up a message instead.
        /// The new mapping replaces the row's Tag; the profile follows only at SaveTableMappings.
        /// </summary>
        private void window_TableSelected(Object sender, INode node)
        {
            if (!(node is IDataTable) ||
                !(sender is ChildsPopUpWindow) ||
                !(((ChildsPopUpWindow)sender).Tag is DataGridViewRow))
            {
                return;
            }

            DataGridViewRow currentRow = ((ChildsPopUpWindow)sender).Tag as DataGridViewRow;
            TableMapping mapping = currentRow.Tag as TableMapping;
            if (mapping != null && mapping.DataSource.Equals(node))
            {
                return;
            }

            if (!(currentRow.Cells[(Int32)TableMappingColumn.Destination].Tag is IDataTable))
            {
                return;
            }

            mapping = new TableMapping();
            mapping.DataDestination = (IDataTable)currentRow.Cells[(Int32)TableMappingColumn.Destination].Tag;

            // The destination is set first, but the mapping is only attached to the row after the
            // source passes this check, so a rejected source leaves the row as it was.
            if (!copyProfile.CopyMode.CheckSourceTableForCompatibility((IDataTable)node))
            {
                MessageBox.Show(this, Properties.Resources.ThisTableIsNotCompatible, Properties.Resources.TableNotCompatible, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            mapping.DataSource = (IDataTable)node;
            mapping.SetupDefaultFieldMapping(copyProfile.CopyMode, mapping.DataSource.GetSchemaTable(true), mapping.DataDestination.GetSchemaTable(true));
            this.InitTableMappingRow(currentRow, mapping);
        }

        /// <summary>
        /// Custom accessors combine and remove handlers on the backing delegate while holding a
        /// lock on this control.
        /// </summary>
        public event SetErrorTextHandler SetErrorTextEvent
        {
            add
            {
                lock (this)
                {
                    this.setErrorText += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.setErrorText -= value;
                }
            }
        }

        /// <summary>
        /// Same locked accessors for the info text delegate.
        /// </summary>
        public event SetInfoTextHandler SetInfoTextEvent
        {
            add
            {
                lock (this)
                {
                    this.setInfoText += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.setInfoText -= value;
                }
            }
        }

        private void openToolStripButton_Click(object sender, EventArgs e)
        {
            
        }

        private void toolStripSeparator6_Click(object sender, EventArgs e)
        {

        }

        private void hilfeToolStripButton_Click(object sender, EventArgs e)
        {
           
        }

        /// <summary>
        /// Adds an unmapped row for the chosen destination and scrolls to it, so one destination
        /// can appear in several rows, each mapped to a different source. Example: adding Orders
        /// when a row for Orders exists gives a second Orders row. Works only outside export mode.
        /// </summary>
        private void addAdditionalButton_Click(object sender, EventArgs e)
        {
            if (this.additionalDestinationComboBox.SelectedItem is IDataTable && !(this.copyProfile.CopyMode is ExportCopyMode))
            {
                Int32 rowid=this.mappingGridView.Rows.Add();
                
                this.InitTableMappingRowNormal(this.mappingGridView.Rows[rowid],null,this.additionalDestinationComboBox.SelectedItem as IDataTable);
                this.mappingGridView.FirstDisplayedScrollingRowIndex = rowid;
            }
        }

        /// <summary>
        /// Moves the selected row up by removing and re-inserting it, because row order becomes
        /// mapping order in SaveTableMappings. MultiSelect is off, so at most one row is selected;
        /// row 0 stays put.
        /// </summary>
        private void upBtn_Click(object sender, EventArgs e)
        {
            if (this.mappingGridView.SelectedRows.Count > 0)
            {
                Int32 index = this.mappingGridView.SelectedRows[0].Index;
                if (index > 0)
                {
                    DataGridViewRow row = this.mappingGridView.Rows[index];
                    this.mappingGridView.Rows.RemoveAt(index);
                    this.mappingGridView.Rows.Insert(index - 1, row);
                    this.SelectRow(index -1);
                }
            }
        }

        /// <summary>
        /// Makes the row's first visible cell current. DataGridView refuses an invisible cell as
        /// the current cell, and in normal mode the Export column is hidden, so column 1 is used
        /// there. With full-row selection this selects the whole row.
        /// </summary>
        private void SelectRow(Int32 row)
        {
            Int32 firstVisibleColumn=0;
            for (Int32 i = 0; i < this.mappingGridView.Columns.Count; i++)
            {
                if (this.mappingGridView.Rows[row].Cells[i].Visible)
                {
                    firstVisibleColumn = i;
                    break;
                }
            }
            this.mappingGridView.CurrentCell = this.mappingGridView.Rows[row].Cells[firstVisibleColumn];
        }

        /// <summary>
        /// Mirror of upBtn_Click; the last row stays put.
        /// </summary>
        private void downBtn_Click(object sender, EventArgs e)
        {
            if (this.mappingGridView.SelectedRows.Count > 0)
            {
                Int32 index = this.mappingGridView.SelectedRows[0].Index;
                if (index >= 0 && index < this.mappingGridView.Rows.Count - 1)
                {
                    DataGridViewRow row = this.mappingGridView.Rows[index];
                    this.mappingGridView.Rows.RemoveAt(index);
                    this.mappingGridView.Rows.Insert(index + 1, row);
                    this.SelectRow(index+1);
                }
            }
        }

        /// <summary>
        /// Export runs as a CopyCopyMode with DeleteDestinationData and AddMode both off, through
        /// the same confirm, set mode and go to Connections pattern.
        /// </summary>
        private void exportButton_OnButtonClicked(Object sender, EventArgs e)
        {
            if (!this.ChangeProfil(Steps.Mode))
            {
                return;
            }

            CopyCopyMode copyCopy = new ExportCopyMode();
            copyCopy.DeleteDestinationData = false;
            copyCopy.AddMode = false;
            this.copyProfile.CopyMode = copyCopy;

            this.GotoStep(Steps.Connections);
        }

        /// <summary>
        /// Only the Export checkbox in export mode matters. Its changes arrive here at once because
        /// mappingGridView_CurrentCellDirtyStateChanged commits the edit.
        /// </summary>
        private void mappingGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            DataGridViewRow row = this.mappingGridView.Rows[e.RowIndex];
            if (e.ColumnIndex == (Int32)TableMappingColumn.Export && copyProfile.CopyMode is ExportCopyMode)
            {
                this.ToogleExportRow(row);
            }
        }

        /// <summary>
        /// Brings the row in line with its checkbox: checked and unmapped gets a new mapping,
        /// unchecked is repainted unmapped, and checked and already mapped is left alone. Rows
        /// without a source table in the Source cell's Tag are skipped.
        /// </summary>
        private void ToogleExportRow(DataGridViewRow row)
        {
            IDataTable source = row.Cells[(Int32)TableMappingColumn.Source].Tag as IDataTable;
            if (source == null)
            {
                return;
            }
            if ((Boolean)row.Cells[(Int32)TableMappingColumn.Export].Value && !(row.Tag is TableMapping))
            {
                this.MapExportRow(row, source);
            }
            else if (!(Boolean)row.Cells[(Int32)TableMappingColumn.Export].Value)
            {
                this.InitTableMappingRowExport(row, null, source);
            }
        }

        /// <summary>
        /// Keeps an existing mapping, with its edited name and filter, instead of replacing it.
        /// </summary>
        private void MapExportRowIfUnmapped(DataGridViewRow row)
        {
            IDataTable source = row.Cells[(Int32)TableMappingColumn.Source].Tag as IDataTable;
            if (source == null)
            {
                return;
            }

            if (!(row.Tag is TableMapping))
            {
                this.MapExportRow(row, source);
            }
        }

        /// <summary>
        /// Creates a generated destination named after the source under destinationTableParent. For
        /// a FileServer destination the server's default extension is added; for example source
        /// Orders with extension csv gives Orders.csv. The source schema serves as both sides of
        /// the field mapping, since the destination table does not exist yet.
        /// </summary>
        private void MapExportRow(DataGridViewRow row, IDataTable source)
        {
            String name = source.ToString();
            if (this.copyProfile.ServerB.Server is FileServer)
            {
                name = source.ToString() + "." + ((FileServer)this.copyProfile.ServerB.Server).DefaultFileExtension;
            }

            VirtualTable destination = new VirtualTable(this.destinationTableParent, name);
            TableMapping mapping = new TableMapping();
            mapping.DataSource = source;
            mapping.DataDestination = destination;
            DataTable schemaTable = mapping.DataSource.GetSchemaTable(true);
            mapping.SetupDefaultFieldMapping(copyProfile.CopyMode, schemaTable, schemaTable);
            this.InitTableMappingRowExport(row, mapping, null);
        }

        /// <summary>
        /// Clicking a checkbox only marks the cell dirty. EndEdit commits it at once, so
        /// CellValueChanged, and with it the mapping, follows the click without leaving the cell.
        /// </summary>
        private void mappingGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (this.mappingGridView.CurrentCell.ColumnIndex == (Int32)TableMappingColumn.Export && copyProfile.CopyMode is ExportCopyMode)
            {
                this.mappingGridView.EndEdit();
            }
        }

        /// <summary>
        /// The dialog edits the converter settings of this job's profile; its result is not
        /// checked.
        /// </summary>
        private void advancedButton_Click(object sender, EventArgs e)
        {
            ConvertOptionsWindow window = new ConvertOptionsWindow(this.copyProfile.CopyConverterProfile);
            window.ShowDialog();
        }

        /// <summary>
        /// Asks first, then repaints every mapped row as unmapped.
        /// </summary>
        private void deleteAllBtn_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(
                Properties.Resources.DoYouReallyWantToDeleteAllMappingsQ, 
                Properties.Resources.Question, 
                MessageBoxButtons.YesNo, 
                MessageBoxIcon.Question) == DialogResult.Yes)
            {
                this.UnmapAll();
            }
        }

        /// <summary>
        /// Rows are repainted in place, not removed, so the foreach over Rows stays valid. The
        /// profile keeps its mappings until the next SaveTableMappings.
        /// </summary>
        private void UnmapAll()
        {
            foreach (DataGridViewRow row in this.mappingGridView.Rows)
            {
                TableMapping oldMapping = row.Tag as TableMapping;
                if (oldMapping != null)
                {
                    this.UnmapSingleRow(row, oldMapping);
                }
            }
        }

        /// <summary>
        /// Rebuilds the grid from the profile's mappings, which drops row edits made since the last
        /// SaveTableMappings.
        /// </summary>
        private void resetBtn_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Properties.Resources.DoYouReallyWantToResetAllMappingsQ, Properties.Resources.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                this.InitTableMappingGrid();
            }
        }

        /// <summary>
        /// Shows a hand cursor over the icon cells that react to clicks on mapped rows. &amp;&amp;
        /// binds tighter than ||, so each VirtualTable test applies only to its own icon column,
        /// and the Filter column gets the hand on every mapped row.
        /// </summary>
        private void mappingGridView_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            DataGridViewRow row = this.mappingGridView.Rows[e.RowIndex];
            TableMapping mapping = row.Tag as TableMapping;
            if (mapping == null)
            {
                return;
            }
            if (e.ColumnIndex == (Int32)TableMappingColumn.SourceIcon && !(mapping.DataSource is VirtualTable) ||
                e.ColumnIndex == (Int32)TableMappingColumn.Filter ||
                e.ColumnIndex == (Int32)TableMappingColumn.DestinationIcon && !(mapping.DataDestination is VirtualTable))
            {
                this.mappingGridView.Cursor = Cursors.Hand;
                return;
            }
            this.mappingGridView.Cursor = Cursors.Default;
        }

        private void mappingGridView_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            this.mappingGridView.Cursor = Cursors.Default;
        }

        private void copyStatusReportControl_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Only a right click on the Export column in export mode opens the selection menu, at the
        /// mouse position, and the row is remembered for the menu items.
        /// </summary>
        private void mappingGridView_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            if (e.ColumnIndex == (Int32)TableMappingColumn.Export && copyProfile.CopyMode is ExportCopyMode && e.Button == MouseButtons.Right)
            {
                this.mappingContextMenu.Show(MousePosition);
                this.rightClickedRow = this.mappingGridView.Rows[e.RowIndex];
            }
        }

        /// <summary>
        /// Maps every row that is still unmapped; rows already mapped keep their mappings.
        /// </summary>
        private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in this.mappingGridView.Rows)
            {
                this.MapExportRowIfUnmapped(row);
            }
        }

        /// <summary>
        /// Unchecking every row is the same as unmapping all of them.
        /// </summary>
        private void selectnoneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.UnmapAll();
        }

        /// <summary>
        /// Flips each row that has a source table. A checked row is repainted unmapped; an
        /// unchecked one gets a new mapping. The following ToogleExportRow call then finds the row
        /// matching its checkbox and leaves it as it is, so a checked row ends unmapped and an
        /// unchecked row ends mapped.
        /// </summary>
        private void invertSelectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in this.mappingGridView.Rows)
            {
                IDataTable source = row.Cells[(Int32)TableMappingColumn.Source].Tag as IDataTable;
                if (source == null)
                {
                    continue;
                }

                if ((Boolean)row.Cells[(Int32)TableMappingColumn.Export].Value)
                {
                    this.InitTableMappingRowExport(row, null, source);
                }
                else if (!(Boolean)row.Cells[(Int32)TableMappingColumn.Export].Value || !(row.Tag is TableMapping))
                {
                    this.MapExportRow(row, source);
                }
                this.ToogleExportRow(row);

            }
        }

        /// <summary>
        /// Unmaps every row except the right-clicked one, which is then mapped if it was not
        /// already. With no right-clicked row, every row ends unmapped.
        /// </summary>
        private void selectonlyThisToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in this.mappingGridView.Rows)
            {
                if (!Equals(row, this.rightClickedRow))
                {
                    this.UnmapSingleRow(row);
                }
            }
            if (rightClickedRow != null)
            {
                this.MapExportRowIfUnmapped(this.rightClickedRow);
            }
        }

        /// <summary>
        /// Maps every row except the right-clicked one, then unmaps that row. When rightClickedRow
        /// is null every row ends mapped, since the unmap overload ignores null.
        /// </summary>
        private void selectAllexceptThisToolStripMenuItem_Click(object sender, EventArgs e)
        {

            foreach (DataGridViewRow row in this.mappingGridView.Rows)
            {
                if (!Equals(row, this.rightClickedRow))
                {
                    this.MapExportRowIfUnmapped(row);
                }
            }
            this.UnmapSingleRow(this.rightClickedRow);
        }

        /// <summary>
        /// Accepts a null row or an unmapped row and then does nothing.
        /// </summary>
        private void UnmapSingleRow(DataGridViewRow rowToUnmap)
        {
            if (rowToUnmap != null)
            {
                TableMapping oldMapping = rowToUnmap.Tag as TableMapping;
                if (oldMapping != null)
                {
                    this.UnmapSingleRow(rowToUnmap, oldMapping);
                }
            }
        }

        /// <summary>
        /// After confirmation, replaces the profile mappings with name-based pairs and rebuilds the
        /// grid from them, discarding grid edits made since the last save into the profile.
        /// </summary>
        private void autoMapBtn_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Properties.Resources.DoYouReallyWantToResetAllMappingsQ, Properties.Resources.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                this.AutoMapTables();
                this.InitTableMappingGrid();
            }
        }

        /// <summary>
        /// Pairs tables by position: the i-th source with the i-th destination, up to the shorter
        /// list. A pair is skipped when either side is not a table or is rejected by the mode, and
        /// the remaining pairs do not shift. Example: with 3 sources and 5 destinations, at most 3
        /// mappings are made and destinations 3 and 4 stay unmapped.
        /// </summary>
        private void OneOnOneMapTables()
        {

            if (this.destinationTables == null || this.sourceTables == null)
            {
                throw new ArgumentNullException();
            }

            copyProfile.RemoveAllTableMappings();
            for (Int32 i = 0; i < Math.Min(this.destinationTables.Count,this.sourceTables.Count); i++)
            {
                if (this.destinationTables[i] is IDataTable && copyProfile.CopyMode.CheckDestinationTableForCompatibility((IDataTable)this.destinationTables[i]))
                {
                    if (this.sourceTables[i] is IDataTable && copyProfile.CopyMode.CheckSourceTableForCompatibility((IDataTable)this.sourceTables[i]))
                    {
                        TableMapping mapping = new TableMapping();
                        mapping.DataSource = (IDataTable)this.sourceTables[i];
                        mapping.DataDestination = (IDataTable)this.destinationTables[i];
                        mapping.SetupDefaultFieldMapping(copyProfile.CopyMode, ((IDataTable)this.sourceTables[i]).GetSchemaTable(true), ((IDataTable)this.destinationTables[i]).GetSchemaTable(true));
                        copyProfile.AddTableMapping(mapping);
                    }
                }
            }
        }

        /// <summary>
        /// After confirmation, replaces all mappings with positional pairs and rebuilds the grid
        /// from them.
        /// </summary>
        private void oneOnOneMapBtn_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Properties.Resources.DoYouReallyWantToResetAllMappingsQ, Properties.Resources.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                this.OneOnOneMapTables();
                this.InitTableMappingGrid();
            }
        }

        /// <summary>
        /// Keeps the numbering of both selectors continuous: the destination selector starts right
        /// after the source selector's last number. For example, a LastNumber of 3 on A gives B a
        /// StartNumber of 4.
        /// </summary>
        private void serverDatabaseSelectionControlA_LastNumberChanged(object sender, EventArgs e)
        {
            this.serverDatabaseSelectionControlB.StartNumber = this.serverDatabaseSelectionControlA.LastNumber + 1;
        }

        /// <summary>
        /// The label's resource text is used as a format string, and its placeholder is filled with
        /// EvaluationManager.MaxCopiedDataRecords.
        /// </summary>
        private void CopyControl_Load(object sender, EventArgs e)
        {
            this.demoPanel.Visible = true;

            this.demoLabel.Text = String.Format(this.demoLabel.Text, zenmeVel.ActivationClient.Manager.EvaluationManager.MaxCopiedDataRecords);
            this.demoLabel.Visible = true;

            this.mappingGridView.Columns[(Int32)TableMappingColumn.Source].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
        }

        /// <summary>
        /// Steps back from the visible page, not from currentStep. Backward moves need no checks,
        /// and currentStep keeps the furthest step.
        /// </summary>
        private void backBtn_Click(object sender, EventArgs e)
        {
            if (this.GetCurrentTabIndex() > Steps.Mode)
            {
                this.GotoStep(this.GetCurrentTabIndex() - 1); 
            }
        }

        /// <summary>
        /// Before the last page, Next moves forward from the visible page through GotoStep's
        /// checks. On the Progress page it calls StartStopProcess on the status control instead.
        /// </summary>
        private void nextButton_Click(object sender, EventArgs e)
        {
            if (GetCurrentTabIndex() < Steps.Progress)
            {
                this.GotoStep(this.GetCurrentTabIndex() + 1);

            }
            else
            {
                this.copyStatusReportControl.StartStopProcess();
            }
        }

        private void serverDatabaseSelectionControlA_Load(object sender, EventArgs e)
        {
        }
    }
}
