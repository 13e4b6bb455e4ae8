using System;
using zenmeVel.ModuleInterface.Classes.Server;

namespace zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler
{
    /// <summary>
    /// updater that can be implemented for special logic if a record should
    /// be updated, all values wihch are handeled here will be updated
    /// </summary>
    public abstract class BaseUpdater : IDisposable
    {
        /// <summary>
        /// update a specific recourd in the database (using the PrimaryValues to identify the record)
        /// </summary>
        /// <param name="updateValues">update values</param>
        /// <param name="primaryValues">primary values</param>
        /// <param name="compareValues">compare values</param>
        /// <returns>number of rows that were updated</returns>
        public abstract ulong UpdateRecord(object[] updateValues, object[] primaryValues, object[] compareValues);

        #region IDisposable Members
        /// <summary>
        /// dispose this object
        /// close all open streams etc.
        /// </summary>
        public abstract void Dispose();

        #endregion
    }
}
