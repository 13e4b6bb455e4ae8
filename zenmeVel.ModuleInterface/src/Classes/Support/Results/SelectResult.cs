namespace zenmeVel.ModuleInterface.Classes.Support.Results
{
    /// <summary>
    /// result whichis returned after the select of a table
    /// </summary>
    public class SelectResult
    {
        /// <summary>
        /// number of selected/returned rows by the select
        /// </summary>
        private ulong selected = 0;
        /// <summary>
        /// number of the rows of the db table
        /// </summary>       
        private ulong? tableRows = null;

        /// <summary>
        /// create a select result
        /// </summary>
        /// <param name="selected">rows that are returned from the select statement</param>
        /// <param name="tableRows">rows that are in the db table</param>
        public SelectResult(ulong selected, ulong? tableRows)
        {
            // tableRows stays null when the row count of the table is unknown, so callers must not
            // treat null as zero.
            this.selected = selected;
            this.tableRows = tableRows;
        }

        /// <summary>
        /// create a default select result
        /// </summary>
        public SelectResult()
        {
        }

        /// <summary>
        /// number of selected/returned rows by the select
        /// </summary>
        public ulong Selected
        {
            // Selected counts only the rows this select returned; with a limit of 50 on a table of
            // 1000 rows it is 50 while TableRows is 1000.
            get
            {
                return selected;
            }

            set
            {
                selected = value;
            }
        }

        /// <summary>
        /// number of the rows of the db table
        /// </summary>
        public ulong? TableRows
        {
            // Null means the module did not report the table size; a value of zero means the table
            // is empty.
            get
            {
                return tableRows;
            }

            set
            {
                tableRows = value;
            }
        }
    }
}
