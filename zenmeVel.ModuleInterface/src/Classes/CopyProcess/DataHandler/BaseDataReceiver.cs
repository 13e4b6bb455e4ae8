using System;
using System.Data;
using zenmeVel.ModuleInterface.Classes.Server;

namespace zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler
{
    /// <summary>
    /// data receiver which you need to implement for your
    /// custom copy module
    /// good example is opening a SQL connection connect the sql and create a bulk cursor
    /// in the GetData method the you hust have to return the next record
    /// </summary>
    public abstract class BaseDataReceiver : IDisposable 
    {
        /// <summary>
        /// initiate the data receiver
        /// prepare all needed data sets for returning the data
        /// 
        /// If you open a database perform this Operation in this function!!!
        /// (for deleting use dispose
        /// 
        /// this function is always performed asynchronously by AsyncDataCopy
        /// (AsyncDataCopy is the internal class which peforms the copy)
        /// use the event GetDataCompleted in your AsyncDataCopy for informing the copy dialog
        /// </summary>
        public abstract void GetDataAsync(object taskId);

        /// <summary>
        /// abort the GetData
        /// 
        /// The caller will wait for the operation to be finished(AsyncOperationManager 
        /// invokes the GetDataCompleted once the operation is finished), 
        /// therefor you need to using some extra thread if you need to wait 
        /// for the operations to be finished or to handle the taskId
        /// (see copyThread in BaseDataCopyForm for an example)
        /// </summary>
        /// <param name="taskId">task id</param>
        public abstract void CancelGetData(object taskId);         
        
        /// <summary>
        /// gives the datahandler the possibilty to set the
        /// current number of cached records (if they are cached)
        /// 
        /// return null if no cached records are available
        /// </summary>
        public abstract ulong? CacheStatus
        {
            // Null means the receiver does not cache records, which is not the same as a cache
            // that currently holds zero records.
            get;
        }
        
        /// <summary>
        /// gives the datahandler the possibilty to set the
        /// number of rows that are available and returned
        /// </summary>
        public abstract long RowCount
        {
            // This is signed while the result counters are unsigned, so a module can report a
            // count it does not know, for example -1.
            get;
        }

        /// <summary>
        /// If set the AsyncDataCopy will wait for this event to occur
        /// the DataSet that has be retrieved is the argument Result of the 
        /// AsyncCompletedEventArgs
        /// 
        /// the specific eventArgs will occur when RetrieveData is finished
        /// 
        /// Use AsyncCompletedEventArgs for your class
        /// call this event when the asynchron data rerieving is finised
        /// </summary>
        public abstract event System.ComponentModel.AsyncCompletedEventHandler GetDataCompleted;

        /// <summary>
        /// Data to be written (data that is produced from the datareceiver
        /// return null if th rceiver has nothing to return any more
        /// 
        /// if you need to check for a condition(like an query or anything else) do it in your 
        /// datareceiver if the datareceiver should return all data of e table you  
        /// trow an exception when the data for that row is not accessible using this function
        /// </summary>
        /// <returns>array of rows (in the same order the columns appear at the SchemaTable which as created
        /// when entering the GetData function) or null if there is no more data</returns>
        public abstract object[] RequestData();        

        #region IDisposable Members

        /// <summary>
        /// dispose this object
        /// close all open streams etc.
        /// 
        /// cancel the async operation GetData (AsncOperationManager.PostOperationCompleted)
        /// and all other operation
        /// </summary>
        public abstract void Dispose();

        #endregion //IDisposable Members
    }
}
