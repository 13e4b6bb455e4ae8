using System.Windows.Forms;

namespace zenmeVel.Controls.DataGridViewEx
{
    public class DataGridViewEx : DataGridView
    {
        /// <summary>
        /// Adds one blank row and returns the last row in the collection.
        /// </summary>
        public DataGridViewRow AddSingleRow()
        {
            Rows.Add(1);
            return Rows[Rows.Count - 1];
        }
    }
}
