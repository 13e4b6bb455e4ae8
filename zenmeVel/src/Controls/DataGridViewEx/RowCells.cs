using System.Windows.Forms;

namespace zenmeVel.Controls.DataGridViewEx
{
    /// <summary>
    /// Puts a new cell in the place of a row's cell. Mono's cell collection inserts a cell given to
    /// its indexer instead of replacing the old one, which moves every later cell one column on;
    /// the cell pushed out that way is removed again.
    /// </summary>
    public static class RowCells
    {
        public static void SetCell(this DataGridViewRow row, int index, DataGridViewCell cell)
        {
            row.Cells[index] = cell;
            if (row.DataGridView != null && row.Cells.Count > row.DataGridView.Columns.Count)
            {
                row.Cells.RemoveAt(index + 1);
            }
        }
    }
}
