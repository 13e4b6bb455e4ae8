using System;

namespace zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler
{
    /// <summary>
    /// record checker which tests if a record exists in a table
    /// </summary>
    public abstract class BaseRecordChecker : IDisposable
    {
        /// <summary>
        /// check a record
        /// </summary>
        /// <param name="values">values of the checked columns</param>
        /// <returns>true if the record matches</returns>
        public abstract bool IfRecord(object[] values);

        #region IDisposable Members
        /// <summary>
        /// dispose this object
        /// close all open streams etc.
        /// </summary>
        public abstract void Dispose();

        #endregion
    }
}
