using System;
using System.Data;
using System.Windows.Forms;

namespace zenmeVel.Controls.DataGridViewEx
{
    public class DataGridViewEx : DataGridView
    {
        /// <summary>
        /// Adds one blank row and returns the row that was added.
        /// </summary>
        public DataGridViewRow AddSingleRow()
        {
            int index = Rows.Add(1);
            return Rows[index];
        }

        // Mono's grid takes a right-click for a left one and raises no CellContextMenuStripNeeded:
        // a right-click on a cell or header asks for its strip and shows it at the mouse.
        protected override void OnMouseDown(MouseEventArgs e)
        {
            HitTestInfo hit = HitTest(e.X, e.Y);
            if (e.Button != MouseButtons.Right || hit.Type == DataGridViewHitTestType.None)
            {
                base.OnMouseDown(e);
                return;
            }
            DataGridViewCellContextMenuStripNeededEventArgs args = new DataGridViewCellContextMenuStripNeededEventArgs(hit.ColumnIndex, hit.RowIndex);
            OnCellContextMenuStripNeeded(args);
            if (args.ContextMenuStrip != null)
            {
                args.ContextMenuStrip.Show(this, e.Location);
            }
        }

        // Mono's grid drops its new row for a pending row of a bound list when the new row is
        // entered, and then loses or commits that row at the wrong times. Here, as on .NET, the
        // pending row is added in front of the new row when the new row is entered, and resolved
        // when the user leaves it: committed if a value was changed, else dropped; a row that the
        // list refuses is dropped after a DataError.
        private bool resolving;
        private bool pendingChanged;

        protected override void OnUserAddedRow(DataGridViewRowEventArgs e)
        {
            if (DataSource == null)
            {
                base.OnUserAddedRow(e);
            }
        }

        protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
        {
            pendingChanged = true;
            base.OnCellValueChanged(e);
        }

        protected override bool SetCurrentCellAddressCore(int columnIndex, int rowIndex, bool setAnchorCellAddress, bool validateCurrentCell, bool throughMouseClick)
        {
            if (resolving || DataSource == null)
            {
                return base.SetCurrentCellAddressCore(columnIndex, rowIndex, setAnchorCellAddress, validateCurrentCell, throughMouseClick);
            }
            DataRowView pending = CurrentRow == null ? null : CurrentRow.DataBoundItem as DataRowView;
            if (pending != null && pending.IsNew && rowIndex != CurrentRow.Index)
            {
                if (!EndEdit())
                {
                    return false;
                }
                int index = CurrentRow.Index;
                int column = CurrentCell.ColumnIndex;
                resolving = true;
                try
                {
                    // No cell stays current while the row is committed or removed.
                    base.SetCurrentCellAddressCore(-1, -1, false, false, false);
                    if (pendingChanged)
                    {
                        try
                        {
                            pending.EndEdit();
                            // Mono's grid adds the committed row a second time, in front of the new row.
                            Rows.RemoveAt(Rows.Count - 2);
                            index = -1;
                        }
                        catch (Exception exc)
                        {
                            OnDataError(false, new DataGridViewDataErrorEventArgs(exc, column, index, DataGridViewDataErrorContexts.Commit));
                        }
                    }
                    if (index >= 0)
                    {
                        pending.CancelEdit();
                    }
                }
                finally
                {
                    resolving = false;
                }
                if (index >= 0 && rowIndex > index)
                {
                    rowIndex--;
                }
            }
            if (rowIndex >= 0 && rowIndex == NewRowIndex)
            {
                pendingChanged = false;
                ((CurrencyManager)BindingContext[DataSource, DataMember]).AddNew();
            }
            return base.SetCurrentCellAddressCore(columnIndex, rowIndex, setAnchorCellAddress, validateCurrentCell, throughMouseClick);
        }
    }
}
