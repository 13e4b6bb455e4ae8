/*
 * Shows a table's column metadata in a read-only dialog, one grid row per column of the table's
 * schema. The constructor builds the controls first, then fills a new DataTable from the schema
 * and binds it to the grid.
 */
using System;
using System.Data;
using System.Windows.Forms;
using zenmeVel.CommonUtils.Utilities;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.ModuleInterface.Interfaces.Nodes;

namespace zenmeVel.Windows
{
    /// <summary>
    /// Lists the fields of a table as its schema table gives them: name, type, size, NULL allowed,
    /// primary key, auto increment and default value.
    /// </summary>
    public class TableDetailWindow : Form
    {
        private DataGridView fieldGrid;
        private Button closeButton;

        public TableDetailWindow(IServer server, IDataTable table)
        {
            InitializeComponent();
            // A null server leaves just the table text, so "db1" and "users" give "db1 : users"
            // and no server gives "users".
            this.Text = (server != null ? server.ToString() + " : " : "") + table.ToString();

            DataTable schema = table.GetSchemaTable();
            DataTable fields = new DataTable();
            fields.Columns.Add("Field", typeof(string));
            fields.Columns.Add("Type", typeof(string));
            fields.Columns.Add("Size", typeof(int));
            fields.Columns.Add("NULL", typeof(bool));
            fields.Columns.Add("Primary key", typeof(bool));
            fields.Columns.Add("Auto increment", typeof(bool));
            fields.Columns.Add("Default", typeof(string));
            // Each column of the schema table becomes one row.
            foreach (DataColumn column in schema.Columns)
            {
                // MaxLength shows -1 when no limit is set, and Convert.ToString turns a DBNull
                // default into an empty string.
                fields.Rows.Add(column.ColumnName, column.DataType.Name, column.MaxLength, column.AllowDBNull,
                    schema.IsPrimaryColumn(column), column.AutoIncrement, Convert.ToString(column.DefaultValue));
            }
            fieldGrid.DataSource = fields;
        }

        /// <summary>
        /// Close has no click handler: its Cancel DialogResult closes the dialog, and being the
        /// CancelButton lets Escape close it too.
        /// </summary>
        private void InitializeComponent()
        {
            this.fieldGrid = new DataGridView();
            this.closeButton = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.fieldGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // fieldGrid
            // 
            this.fieldGrid.AllowUserToAddRows = false;
            this.fieldGrid.AllowUserToDeleteRows = false;
            this.fieldGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.fieldGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            this.fieldGrid.Location = new System.Drawing.Point(12, 12);
            this.fieldGrid.Name = "fieldGrid";
            this.fieldGrid.ReadOnly = true;
            this.fieldGrid.RowHeadersVisible = false;
            this.fieldGrid.Size = new System.Drawing.Size(560, 300);
            // 
            // closeButton
            // 
            this.closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.closeButton.DialogResult = DialogResult.Cancel;
            this.closeButton.Location = new System.Drawing.Point(497, 322);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.Text = "Close";
            // 
            // TableDetailWindow
            // 
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(584, 357);
            this.Controls.Add(this.fieldGrid);
            this.Controls.Add(this.closeButton);
            this.MinimizeBox = false;
            this.Name = "TableDetailWindow";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.fieldGrid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
