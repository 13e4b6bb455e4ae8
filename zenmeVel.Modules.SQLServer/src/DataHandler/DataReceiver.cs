/*
 * Streams the rows of one table or view from SQL Server to a consumer on another thread.
 * GetDataAsync marks the receiver as working, records the task ID and starts a thread that runs
 * GetData. GetData builds a SELECT from the column list and the filter, stores a row count, and
 * pushes rows into a shared queue in batches. The consumer calls RequestData to take those rows
 * one at a time. The working flag, guarded by its own lock, links the two sides and also carries
 * cancellation, and completion is posted back through the AsyncOperation created when the run
 * started.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Globalization;
using System.Threading;

using zenmeVel.CommonUtils.Utilities;

using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;
using zenmeVel.ModuleInterface.Classes.Support;
using zenmeVel.ModuleInterface.Interfaces.Nodes;

using zenmeVel.Modules.SQLServer.Nodes;
using zenmeVel.Modules.SQLServer.Properties;

namespace zenmeVel.Modules.SQLServer.DataHandler {
	public class DataReceiver : BaseDataReceiver {
		/// <summary>
		/// Upper bound on the batch size, and the length of the row buffer that GetData reuses for
		/// every batch.
		/// </summary>
		private readonly int smallCacheSize = 100;
		/// <summary>
		/// Null until GetData has run its COUNT query, so RowCount reports 0 before then; guarded
		/// by rowCountLock.
		/// </summary>
		protected long? rowCount;

		/// <summary>
		/// Maps each pending task ID to its AsyncOperation so that an ID still in use cannot start
		/// a second run; the entry is removed on completion.
		/// </summary>
		private HybridDictionary userStateToLifetimeGetData = new HybridDictionary();
		#region Held Variables
		internal SqlConnection connection;
		protected DataObject table;
		protected Server server;
		protected Filter filter;

		private ReadOnlyCollection<String> columns;
		/// <summary>
		/// Rows read by the worker wait here until RequestData dequeues them; every access is under
		/// cacheLocker.
		/// </summary>
		private Queue<object[]> cache = new Queue<object[]>();
		/// <summary>
		/// True from GetDataAsync until the worker finishes, fails or is cancelled; RequestData
		/// takes false together with an empty queue as the end of data.
		/// </summary>
		protected bool working;
		/// <summary>
		/// Where both are held at once, in CacheStatus and RequestData, workingLock is taken before
		/// cacheLocker.
		/// </summary>
		private Object workingLock = new Object();
		/// <summary>
		/// Held for the whole of GetData, so two runs on one receiver never overlap.
		/// </summary>
		private Object lockObject = new Object();
		private Object cacheLocker = new Object();
		private Object rowCountLock = new Object();

		#endregion
		#region Constructor
		/// <summary>
		/// The connection is only obtained here; each GetData run opens and closes it. Filter may
		/// be null, but the other arguments may not.
		/// </summary>
		internal DataReceiver(Server server, Database database, DataObject table, ReadOnlyCollection<String> columns, Filter filter) {
			if (database == null || server == null || columns == null || table == null) {
				throw new ArgumentNullException();
			}

			this.connection = server.GetConnnection(database);
			this.server = server;
			this.table = table;
			this.columns = columns;
			this.filter = filter;
		}

		~DataReceiver() {
			Dispose();
		}
		#endregion


		#region Worker method

		/// <summary>
		/// Runs on the worker thread and returns true when reading ends, whether by end of data or
		/// by cancellation; exceptions pass to GetDataCaller. The filter is cloned and then given a
		/// row limit no higher than the module's MaxCopiedRecords. For example, an enabled limit of
		/// 500 with a maximum of 200 gives TOP 200, and a disabled limit becomes TOP 200 as well.
		/// </summary>
		private bool GetData() {
			lock (lockObject) {
				// With no columns there is nothing to select, so the run ends without touching the
				// connection.
				if (columns.Count == 0) {
					lock (workingLock) {
						working = false;
					}
					return true;
				}

				lock (cacheLocker) {
					// Drops rows left over from an earlier run.
					cache.Clear();
				}

				String where = "";
				String orderBy = "";
				String limit = "";

				if (filter != null) {
					// The clone is assigned back to the field, so the next run starts from this
					// adjusted copy.
					filter = (Filter) filter.Clone();
				} else {
					filter = new Filter();
				}
				if (filter.LimitEnabled) {
					filter.Limit = (ulong)Math.Min((int)filter.Limit, server.Module.MaxCopiedRecords);
				} else {
					filter.LimitEnabled = true;
					filter.Limit = (ulong)server.Module.MaxCopiedRecords;
				}

				if (filter != null) {
					if (filter.Where != "") {
						where = " WHERE " + filter.Where;
					}

					if (filter.OrderBy != "") {
						orderBy = " ORDER BY " + filter.OrderBy;
					}

					if (filter.LimitEnabled) {
						limit = " TOP " + filter.Limit.ToString(CultureInfo.InvariantCulture);
					}
				}

				String sql = "SELECT" + limit;
				foreach (String c in columns) {
					sql += " [" + c + "],";
				}
				// Each column is added as a bracketed name followed by a comma, and the last comma
				// is cut off: columns a and b with a limit of 100 give "SELECT TOP 100 [a], [b]".
				sql = sql.Substring(0, sql.Length - 1);


				sql += " FROM [" + table.Owner + "].[" + table.TableName + "]" + where + orderBy;
				// The cache is filled with ten rows the first time, then
				// Twenty the next time etc. until it holds "smallCacheSize" rows.
				// From then on we ask for "smallCacheSize" rows each iteration.

				try {
					connection.Open();

					using (SqlCommand command = connection.CreateCommand()) {
						// The count uses the same WHERE clause and is then capped at the limit, so
						// 5000 matching rows with a limit of 200 give a RowCount of 200.
						command.CommandText = "SELECT" + limit + " COUNT(*) FROM [" + table.Owner + "].[" + table.TableName + "]" + where;
						lock (rowCountLock) {
							rowCount = Convert.ToInt32(command.ExecuteScalar());
							if (filter != null && filter.LimitEnabled && rowCount.Value > (long)filter.Limit) {
								rowCount = (long)filter.Limit;
							}
						}

						command.CommandText = sql;

						SqlDataReader reader = command.ExecuteReader();
						// The buffer is reused across batches, but every row is a new array, so
						// rows already queued are never overwritten.
						object[][] objs = new object[smallCacheSize][];
						bool ret = true;
						int stepSize = 10;
						// The loop ends when Read returns false part-way through a batch; the rows
						// read before that in the batch are still queued.
						while (ret) {
							int extractionCount = 0;
							for (int i = 0; i < stepSize; i++) {
								ret = reader.Read();

								if (ret == false) {
									break;
								}
								object[] values = new object[columns.Count];
								reader.GetValues(values);
								objs[i] = values;
								extractionCount++;
							}

							if (stepSize < smallCacheSize) {
								stepSize += 10;
							}
							// Rows become visible to RequestData only at the end of each batch.
							lock (cacheLocker) {
								for (int i = 0; i < extractionCount; i++) {
									cache.Enqueue(objs[i]);
								}
							}
							// A cancelled run stops reading.
							lock (workingLock) {
								if (!working) {
									ret = false;
								}
							}
						}
					}
				} finally {
					// Clearing working here, even when a read throws, lets a waiting RequestData
					// return null instead of waiting on.
					connection.Close();

					lock (workingLock) {
						working = false;
					}
				}

				return true;
			}
		}

		#endregion

		#region Public IDataReceiver members

		public override long RowCount {
			get {
				lock (rowCountLock) {
					if (this.rowCount != null) {
						return this.rowCount.Value;
					}
					return 0;
				}
			}
		}


		/// <summary>
		/// Only clears the flag. The worker notices after its current batch and stops reading, and
		/// the completion event is still raised with Cancelled false. taskId is not checked.
		/// </summary>
		public override void CancelGetData(object taskId) {
			lock (workingLock) {
				if (working) {
                    working = false;
				}
			}
		}

        /// <summary>
        /// Number of rows waiting in the queue while the worker runs, or null once it has stopped.
        /// </summary>
        public override ulong? CacheStatus {
			get {
				ulong? status = null;
				Monitor.Enter(workingLock);
				Monitor.Enter(cacheLocker);
				if (working) {
					status = (ulong)cache.Count;
				}
				Monitor.Exit(cacheLocker);
				Monitor.Exit(workingLock);
				return status;
			}
		}

		/// <summary>
		/// Polls until a row is queued or the worker has stopped, releasing both locks and yielding
		/// between checks. It returns null only when the worker has stopped and the queue is empty,
		/// so rows queued before the end are still delivered after working turns false.
		/// </summary>
		public override object[] RequestData() {
			Monitor.Enter(workingLock);
			Monitor.Enter(cacheLocker);
			while (working && cache.Count == 0) {
				Monitor.Exit(workingLock);
				Monitor.Exit(cacheLocker);
				Thread.Sleep(0);
				Monitor.Enter(workingLock);
				Monitor.Enter(cacheLocker);
			}
			Monitor.Exit(cacheLocker);
			Monitor.Exit(workingLock);
			lock (workingLock) {
				lock (cacheLocker) {
					if (!working && cache.Count == 0) {
						return null;
					}
				}
			}

			lock (cacheLocker) {
				return cache.Dequeue() as object[];
			}
		}

		public override event AsyncCompletedEventHandler GetDataCompleted;

		/// <summary>
		/// Task IDs must be unique among the runs still pending on this receiver. working is set
		/// before the thread starts, so a RequestData call made right after this returns waits
		/// instead of reporting the end of data. The thread is registered with the thread manager
		/// together with CancelGetData.
		/// </summary>
		public override void GetDataAsync(object taskId) {
			AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);
			lock (userStateToLifetimeGetData.SyncRoot) {
				if (userStateToLifetimeGetData.Contains(taskId)) {
					throw new ArgumentException("Task ID parameter must be unique", "taskId");
				}
				userStateToLifetimeGetData[taskId] = asyncOp;
			}

			lock (workingLock) {
                working = true;
			}

			ThreadStart del = delegate {
									   GetDataCaller(asyncOp);
								   };
			Thread thread = new Thread(del);
			thread.Name = this.GetType().AssemblyQualifiedName + ": GetDataAsync";
			thread.Start();
            zenmeVel.CommonUtils.Utilities.ThreadManager.GetThreadManager().Add(thread, this.CancelGetData, asyncOp.UserSuppliedState);
		}


		/// <summary>
		/// An exception is passed on in the completion arguments and clears working; because
		/// GetData returns true, Cancelled is false.
		/// </summary>
		private void GetDataCaller(AsyncOperation asyncOp) {
			Exception e = null;
			bool b = false;
			try {
				b = GetData();
			} catch (Exception ex) {
				e = ex;
				lock (workingLock) {
					working = false;
				}
			}
            CompletionGetData(new AsyncCompletedEventArgs(e, !b, asyncOp));
		}

		/// <summary>
		/// Frees the task ID, then posts GetDataCompletedCaller through the AsyncOperation. A
		/// failure to post is logged as fatal instead of being thrown.
		/// </summary>
		private void CompletionGetData(Object state) {
			AsyncCompletedEventArgs arg = state as AsyncCompletedEventArgs;
			AsyncOperation asyncOp = arg.UserState as AsyncOperation;
			lock (userStateToLifetimeGetData.SyncRoot) {
				userStateToLifetimeGetData.Remove(asyncOp.UserSuppliedState);
			}
		    try {
		        asyncOp.PostOperationCompleted(GetDataCompletedCaller, arg);
		    } catch (Exception ex) {
                server.Module.Logger.LogFatal(Resources.CannotPostCompletedEvent, ex);
		    }
		}

		private void GetDataCompletedCaller(object state) {
			if (state == null || !(state is AsyncCompletedEventArgs)) {
				throw new ArgumentNullException();
			}
			OnGetDataCompleted(state as AsyncCompletedEventArgs);
		}


		protected void OnGetDataCompleted(AsyncCompletedEventArgs e) {
			if (GetDataCompleted != null) {
				GetDataCompleted(this, e);
			}
		}

		#endregion

		public override void Dispose() {
		}
	}
}
