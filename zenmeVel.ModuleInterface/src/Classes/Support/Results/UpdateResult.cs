namespace zenmeVel.ModuleInterface.Classes.Support.Results
{
    /// <summary>
    /// result which is returned after the update of an update method
    /// </summary>
    public class UpdateResult
    {
        /// <summary>
        /// number of delete commands
        /// </summary>
        private ulong deletes = 0;

        /// <summary>
        /// number of deleted rows
        /// </summary>
        private ulong deleted = 0;

        /// <summary>
        /// number of insert commands
        /// </summary>
        private ulong inserts = 0;

        /// <summary>
        /// number of inserted rows
        /// </summary>
        private ulong inserted = 0;

        /// <summary>
        /// number of update commands
        /// </summary>
        private ulong updates = 0;

        /// <summary>
        /// number of updated recoreds
        /// </summary>
        private ulong updated = 0;

        /// <summary>
        /// number of sent delete commands
        /// </summary>
        public ulong Deletes
        {
            // Each kind of change has two counters: the commands sent and the rows they touched.
            // One delete command can remove many rows, so Deletes 1 with Deleted 40 is valid.
            get
            {
                return deletes;
            }

            set
            {
                deletes = value;
            }
        }

        /// <summary>
        /// number of delete rows
        /// </summary>
        public ulong Deleted
        {
            get
            {
                return deleted;
            }

            set
            {
                deleted = value;
            }
        }

        /// <summary>
        /// number of sent insert commands
        /// </summary>
        public ulong Inserts
        {
            get
            {
                return inserts;
            }

            set
            {
                inserts = value;
            }
        }

        /// <summary>
        /// number of inserted rows
        /// </summary>
        public ulong Inserted
        {
            // All counters start at zero, so a result that nobody fills in reports that nothing
            // changed.
            get
            {
                return inserted;
            }

            set
            {
                inserted = value;
            }
        }

        /// <summary>
        /// number of sent update commands
        /// </summary>
        public ulong Updates
        {
            get
            {
                return updates;
            }

            set
            {
                updates = value;
            }
        }

        /// <summary>
        /// number of updated rows
        /// </summary>
        public ulong Updated
        {
            get
            {
                return updated;
            }

            set
            {
                updated = value;
            }
        }
    }
}
