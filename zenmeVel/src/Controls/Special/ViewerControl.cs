/*
 * Shows one table of rows in an editable grid and keeps the grid, a DataTable and the source table
 * in step. LoadTable fetches the schema into dataSchemaTable, GenerateColumns builds one grid
 * column per schema column, and ReloadTable asks the source to fill that same DataTable with the
 * current Filter before binding it again. Edits go through the grid into the DataTable's row
 * states, and SaveChanges passes only the changed rows back to the source. The filter panel,
 * header clicks and row numbering all work through the one Filter object in the filter field, so
 * each reload reads its sort and view filters from there.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;
using zenmeVel.CommonUtils.Utilities;
using zenmeVel.ModuleInterface.Classes.Support;
using static zenmeVel.ModuleInterface.Classes.Support.Filter;
using zenmeVel.ModuleInterface.Classes.Support.Results;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.ModuleInterface.Interfaces.DataObject.CopyProcess;
using zenmeVel.ModuleInterface.Interfaces.DataObject.Viewer;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.Windows.PopUps;
using zenmeVel.Controls.DataGridViewEx;

namespace zenmeVel.Controls.Special
{
	
	public class ViewerControl : UserControl
	{
		/// <summary>
		/// Signature of ViewerError; it receives the exception from a failed schema load, a failed
		/// reload or a failed cell conversion.
		/// </summary>
		public delegate void ViewerErrorHandler (Exception exception);

		/// <summary>
		/// Raised from grid_DataError, LoadTable and ReloadTable; each of those paths also shows
		/// the message in gridErrorDisplayControl.
		/// </summary>
		public event ViewerErrorHandler ViewerError;

		/// <summary>
		/// Last mode given to AutoSizeColumns; grid_DataSourceChanged applies it again each time
		/// the grid is bound.
		/// </summary>
		private bool autoSize;

		/// <summary>
		/// Schema plus data of the shown table. The grid binds to it, GenerateColumns reads its
		/// columns, and SaveChanges, RejectChanges and the reload prompt check its row states. It
		/// is null until the first load.
		/// </summary>
		private DataTable dataSchemaTable;

		/// <summary>
		/// Source of dataSchemaTable; null before any load and after SetExternalDataSchemaTable.
		/// Its runtime interfaces decide behaviour: IEditBrowseableDataTable makes the grid
		/// editable and enables saving, and IDeletableDataTable adds a reload once all records are
		/// deleted.
		/// </summary>
		private IBrowseableDataTable browseableTable;

		/// <summary>
		/// Replaced by the filter passed to ReloadTable. Header clicks change its sort in place,
		/// and grid_RowPostPaint reads its Position for the row numbers.
		/// </summary>
		private Filter filter = new Filter ();

		private IContainer components;

		private ErrorDisplayControl gridErrorDisplayControl;

		private DataGridView grid;

		private Elegant.Ui.TextBox tableName;

		private Elegant.Ui.ToggleButton filterToogleButton;

		private SplitContainer viewerFilterSplitContainer;

		private TreeView filterListTree;

		private GroupBox groupBox1;

		private TextBox operandTextBox;

		private ComboBox operatorBox;

		private ComboBox sourceFilterBox;

		private Elegant.Ui.Button deleteFilterBtn;

		private Elegant.Ui.Button runFilterBtn;

		private Elegant.Ui.Button addFilterBtn;
		
		/// <summary>
		/// When false, header clicks leave the sort alone; derived controls can set it.
		/// </summary>
		protected bool tableSortable = true;

		/// <summary>
		/// Raised by the context menu's export item. The handler reads the selection itself, for
		/// example through GetSelectedCellsDataTable.
		/// </summary>
		public event EventHandler ExportSelectedCellsEvent;

		/// <summary>
		/// Raised after a cell edit is committed and the DataTable holds unsaved changes; the
		/// sender is this control and the args are null.
		/// </summary>
		public event EventHandler ChangesOccured;
		
		/// <summary>
		/// Raised by the run filter button. The filters in the tree are applied only if a handler
		/// then calls Reload or LoadTable.
		/// </summary>
		public event EventHandler ReloadRequired;

		/// <summary>
		/// Columns come from GenerateColumns rather than from the bound table, and the filter panel
		/// stays hidden until the toggle button is pressed.
		/// </summary>
		public ViewerControl ()
		{
			InitializeComponent ();
			grid.AutoGenerateColumns = false;
			viewerFilterSplitContainer.Panel2Collapsed = true;
			// Selecting the first operator also runs operatorBox_SelectedIndexChanged, which
			// decides whether the operand box is enabled.
			operatorBox.SelectedIndex = 0;
		}

		/// <summary>
		/// Rebuilds the grid columns, the filter panel's column list and an empty filter tree from
		/// dataSchemaTable, so view filters built for the previous table are dropped. It throws
		/// when no schema is loaded.
		/// </summary>
		private void GenerateColumns ()
		{
			if (dataSchemaTable == null) {
				throw new NullReferenceException ();
			}
			// Unbound first: Mono's grid keeps the rows of the old table when its columns change.
			grid.DataSource = null;
			grid.Columns.Clear ();
			sourceFilterBox.Items.Clear ();
			filterListTree.Nodes.Clear ();
			foreach (DataColumn col in dataSchemaTable.Columns) {
				DataGridViewColumn colNew = null;
				// Boolean columns get three-state check boxes, so a DBNull value can show as a
				// third state instead of unchecked.
				if (col.DataType == typeof(bool)) {
					colNew = new DataGridViewCheckBoxColumn (true);
					colNew.DefaultCellStyle = grid.DefaultCellStyle;
				} else if (col.DataType == typeof(byte[])) {
					// Binary columns are shown as links. grid_CellFormatting writes their text and
					// grid_CellContentClick opens the detail window for them. The link column gets
					// its own copy of the default style, while the other columns share the grid's
					// instance.
					colNew = new DataGridViewLinkColumn ();
					colNew.DefaultCellStyle = grid.DefaultCellStyle.Clone ();
				} else {
					colNew = new DataGridViewTextBoxColumn ();
					colNew.DefaultCellStyle = grid.DefaultCellStyle;
				}
				// Columns bind by column name because AutoGenerateColumns is off.
				colNew.DataPropertyName = col.ColumnName;
				// A TextAndImageCell header lets a primary key column show an image next to its
				// name.
				colNew.HeaderCell = new TextAndImageCell ();
				colNew.HeaderText = col.ColumnName;
				colNew.DefaultCellStyle.NullValue = null;
				// With programmatic sorting a header click does not reorder the rows in the grid.
				// grid_ColumnHeaderMouseClick changes the Filter instead, and the source returns
				// the rows sorted.
				colNew.SortMode = DataGridViewColumnSortMode.Programmatic;
				grid.Columns.Add (colNew);
				// The link colour is set once the column is in the grid.
				if (colNew is DataGridViewLinkColumn) {
					(colNew as DataGridViewLinkColumn).VisitedLinkColor = (colNew as DataGridViewLinkColumn).LinkColor;
				}
				// Each column name also becomes a source-field choice in the filter panel, in
				// schema order.
				sourceFilterBox.Items.Add (col.ColumnName);
				if (dataSchemaTable.IsPrimaryColumn (col)) {
					(colNew.HeaderCell as TextAndImageCell).Image = zenmeVel.Properties.Resources.primary;
				}
			}
			// An empty schema leaves the column box without a selection, and addFilterBtn_Click
			// then adds nothing.
			if (sourceFilterBox.Items.Count > 0) {
				sourceFilterBox.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// A value the grid cannot convert or store is reported in three places: the row header
		/// error text, ViewerError and the warning bar. ThrowException set to false stops the grid
		/// from raising the exception itself.
		/// </summary>
		private void grid_DataError (object sender, DataGridViewDataErrorEventArgs e)
		{
			grid.Rows [e.RowIndex].ErrorText = e.Exception.Message;
			if (ViewerError != null) {
				ViewerError (e.Exception);
			}
			gridErrorDisplayControl.SetWarning (e.Exception.Message);
			e.ThrowException = false;
			e.Cancel = true;
		}

		/// <summary>
		/// Once a row passes validation, the error mark and warning bar set by grid_DataError are
		/// cleared.
		/// </summary>
		private void grid_RowValidated (object sender, DataGridViewCellEventArgs e)
		{
			grid.Rows [e.RowIndex].ErrorText = "";
			gridErrorDisplayControl.HideError ();
		}

		/// <summary>
		/// Styles each cell: bold for cells edited since binding, a coloured background with grey
		/// text for null values, a grey background on every third row, and fixed text for binary
		/// values and the minimum date.
		/// </summary>
		private void grid_CellFormatting (object sender, DataGridViewCellFormattingEventArgs e)
		{
			// Indices outside either the grid or the table are skipped because the lookups below
			// index both. For example, with 5 table rows and none deleted, the new-row placeholder
			// at row index 5 returns here unstyled.
			if (dataSchemaTable == null || e.ColumnIndex >= grid.Columns.Count || e.ColumnIndex < 0 || e.RowIndex >= grid.Rows.Count || e.RowIndex < 0 || e.ColumnIndex >= dataSchemaTable.Columns.Count || e.RowIndex >= dataSchemaTable.Rows.Count) {
				return;
			}
			// True on every third row, that is row indices 2, 5, 8 and so on.
			bool alternating = ((e.RowIndex + 1) % 3 == 0);
			// The tag is set by grid_CellValueChanged.
			if (DataRowState.Modified.Equals (grid.Rows [e.RowIndex].Cells [e.ColumnIndex].Tag)) {
				e.CellStyle.Font = new Font (e.CellStyle.Font, FontStyle.Bold);
			}
			bool isNull = false;
			// Null cells on every third row get a different shade than the other null cells.
			if (e.Value == DBNull.Value || e.Value == null) {
				if (alternating) {
					e.CellStyle.BackColor = Color.FromArgb (0, 233, 255);
				} else {
					e.CellStyle.BackColor = Color.FromArgb (102, 242, 255);
				}
				e.CellStyle.ForeColor = Color.Gray;
				isNull = true;
			} else if (alternating) {
				e.CellStyle.BackColor = Color.FromArgb (229, 229, 229);
			}
			Type type = dataSchemaTable.Columns [e.ColumnIndex].DataType;
			// Binary values are never written out. A non-null blob shows the text "[BLOB]", which
			// GridPaste skips when it comes back from the clipboard.
			if (type.Equals (typeof(byte[]))) {
				e.FormattingApplied = true;
				if (!isNull) {
					e.Value = "[BLOB]";
				}
			}
			//hack to suppress datagridview default formatting applied
			if (type.Equals (typeof(DateTime))) {
				// Only exactly DateTime.MinValue is replaced with its ToString text; other dates
				// keep the grid's own formatting.
				DateTime minDateTime = System.DateTime.MinValue;
				if (minDateTime.Equals (e.Value)) {
					e.Value = e.Value.ToString ();
					e.FormattingApplied = true;
				}
			}
		}

		/// <summary>
		/// Marks the edited cell so grid_CellFormatting draws it bold. The checks skip a header
		/// column index of -1 and indices past the last grid column.
		/// </summary>
		private void grid_CellValueChanged (object sender, DataGridViewCellEventArgs e)
		{
			if (dataSchemaTable == null || e.ColumnIndex >= grid.Columns.Count || e.ColumnIndex < 0) {
				return;
			}
			grid.Rows [e.RowIndex].Cells [e.ColumnIndex].Tag = DataRowState.Modified;
		}

		/// <summary>
		/// Context menu action that writes null into the clicked cell or, when more than one cell
		/// is selected, into every selected cell. String cells get null and all others get
		/// DBNull.Value. Columns whose schema disallows DBNull are left unchanged without a
		/// message.
		/// </summary>
		private void OnSetNull (object sender, EventArgs e)
		{
			if (sender is ToolStripMenuItem && (sender as ToolStripMenuItem).Tag is DataGridViewCell) {
				if (grid.SelectedCells.Count <= 1) {
					// With one selected cell or none, the target is the cell stored in the menu
					// item's Tag, so the clicked cell counts even when it is not selected.
					DataGridViewCell cell = (DataGridViewCell)(sender as ToolStripMenuItem).Tag;
					//set for single cell
					if (dataSchemaTable.Columns [cell.ColumnIndex].AllowDBNull) {
						if (cell.Value is string) {
							cell.Value = null;
						} else {
							cell.Value = DBNull.Value;
						}
					}
				} else {
					// With several cells selected, only the selection is used; the clicked cell
					// counts only if it is part of it.
					foreach (DataGridViewCell selectedCell in grid.SelectedCells) {
						//set for sellected cells
						if (dataSchemaTable.Columns [selectedCell.ColumnIndex].AllowDBNull) {
							if (selectedCell.Value is string) {
								selectedCell.Value = null;
							} else {
								selectedCell.Value = DBNull.Value;
							}
						}
					}
				}
				// The grid keeps values set on its current row proposed: they are committed as a cell edit is.
				DataRowView current = grid.CurrentRow == null ? null : grid.CurrentRow.DataBoundItem as DataRowView;
				// The new-row placeholder is skipped; existing rows are ended so their change
				// shows in GetChanges.
				if (current != null && !current.IsNew) {
					current.Row.EndEdit ();
				}
			}
		}

		/// <summary>
		/// Deletes every row that has at least one selected cell. Rows are gathered first and each
		/// only once, so three selected cells in one row delete it once, and the placeholder row is
		/// never included. Bound rows are only marked deleted in dataSchemaTable, so the deletion
		/// reaches the source at SaveChanges and RejectChanges can undo it.
		/// </summary>
		private void OnDeleteSelectedCells (object sender, EventArgs e)
		{
			List<DataGridViewRow> rows = new List<DataGridViewRow> ();
			foreach (DataGridViewCell cell in grid.SelectedCells) {
				if (!grid.Rows [cell.RowIndex].IsNewRow && !rows.Contains (grid.Rows [cell.RowIndex])) {
					rows.Add (grid.Rows [cell.RowIndex]);
				}
			}
			foreach (DataGridViewRow row in rows) {
				// Mono's grid keeps the data row of a removed bound row, so it is deleted from its table.
				if (row.DataBoundItem is DataRowView) {
					(row.DataBoundItem as DataRowView).Delete ();
				} else {
					grid.Rows.Remove (row);
				}
			}
		}

		/// <summary>
		/// Passes the context menu click on to ExportSelectedCellsEvent with empty args.
		/// </summary>
		private void OnExportSelectedCells (object sender, EventArgs e)
		{
			if (ExportSelectedCellsEvent != null) {
				ExportSelectedCellsEvent (this, new EventArgs ());
			}
		}

		/// <summary>
		/// Builds a new menu on each right click. Set NULL and Edit appear only on a data cell of
		/// an editable table. Delete appears only with a selection on a data row of an editable
		/// table, and export appears whenever cells are selected. With none of these the menu is
		/// empty.
		/// </summary>
		private void grid_CellContextMenuStripNeeded (object sender, DataGridViewCellContextMenuStripNeededEventArgs e)
		{
			ContextMenuStrip cms = new ContextMenuStrip ();
			if (e.ColumnIndex >= 0 && e.RowIndex >= 0 && browseableTable is IEditBrowseableDataTable) {
				DataGridViewCell cell = grid.Rows [e.RowIndex].Cells [e.ColumnIndex];
				ToolStripMenuItem setNullItem = new ToolStripMenuItem (Properties.Resources.SetNULL, null, new EventHandler (OnSetNull));
				// The cell travels in the Tag to OnSetNull and detailsWindowItem_Click.
				setNullItem.Tag = cell;
				cms.Items.Add (setNullItem);
				cms.Items.Add (new ToolStripSeparator ());
				ToolStripMenuItem detailsWindowItem = new ToolStripMenuItem (Properties.Resources.Edit);
				detailsWindowItem.Tag = cell;
				detailsWindowItem.Click += new EventHandler (detailsWindowItem_Click);
				cms.Items.Add (detailsWindowItem);
				cms.Items.Add (new ToolStripSeparator ());
			}
			if (grid.SelectedCells.Count > 0 && e.RowIndex >= 0 && browseableTable is IEditBrowseableDataTable) {
				ToolStripMenuItem deleteSelectedCellsItem = new ToolStripMenuItem (Properties.Resources.DeleteS, Properties.Resources.delete, new EventHandler (OnDeleteSelectedCells));
				cms.Items.Add (deleteSelectedCellsItem);
			}
			if (grid.SelectedCells.Count > 0) {
				ToolStripMenuItem exportSelectedCellsItem = new ToolStripMenuItem (Properties.Resources.ExportSelectedCells, Properties.Resources.newRecordHS, new EventHandler (OnExportSelectedCells));
				cms.Items.Add (exportSelectedCellsItem);
			}
			e.ContextMenuStrip = cms;
		}

		/// <summary>
		/// Ctrl+V pastes clipboard text; other keys keep the grid's default handling.
		/// </summary>
		private void grid_KeyDown (object sender, KeyEventArgs e)
		{
			if (e.Control && e.KeyCode == Keys.V) {
				GridPaste ();
			}
		}

		/// <summary>
		/// True fits every column to its content once; false sets every column to 100 pixels. The
		/// choice is stored in autoSize and applied again after each rebinding.
		/// </summary>
		public void AutoSizeColumns (bool autosize)
		{
			if (autosize) {
				grid.AutoResizeColumns ();
				autoSize = true;
			} else {
				foreach (DataGridViewColumn column in grid.Columns) {
					column.Width = 100;
				}
				autoSize = false;
			}
		}

		/// <summary>
		/// Pastes tab-separated clipboard text so that its first value lands in the top-left
		/// selected cell; it does nothing without a selection or clipboard text. Lines may end in
		/// CR LF, CR or LF, and a trailing line break adds no empty row: "a\tb\r\n" splits into
		/// "a\tb" and "", and the empty last entry is removed.
		/// </summary>
		public void GridPaste ()
		{
			if (grid.SelectedCells.Count > 0) {
				string[] lineSeparator = new string[] {
					"\r\n",
					"\r",
					"\n"
				};
				char[] cellSeparator = new char[] { '\t' };
				// The top-left cell is the one with the smallest row index, then the smallest
				// column in that row; it is not the cell under the mouse.
				DataGridViewCell topLeftcell = GetTopLeftCell (grid.SelectedCells);
				//	Get the text from the clipboard
				IDataObject dataInClipboard = Clipboard.GetDataObject ();
				// GetData returns null when the clipboard holds no text format, as with a copied
				// image.
				string stringInClipboard = (string)dataInClipboard.GetData (DataFormats.Text);
				if (stringInClipboard == null || stringInClipboard == "") {
					return;
				}
				//	Split it into lines
				string[] rowsInClipboard = stringInClipboard.Split (lineSeparator, StringSplitOptions.None);
				List<string> rowsInClipboardList = new List<string> (rowsInClipboard);
				if (rowsInClipboardList.Count > 1 && String.IsNullOrEmpty (rowsInClipboardList [rowsInClipboardList.Count - 1])) {
					rowsInClipboardList.RemoveAt (rowsInClipboardList.Count - 1);
				}
				grid.CurrentCell = null;
				// Any exception stops the paste with a message, for example a string that a typed
				// column of a new DataRow cannot take. Lines written before the failure stay in
				// the grid and the table.
				try {
					//	Loop through the lines, splitting them into cells
					for (int i = 0; i < rowsInClipboardList.Count; i++) {
						string[] cellsInClipboard = rowsInClipboardList [i].Split (cellSeparator);
						// When rows can be added, Grid.Rows.Count - 1 is the index of the empty new-row placeholder.
						// Clipboard lines that land on it or beyond become new DataRows in
						// dataSchemaTable, and earlier lines overwrite grid cells. For example,
						// with 5 data rows (Count 6) and the top-left cell in row 3, four lines
						// write rows 3 and 4 and add two new rows.
						if (i + topLeftcell.RowIndex >= grid.Rows.Count - (grid.AllowUserToAddRows ? 1 : 0)) {
							//we are in the last row, add a new row to the DataTable
							DataRow rowNew = dataSchemaTable.NewRow ();
							//	Loop through the cells and add them to the DataTable
							for (int j = 0; j < cellsInClipboard.Length && (j + topLeftcell.ColumnIndex) < grid.Columns.Count; j++) {
								//very primitive, but I don't want to implement an extra dataparsing for this feature and multiple datatypes
								//it would be user unfriendly if bulk operations throw exceptions
								//so don't use empty strings (don't overwrite datatabl defaults) and don't process data of zenmeVel which was marked as not supported by given datasource
								if (cellsInClipboard [j] != "" && cellsInClipboard [j] != "[BLOB]") {
									// Values are set as strings and converted by the DataColumn.
									// Columns left of the top-left cell and skipped values keep
									// the row's defaults.
									rowNew [j + topLeftcell.ColumnIndex] = cellsInClipboard [j];
								}
							}
							// Added rows are in the Added state, so GetChanges includes them and
							// SaveChanges passes them on.
							dataSchemaTable.Rows.Add (rowNew);
						} else {
							// Values past the last grid column are dropped, and empty and "[BLOB]"
							// values leave the existing cell value unchanged.
							for (int j = 0; j < cellsInClipboard.Length && (j + topLeftcell.ColumnIndex) < grid.Columns.Count; j++) {
								if (cellsInClipboard [j] != "" && cellsInClipboard [j] != "[BLOB]") {
									grid.Rows [i + topLeftcell.RowIndex].Cells [j + topLeftcell.ColumnIndex].Value = cellsInClipboard [j];
								}
							}
						}
					}
				} catch (Exception ex) {
					MessageBox.Show (ex.Message, Properties.Resources.Unabletoinsertdatarecords);
				}
			}
		}

		/// <summary>
		/// Returns null for an empty collection; GridPaste calls it only with at least one selected
		/// cell. Example: the cells at row 4, column 1 and row 2, column 3 give row 2, column 3.
		/// </summary>
		private DataGridViewCell GetTopLeftCell (DataGridViewSelectedCellCollection collection)
		{
			DataGridViewCell cell = null;
			foreach (DataGridViewCell c in collection) {
				if (cell == null) {
					cell = c;
				} else {
					if (c.RowIndex < cell.RowIndex || (c.RowIndex == cell.RowIndex && c.ColumnIndex < cell.ColumnIndex)) {
						cell = c;
					}
				}
			}
			return cell;
		}

		/// <summary>
		/// Shows a table. It asks before dropping unsaved edits, rebuilds the columns only when the
		/// table differs from the current one, then fills and binds through ReloadTable. It returns
		/// null if the user keeps the edits, an empty SelectResult if the schema cannot be read,
		/// and otherwise the result of the fill.
		/// </summary>
		public SelectResult LoadTable (IBrowseableDataTable browseableTable, Filter filter)
		{
			if (!CheckAndAskIfReloadAllowed ()) {
				return null;
			}
			// An equal source keeps the existing columns and filter tree, so reloading the same
			// table keeps the view filters the user built.
			if (dataSchemaTable == null || !browseableTable.Equals (this.browseableTable)) {
				try {
					gridErrorDisplayControl.SetDefaultMessage ("", ErrorDisplayControl.State.None);
					dataSchemaTable = browseableTable.GetSchemaTable ();
					GenerateColumns ();
				} catch (Exception exc) {
					gridErrorDisplayControl.SetError (exc.Message);
					if (ViewerError != null) {
						ViewerError (exc);
					}
					// On failure browseableTable is not updated, so the control still refers to
					// the source shown before.
					return new SelectResult ();
				}
			}
			// The source is stored before the fill because ReloadTable reads it. Deletable sources
			// get an AllRecordsDeleted handler, so the grid reloads when the source reports that
			// all its records are gone.
			this.browseableTable = browseableTable;
			//event needed to reload after delete depending on datasource
			if (this.browseableTable is IDeletableDataTable) {
				(this.browseableTable as IDeletableDataTable).AllRecordsDeleted += new EventHandler (ViewerControl_AllRecordsDeleted);
			}
			return ReloadTable (filter);
		}

		/// <summary>
		/// Reacts only for the source currently shown. The reload uses a new Filter instead of the
		/// current one, so the previous sort and position are not carried over.
		/// </summary>
		private void ViewerControl_AllRecordsDeleted(object sender, EventArgs e) {
			if (sender is IDeletableDataTable && browseableTable == sender) {
				ReloadTable (new Filter());
			}
		}

		/// <summary>
		/// The table shown, or null.
		/// </summary>
		public IBrowseableDataTable BrowseableTable {
			get { return browseableTable; }
		}

		/// <summary>
		/// The filter of the last load.
		/// </summary>
		public Filter Filter {
			get { return filter; }
		}

		/// <summary>
		/// Returns null while the grid is unbound, for example inside ReloadTable between unbinding
		/// and rebinding.
		/// </summary>
		public DataTable GetCurrentDataTable ()
		{
			if (!(grid.DataSource is System.Data.DataTable)) {
				return null;
			} else {
				return (System.Data.DataTable)grid.DataSource;
			}
		}

		/// <summary>
		/// Copies the selection into a new table with the same column types, keeping only the rows
		/// and the columns that contain a selected cell. Unselected cells at the crossing of those
		/// rows and columns are copied too: selecting row 1, column 1 and row 3, column 3 gives
		/// rows 1 and 3 with columns 1 and 3, four cells in all. It returns null when the grid is
		/// unbound or nothing is selected.
		/// </summary>
		public DataTable GetSelectedCellsDataTable ()
		{
			if (!(grid.DataSource is System.Data.DataTable)) {
				return null;
			}
			if (grid.SelectedCells.Count == 0) {
				return null;
			}
			System.Data.DataTable tableOld = (System.Data.DataTable)grid.DataSource;
			System.Data.DataTable tableNew = tableOld.Clone ();
			List<int> columnNumbers = new List<int> ();
			List<int> rowNumbers = new List<int> ();
			//create columnlist
			foreach (DataGridViewCell cell in grid.SelectedCells) {
				if (!columnNumbers.Contains (cell.ColumnIndex)) {
					columnNumbers.Add (cell.ColumnIndex);
				}
				//create rowlist
				if (!rowNumbers.Contains (cell.RowIndex)) {
					rowNumbers.Add (cell.RowIndex);
				}
			}
			//sort columns
			columnNumbers.Sort ();
			// Sorting keeps the copied rows and columns in grid order, whatever order the cells
			// were selected in.
			rowNumbers.Sort ();
			// Constraints are cleared so the copy does not carry the source's unique or foreign
			// keys.
			tableNew.Constraints.Clear ();
			//delete not selected columns
			for (int i = tableNew.Columns.Count-1; i >= 0; i--) {
				if (!columnNumbers.Contains (i)) {
					// A primary key cannot stay on a removed column, so the whole key is dropped
					// and the copy then has no key at all.
					if (tableNew.IsPrimaryColumn (tableNew.Columns [i])) {
						//dataadapter.InsertCommand fails if there is no primarykey
						tableNew.PrimaryKey = null;
					}
					tableNew.Columns.RemoveAt (i);
				}
			}
			//copy data
			foreach (int rowNumber in rowNumbers) {
				if (!grid.Rows [rowNumber].IsNewRow) { //the last row is always empty and would destroy the whole adapter
					DataRow row = tableNew.NewRow ();
					for (int j = 0; j < columnNumbers.Count; j++) {
						// Null cells become DBNull.Value in the copy.
						if (grid.Rows [rowNumber].Cells [columnNumbers [j]].Value != null) {
							row [j] = grid.Rows [rowNumber].Cells [columnNumbers [j]].Value;
						} else {
							row [j] = DBNull.Value;
						}
					}
					tableNew.Rows.Add (row);
				}
			}
			return tableNew;
		}

		/// <summary>
		/// Shows a given table with no source behind it. browseableTable becomes null, so
		/// ReloadTable returns an empty result, SaveChanges does nothing and the context menu
		/// offers only export. Adding and deleting rows through the grid is turned off, and the
		/// text is shown as the table name.
		/// </summary>
		public void SetExternalDataSchemaTable (DataTable dataSchemaTable, string text)
		{
			tableName.Text = text;
			browseableTable = null;
			// The table is bound as it is, so it must already hold its data.
			this.dataSchemaTable = dataSchemaTable;
			GenerateColumns ();
			grid.AllowUserToAddRows = false;
			grid.AllowUserToDeleteRows = false;
			grid.DataSource = dataSchemaTable;
		}

		/// <summary>
		/// Fills dataSchemaTable from the source with the given filter and binds it again. It
		/// throws ArgumentNullException for a null filter and returns an empty SelectResult when no
		/// source is set or the fill fails.
		/// </summary>
		public SelectResult ReloadTable (Filter filter)
		{
			if (filter == null) {
				throw new ArgumentNullException ();
			}
			if (browseableTable == null) {
				return new SelectResult ();
			}
			//for paging
			this.filter = filter;
			// View filters are rebuilt on every reload: from the tree while the filter panel is
			// shown, otherwise none. Hiding the panel therefore turns every view filter off
			// without deleting it.
			this.filter.ViewFilterList = new List<ViewFilter> ();
			if (filterToogleButton.Pressed) {
				foreach (TreeNode node in filterListTree.Nodes) {
					if (node.Tag is ViewFilter) {
						this.filter.ViewFilterList.Add (node.Tag as ViewFilter);
					}
				}
			}
			SetTableName (browseableTable);
			try {
				// The grid is bound again after the fill: Mono's grid loses the rows of a table
				// refilled while bound.
				grid.DataSource = null;
				var result = browseableTable.FillSchemaTableWithData (dataSchemaTable, filter);
				// Editable sources get an editable grid with row adding and deleting; any other
				// source is read-only.
				if (browseableTable is IEditBrowseableDataTable) {
					grid.ReadOnly = false;
					grid.AllowUserToAddRows = true;
					grid.AllowUserToDeleteRows = true;
					grid.DataSource = dataSchemaTable;
				} else {
					grid.ReadOnly = true;
					grid.AllowUserToAddRows = false;
					grid.AllowUserToDeleteRows = false;
					grid.DataSource = dataSchemaTable;
				}
				//set sort indicator
				foreach (DataGridViewColumn col in grid.Columns) {
					if (col.DataPropertyName == filter.SortColumn) {
						switch (filter.SortMode) {
						case Filter.SortingMode.Asc:
							col.HeaderCell.SortGlyphDirection = SortOrder.Ascending;
							break;
						case Filter.SortingMode.Desc:
							col.HeaderCell.SortGlyphDirection = SortOrder.Descending;
							break;
						default:
							col.HeaderCell.SortGlyphDirection = SortOrder.None;
							break;
						}
					} else {
						col.HeaderCell.SortGlyphDirection = SortOrder.None;
					}
				}
				gridErrorDisplayControl.HideError ();
				return result;
			} catch (Exception exc) {
				// The columns stay, so a later reload of the same table shows them again.
				gridErrorDisplayControl.SetError (exc.Message);
				if (ViewerError != null) {
					ViewerError (exc);
				}
				return new SelectResult ();
			}
		}

		/// <summary>
		/// Sends the changed rows to an editable source and does nothing when there is no change. A
		/// table without a primary key asks first, and answering No keeps the changes. After a
		/// successful update AcceptChanges marks every row unchanged; if the update throws, the
		/// error is shown and the changes stay for another try.
		/// </summary>
		public void SaveChanges ()
		{
			if (browseableTable is IEditBrowseableDataTable && dataSchemaTable != null) {
				try {
					DataTable changes = dataSchemaTable.GetChanges ();
					if (changes != null) {
						if(!dataSchemaTable.HasPrimarys() && MessageBox.Show(Properties.Resources.NoPrimarySideEffect, Properties.Resources.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
							return;
						}
						(browseableTable as IEditBrowseableDataTable).UpdateTable (changes);
						dataSchemaTable.AcceptChanges ();
					}
				} catch (Exception ex) {
					MessageBox.Show (ex.Message, Properties.Resources.ErrorUpdatingTable, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// After confirmation, restores the rows to their last accepted values. Nothing is asked
		/// when there are no pending changes.
		/// </summary>
		public void RejectChanges () {
			if(dataSchemaTable != null && dataSchemaTable.GetChanges() !=null) {
				if (MessageBox.Show(Properties.Resources.ThereareunsavedchangesinthedatagridPDoyoureallywanttorejectthischangesQ, Properties.Resources.RejectchangesQ, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
					return;
				}
				dataSchemaTable.RejectChanges();
				dataSchemaTable.AcceptChanges();

			}
		}

		/// <summary>
		/// Reloads the current table with a filter after the same unsaved-changes prompt that
		/// LoadTable uses; null means the user kept the edits.
		/// </summary>
		public SelectResult Reload (Filter filter)
		{
			if (!CheckAndAskIfReloadAllowed ()) {
				return null;
			}
			return ReloadTable (filter);
		}

		/// <summary>
		/// True when nothing is unsaved or when the user agrees to lose the unsaved changes.
		/// </summary>
		public bool CheckAndAskIfReloadAllowed ()
		{
			if (dataSchemaTable != null && dataSchemaTable.GetChanges () != null) {
				if (MessageBox.Show (Properties.Resources.ThereareunsavedchangesinthedatagridPDoyoureallywanttoreloadthegridandloosethechangesQ, Properties.Resources.UpdateQ, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Commits the edited row to its DataRow so GetChanges sees the change, then raises
		/// ChangesOccured only if the table has pending changes.
		/// </summary>
		private void grid_CellEndEdit (object sender, DataGridViewCellEventArgs e)
		{
			(grid.Rows [e.RowIndex].DataBoundItem as System.Data.DataRowView).Row.EndEdit ();
			if (dataSchemaTable != null && ChangesOccured != null && dataSchemaTable.GetChanges() != null) {
				ChangesOccured (this, null);
			}
		}
		
		/// <summary>
		/// A click on a link in a binary column opens the detail window; clicks in other columns
		/// are ignored here.
		/// </summary>
		private void grid_CellContentClick (object sender, DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex >= dataSchemaTable.Columns.Count || e.ColumnIndex < 0 || e.RowIndex >= grid.Rows.Count || e.RowIndex < 0) {
				return;
			}
			Type type = dataSchemaTable.Columns [e.ColumnIndex].DataType;
			if (type.Equals (typeof(byte[]))) {
				DataGridViewCell cell = grid.Rows [e.RowIndex].Cells [e.ColumnIndex];
				ShowDataDetailsWindow (cell);
			}
		}

		/// <summary>
		/// Opens the detail popup at the cell's bottom-left corner, in screen coordinates, for the
		/// given cell and source. Nothing opens without a loaded table and source, so tables set by
		/// SetExternalDataSchemaTable get no popup.
		/// </summary>
		private void ShowDataDetailsWindow (DataGridViewCell cell)
		{
			if (cell == null || dataSchemaTable == null || browseableTable == null) {
				return;
			}
			Type type = dataSchemaTable.Columns [cell.ColumnIndex].DataType;
			//show data details
			Rectangle r = grid.GetCellDisplayRectangle (cell.ColumnIndex, cell.RowIndex, false);
			Point location = grid.PointToScreen (new Point (r.Left, r.Bottom));
			DetailDataPopUpWindow detailWindow = new DetailDataPopUpWindow (location, cell, browseableTable);
			detailWindow.Show ();
		}

		private void detailsWindowItem_Click (object sender, EventArgs e)
		{
			if (sender is ToolStripMenuItem && (sender as ToolStripMenuItem).Tag is DataGridViewCell) {
				ShowDataDetailsWindow ((sender as ToolStripMenuItem).Tag as DataGridViewCell);
			}
		}

		/// <summary>
		/// Draws the row number in the row header, counting from the filter's position: with
		/// Position 100, row index 0 is drawn as 101. The header widens to the text width plus 20
		/// pixels when needed and never narrows again.
		/// </summary>
		private void grid_RowPostPaint (object sender, DataGridViewRowPostPaintEventArgs e)
		{
			string rowNumber = ((Int32)filter.Position + e.RowIndex + 1).ToString ();
			SizeF size = e.Graphics.MeasureString (rowNumber, this.Font);
			if (grid.RowHeadersWidth < (int)(size.Width + 20)) {
				grid.RowHeadersWidth = (int)(size.Width + 20);
			}
			Brush b = SystemBrushes.ControlText;
			// The text starts 20 pixels from the row's left edge and is centred vertically.
			e.Graphics.DrawString (rowNumber, this.Font, b, e.RowBounds.Location.X + 20, e.RowBounds.Location.Y + ((e.RowBounds.Height - size.Height) / 2));
		}

		/// <summary>
		/// Each header click sorts by that column and reloads. The mode cycles Asc, Desc, None,
		/// then Asc again. Because it is one value in the filter, a click on a different column
		/// continues from the current mode instead of starting at Asc.
		/// </summary>
		private void grid_ColumnHeaderMouseClick (object sender, DataGridViewCellMouseEventArgs e)
		{
			if (filter == null || e.ColumnIndex >= grid.Columns.Count || e.ColumnIndex < 0 || !tableSortable) {
				return;
			}
			filter.SortColumn = grid.Columns [e.ColumnIndex].DataPropertyName;
			switch (filter.SortMode) {
			case Filter.SortingMode.Asc:
				filter.SortMode = Filter.SortingMode.Desc;
				break;
			case Filter.SortingMode.Desc:
				filter.SortMode = Filter.SortingMode.None;
				break;
			default:
				filter.SortMode = Filter.SortingMode.Asc;
				break;
			}
			// ReloadTable is called without CheckAndAskIfReloadAllowed, so no prompt appears here.
			ReloadTable (filter);
		}

		/// <summary>
		/// Copies the selection without header text, as set in InitializeComponent, so GridPaste
		/// can paste it back line for line. Nothing is copied when no cell is selected.
		/// </summary>
		public void GridCopy ()
		{
			DataObject dataObj = grid.GetClipboardContent ();
			if (dataObj != null) {
				Clipboard.SetDataObject (dataObj);
			}
		}

		public void GridSelectAll ()
		{
			grid.SelectAll ();
		}

		private void gridErrorDisplayControl_Resize (object sender, EventArgs e)
		{
			CalcGridSize ();
		}

		/// <summary>
		/// Places the grid and filter panel 3 pixels below the error bar and lets them fill the
		/// rest of the height. With Height 400 and the bar ending at 30, the panel starts at 33 and
		/// is 367 pixels high.
		/// </summary>
		private void CalcGridSize ()
		{
			viewerFilterSplitContainer.SetBounds (0, gridErrorDisplayControl.Bottom + 3, Width, (Height - 3 - gridErrorDisplayControl.Bottom));
		}

		/// <summary>
		/// Builds the path shown above the grid by putting each parent's text in front: a table C
		/// under B under A shows as "A / B / C".
		/// </summary>
		private void SetTableName (INode table)
		{
			string name = table.ToString ();
			for (INode parentTable = table.ParentNode; parentTable != null; parentTable = parentTable.ParentNode) {
				name = parentTable.ToString () + " / " + name;
			}
			tableName.Text = name;
		}

		private void ViewerControl_Resize (object sender, EventArgs e)
		{
			CalcGridSize ();
		}

		/// <summary>
		/// Applies the stored size mode each time the grid is bound.
		/// </summary>
		private void grid_DataSourceChanged (object sender, EventArgs e)
		{
			AutoSizeColumns (autoSize);
		}

		/// <summary>
		/// The toggle only shows or hides the panel; ReloadTable reads the same Pressed state to
		/// decide whether the tree's filters apply.
		/// </summary>
		private void filterToogleButton_PressedChanged (object sender, EventArgs e)
		{
			viewerFilterSplitContainer.Panel2Collapsed = !filterToogleButton.Pressed;
		}

		/// <summary>
		/// NULL and NOT NULL take no operand, so the operand box is emptied and disabled for them.
		/// </summary>
		private void operatorBox_SelectedIndexChanged (object sender, EventArgs e)
		{
			if (operatorBox.SelectedItem.ToString () == "NULL" || operatorBox.SelectedItem.ToString () == "NOT NULL") {
				operandTextBox.Text = "";
				operandTextBox.Enabled = false;
			} else {
				operandTextBox.Enabled = true;
			}
		}

		/// <summary>
		/// Adds a view filter built from the three inputs to the tree; it takes effect at the next
		/// reload while the panel is shown. The operand may be empty.
		/// </summary>
		private void addFilterBtn_Click (object sender, EventArgs e)
		{
			if (sourceFilterBox.SelectedItem == null || operatorBox.SelectedItem == null || sourceFilterBox.SelectedItem.ToString () == "" || operatorBox.SelectedItem.ToString () == "") {
				return;
			}
			ViewFilter viewFilter = new ViewFilter ();
			viewFilter.Operator = viewFilter.GetOperatorFromString (operatorBox.SelectedItem.ToString ());
			viewFilter.Operand = operandTextBox.Text;
			viewFilter.SourceField = sourceFilterBox.SelectedItem.ToString ();
			TreeNode node = new TreeNode (viewFilter.ToString ());
			// ReloadTable reads the Tag; the node text is only the filter's display form.
			node.Tag = viewFilter;
			filterListTree.Nodes.Add (node);
		}

		/// <summary>
		/// Removes the selected filter from the tree; the grid keeps showing the old result until
		/// the next reload.
		/// </summary>
		private void deleteFilterBtn_Click (object sender, EventArgs e)
		{
			if (filterListTree.SelectedNode != null) {
				filterListTree.Nodes.Remove (filterListTree.SelectedNode);
			}
		}

		private void runFilterBtn_Click (object sender, EventArgs e)
		{
			if (ReloadRequired != null) {
				ReloadRequired(this, null);
			}
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose ();
			}
			base.Dispose (disposing);
		}

		/// <summary>
		/// Builds and lays out the child controls, takes their texts and positions from the
		/// resource file, and wires every grid and button handler used above. Layout is suspended
		/// during setup and resumed at the end.
		/// </summary>
		private void InitializeComponent ()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof(ViewerControl));
			DataGridViewCellStyle columnHeadersCellStyle = new DataGridViewCellStyle ();
			DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle ();
			this.grid = new zenmeVel.Controls.DataGridViewEx.DataGridViewEx ();
			this.tableName = new Elegant.Ui.TextBox ();
			this.filterToogleButton = new Elegant.Ui.ToggleButton ();
			this.viewerFilterSplitContainer = new SplitContainer ();
			this.deleteFilterBtn = new Elegant.Ui.Button ();
			this.runFilterBtn = new Elegant.Ui.Button ();
			this.filterListTree = new TreeView ();
			this.groupBox1 = new GroupBox ();
			this.addFilterBtn = new Elegant.Ui.Button ();
			this.operandTextBox = new TextBox ();
			this.operatorBox = new ComboBox ();
			this.sourceFilterBox = new ComboBox ();
			this.gridErrorDisplayControl = new ErrorDisplayControl ();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit ();
			this.viewerFilterSplitContainer.Panel1.SuspendLayout ();
			this.viewerFilterSplitContainer.Panel2.SuspendLayout ();
			this.viewerFilterSplitContainer.SuspendLayout ();
			this.groupBox1.SuspendLayout ();
			this.SuspendLayout ();
			// 
			// grid
			// 
			resources.ApplyResources (this.grid, "grid");
			// Copies leave out header text, so GridCopy output pasted back through GridPaste does
			// not turn a header line into data.
			this.grid.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
			columnHeadersCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			columnHeadersCellStyle.BackColor = SystemColors.Control;
			columnHeadersCellStyle.Font = new Font ("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			columnHeadersCellStyle.ForeColor = SystemColors.WindowText;
			columnHeadersCellStyle.SelectionBackColor = SystemColors.Highlight;
			columnHeadersCellStyle.SelectionForeColor = SystemColors.HighlightText;
			columnHeadersCellStyle.WrapMode = DataGridViewTriState.True;
			this.grid.ColumnHeadersDefaultCellStyle = columnHeadersCellStyle;
			this.grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			defaultCellStyle.BackColor = SystemColors.Window;
			defaultCellStyle.Font = new Font ("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			defaultCellStyle.ForeColor = SystemColors.ControlText;
			defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
			defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
			defaultCellStyle.WrapMode = DataGridViewTriState.False;
			this.grid.DefaultCellStyle = defaultCellStyle;
			this.grid.Name = "grid";
			this.grid.CellValueChanged += new DataGridViewCellEventHandler (this.grid_CellValueChanged);
			this.grid.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler (this.grid_ColumnHeaderMouseClick);
			this.grid.RowPostPaint += new DataGridViewRowPostPaintEventHandler (this.grid_RowPostPaint);
			this.grid.CellContextMenuStripNeeded += new DataGridViewCellContextMenuStripNeededEventHandler (this.grid_CellContextMenuStripNeeded);
			this.grid.CellFormatting += new DataGridViewCellFormattingEventHandler (this.grid_CellFormatting);
			this.grid.CellEndEdit += new DataGridViewCellEventHandler (this.grid_CellEndEdit);
			this.grid.RowValidated += new DataGridViewCellEventHandler (this.grid_RowValidated);
			this.grid.DataError += new DataGridViewDataErrorEventHandler (this.grid_DataError);
			this.grid.KeyDown += new KeyEventHandler (this.grid_KeyDown);
			this.grid.DataSourceChanged += new EventHandler (this.grid_DataSourceChanged);
			this.grid.CellContentClick += new DataGridViewCellEventHandler (this.grid_CellContentClick);
			// 
			// tableName
			// 
			resources.ApplyResources (this.tableName, "tableName");
			this.tableName.BackColor = SystemColors.ControlLightLight;
			this.tableName.Id = "056eeb05-3de1-4fdc-b745-561642c19922";
			this.tableName.Name = "tableName";
			this.tableName.TextEditorWidth = 609;
			// 
			// filterToogleButton
			// 
			resources.ApplyResources (this.filterToogleButton, "filterToogleButton");
			this.filterToogleButton.Id = "236611c4-9b54-4dbb-a318-7e917b7b1b1b";
			this.filterToogleButton.ImageAlign = ContentAlignment.MiddleLeft;
			this.filterToogleButton.Name = "filterToogleButton";
			this.filterToogleButton.SmallImages.Images.AddRange (new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage ("Normal", zenmeVel.Properties.Resources.filter)
			});
			this.filterToogleButton.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.filterToogleButton.PressedChanged += new EventHandler (this.filterToogleButton_PressedChanged);
			// 
			// viewerFilterSplitContainer
			// 
			resources.ApplyResources (this.viewerFilterSplitContainer, "viewerFilterSplitContainer");
			this.viewerFilterSplitContainer.Name = "viewerFilterSplitContainer";
			// The grid fills the first panel and the filter controls fill the second, which the
			// toggle collapses.
			this.viewerFilterSplitContainer.Panel1.Controls.Add (this.grid);
			this.viewerFilterSplitContainer.Panel2.Controls.Add (this.deleteFilterBtn);
			this.viewerFilterSplitContainer.Panel2.Controls.Add (this.runFilterBtn);
			this.viewerFilterSplitContainer.Panel2.Controls.Add (this.filterListTree);
			this.viewerFilterSplitContainer.Panel2.Controls.Add (this.groupBox1);
			// 
			// deleteFilterBtn
			// 
			resources.ApplyResources (this.deleteFilterBtn, "deleteFilterBtn");
			this.deleteFilterBtn.Id = "0ee79250-2e41-475b-bfec-27af794e56cb";
			this.deleteFilterBtn.Name = "deleteFilterBtn";
			this.deleteFilterBtn.SmallImages.Images.AddRange (new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage ("Normal", zenmeVel.Properties.Resources.@remove)
			});
			this.deleteFilterBtn.Click += new EventHandler (this.deleteFilterBtn_Click);
			// 
			// runFilterBtn
			// 
			resources.ApplyResources (this.runFilterBtn, "runFilterBtn");
			this.runFilterBtn.Id = "200b1f16-7306-49c4-8e1f-40bbc21b424b";
			this.runFilterBtn.ImageAlign = ContentAlignment.MiddleLeft;
			this.runFilterBtn.Name = "runFilterBtn";
			this.runFilterBtn.SmallImages.Images.AddRange (new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage ("Normal", zenmeVel.Properties.Resources.start)
			});
			this.runFilterBtn.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.runFilterBtn.Click += new EventHandler (this.runFilterBtn_Click);
			// 
			// filterListTree
			// 
			resources.ApplyResources (this.filterListTree, "filterListTree");
			this.filterListTree.HideSelection = false;
			this.filterListTree.Name = "filterListTree";
			this.filterListTree.ShowLines = false;
			this.filterListTree.ShowPlusMinus = false;
			this.filterListTree.ShowRootLines = false;
			// 
			// groupBox1
			// 
			resources.ApplyResources (this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add (this.addFilterBtn);
			this.groupBox1.Controls.Add (this.operandTextBox);
			this.groupBox1.Controls.Add (this.operatorBox);
			this.groupBox1.Controls.Add (this.sourceFilterBox);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// addFilterBtn
			// 
			resources.ApplyResources (this.addFilterBtn, "addFilterBtn");
			this.addFilterBtn.Id = "5f950283-6a63-4591-9b8f-1904e045c6c7";
			this.addFilterBtn.Name = "addFilterBtn";
			this.addFilterBtn.SmallImages.Images.AddRange (new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage ("Normal", zenmeVel.Properties.Resources.@add)
			});
			this.addFilterBtn.Click += new EventHandler (this.addFilterBtn_Click);
			// 
			// operandTextBox
			// 
			resources.ApplyResources (this.operandTextBox, "operandTextBox");
			this.operandTextBox.Name = "operandTextBox";
			// 
			// operatorBox
			// 
			this.operatorBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.operatorBox.FormattingEnabled = true;
			// The operator texts come from resources. operatorBox_SelectedIndexChanged compares
			// them with "NULL" and "NOT NULL", and ViewFilter.GetOperatorFromString parses them,
			// so the resource texts decide whether those checks match.
			this.operatorBox.Items.AddRange (new object[] {
				resources.GetString ("operatorBox.Items"),
				resources.GetString ("operatorBox.Items1"),
				resources.GetString ("operatorBox.Items2"),
				resources.GetString ("operatorBox.Items3"),
				resources.GetString ("operatorBox.Items4"),
				resources.GetString ("operatorBox.Items5"),
				resources.GetString ("operatorBox.Items6"),
				resources.GetString ("operatorBox.Items7"),
				resources.GetString ("operatorBox.Items8")
			});
			resources.ApplyResources (this.operatorBox, "operatorBox");
			this.operatorBox.Name = "operatorBox";
			this.operatorBox.SelectedIndexChanged += new EventHandler (this.operatorBox_SelectedIndexChanged);
			// 
			// sourceFilterBox
			// 
			resources.ApplyResources (this.sourceFilterBox, "sourceFilterBox");
			this.sourceFilterBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.sourceFilterBox.FormattingEnabled = true;
			this.sourceFilterBox.Name = "sourceFilterBox";
			// 
			// gridErrorDisplayControl
			// 
			resources.ApplyResources (this.gridErrorDisplayControl, "gridErrorDisplayControl");
			this.gridErrorDisplayControl.Name = "gridErrorDisplayControl";
			// Resizing the error bar moves the grid through CalcGridSize, as resizing this control
			// does.
			this.gridErrorDisplayControl.Resize += new EventHandler (this.gridErrorDisplayControl_Resize);
			// 
			// ViewerControl
			// 
			resources.ApplyResources (this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add (this.viewerFilterSplitContainer);
			this.Controls.Add (this.filterToogleButton);
			this.Controls.Add (this.tableName);
			this.Controls.Add (this.gridErrorDisplayControl);
			this.Name = "ViewerControl";
			this.Resize += new EventHandler (this.ViewerControl_Resize);
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit ();
			this.viewerFilterSplitContainer.Panel1.ResumeLayout (false);
			this.viewerFilterSplitContainer.Panel2.ResumeLayout (false);
			this.viewerFilterSplitContainer.ResumeLayout (false);
			this.groupBox1.ResumeLayout (false);
			this.groupBox1.PerformLayout ();
			this.ResumeLayout (false);
			this.PerformLayout ();
		}
	}
}
