using System;
using zenmeVel.ModuleInterface.Classes.Server;

namespace zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler
{
    /// <summary>
    /// datahandler for simple receiving the data from another data source
    /// implement this class for your data source module
    /// </summary>
    public abstract class BaseWriter : IDisposable
    {
        /// <summary>
        /// save the data the data (normaly store then in a memory cache)
        /// 
        /// the column names used for the SchemaTable are the same as the define column names
        /// in the SchemaTable
        /// 
        /// inserting a sorted result(order by) will increase the performance 
        /// 
        /// all update, delete and insert commands(update and insert=prepared commands) will be send when the 
        /// read data is finished(FlushData) or the cache of the dest server reached a defined number of records(MaxCopiedRecords Property)
        /// 
        /// so you can cache the data so mich special for updateing => Append if you like to let MaxCopiedRecords
        /// records to be read for more performance in updating(or if you support it even inserting)
        /// </summary>
        /// <param name="values">the data which was returned from the data source (from the GetData method)</param>
        public abstract void InsertRecord(object[] values);

        /// <summary>
        /// "flush" all records which are cached until now 
        /// 
        /// commit this records => send them to the db x => if you use a cache for your connection
        /// (eg. odbc, oledb, mdb)
        /// </summary>
        public abstract void FlushData();
        
        #region IDisposable Members
        /// <summary>
        /// dispose this object
        /// close as needed
        /// </summary>
        public abstract void Dispose();
        #endregion //IDisposable Members
    }
}
