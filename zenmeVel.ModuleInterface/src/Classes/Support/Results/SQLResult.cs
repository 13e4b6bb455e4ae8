namespace zenmeVel.ModuleInterface.Classes.Support.Results
{
    /// <summary>
    /// result wich was returned by a sql test
    /// </summary>
    public class SQLResult : SelectResult
    {
        /// <summary>
        /// number of affeced rows by the query
        /// </summary>
        private ulong affected = 0;

        /// <summary>
        /// number of commited commands 
        /// this value is used for .mdb only you need to commit all your sql command at once
        /// </summary>
        private ulong commands = 0;

        /// <summary>
        /// defines if the received data is an result set
        /// </summary>
        private bool dataReturned = false;

        /// <summary>
        /// create a new sql result
        /// </summary>
        /// <param name="selected">rows that are returned from the select statement</param>
        /// <param name="affected">number of affeced rows by the query</param>
        /// <param name="commands">number of commited commands(use this for mdb)</param>
        /// <param name="dataReturned">true if data(row-set) is returned</param>
        public SQLResult(ulong selected, ulong affected, ulong commands, bool dataReturned)
            : base(selected, null)
        {
            // The base constructor always passes null for the table rows, so an SQL result never
            // reports a table size unless TableRows is set afterwards.
            this.affected = affected;
            this.commands = commands;
            this.dataReturned = dataReturned;
        }

        /// <summary>
        /// create a default sql result
        /// </summary>
        public SQLResult()
        {
        }

        /// <summary>
        /// number of affeced rows by the query
        /// </summary>
        public ulong Affected
        {
            // Affected rows and selected rows are kept apart, so a statement can return a row set
            // and also report changed rows.
            get
            {
                return affected;
            }

            set
            {
                affected = value;
            }
        }

        /// <summary>
        /// number of commited commands 
        /// this value is used for .mdb only
        /// you need to commit all your sql command at once
        /// </summary>
        public ulong Commands
        {
            // Commands counts the statements committed together in one batch, separate from the
            // number of rows they touched.
            get
            {
                return commands;
            }

            set
            {
                commands = value;
            }
        }

        /// <summary>
        /// defines if the received data is an result set
        /// </summary>
        public bool DataReturned
        {
            // Callers check this flag to tell a query that returned a row set from one that only
            // changed rows; when it is false, Selected stays at zero unless it was set.
            get
            {
                return dataReturned;
            }

            set
            {
                dataReturned = value;
            }
        }
    }
}
