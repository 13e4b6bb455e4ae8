namespace zenmeVel.Modules.MySQL.DataHandler
{
	using zenmeVel.CommonUtils.Utilities;
	using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;
	using zenmeVel.ModuleInterface.Classes.Support;
	using zenmeVel.ModuleInterface.Classes.Support.Results;
	using zenmeVel.Modules.MySQL.Nodes;
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Data;
	using System.Globalization;
	using System.Runtime.CompilerServices;
	using System.Threading;
	
	using MySql.Data.MySqlClient;
	using MySql.Data.Types;
	using zenmeVel.Modules.MySQL.Properties;
	


	/// <summary>
	/// Class which implements the interface <see cref="IDataReceiver"/>.
	/// </summary>
	public class DataReceiver : BaseDataReceiver
	{
		/// <summary>
		/// Occurs when an asynchronous get data operation completes.
		/// </summary>
		public override event AsyncCompletedEventHandler GetDataCompleted;

		/// <summary>
		/// Number of rows to receive.
		/// </summary>
		protected long? rowCount;
		
		/// <summary>
		/// Smallest size of cache.
		/// </summary>
		private readonly int smallCacheSize = 100;

		/// <summary>
		/// Lock object for synchronous calling on calling GetData method.
		/// </summary>
		private object lockObject = new object();
		
		/// <summary>
		/// Associates AsyncOperation with user identifier for GetDataAsync methods.
		/// </summary>
		private HybridDictionary userStateToLifetimeGetData = new HybridDictionary();

		/// <summary>
		/// Internal data cache.
		/// </summary>
		private Queue<object[]> cache = new Queue<object[]>();

		/// <summary>
		/// Lock object of data pumping status flag.
		/// </summary>
		private object workingLock = new object();
		
		/// <summary>
		/// Lock object of cache.
		/// </summary>
		private object cacheLocker = new object();
		
		/// <summary>
		/// Lock object of rowCount.
		/// </summary>
		private object rowCountLock = new object();
		
		/// <summary>
		/// DataBase connection.
		/// </summary>
		internal MySqlConnection connection;
		
		/// <summary>
		/// Name of selected table.
		/// </summary>
		protected string tableName;
		
		/// <summary>
		/// Selected columns.
		/// </summary>
		private ReadOnlyCollection<string> columns;

		/// <summary>
		/// Indicate whetger the component is activated.
		/// </summary>
		protected bool working;

		/// <summary>
		/// This class holds filter information for SQL Nodes.
		/// </summary>
		protected Filter filter;

		/// <summary>
		/// Server with the pump table
		/// </summary>
		protected Server server;

		/// <summary>
		/// Initialize class DataReceiver.
		/// </summary>
		/// <param name="server">Server with the source tables.</param>
		/// <param name="database">Database with the source tables.</param>
		/// <param name="tableName">Name of the source table.</param>
		/// <param name="columns">The columns to be copied.</param>
		/// <param name="filter">Filter for copying data.</param>
		internal DataReceiver(Server server, Database database, string tableName, ReadOnlyCollection<string> columns, Filter filter)
		{
			if (server == null || columns == null || string.IsNullOrEmpty(tableName))
			{
				throw new ArgumentNullException();
			}

			this.server = server;
			// The connection stays closed until GetData opens it and is closed again after each
			// read.
			this.connection = server.GetConnnection(database, true);
			this.tableName = tableName;
			this.columns = columns;
			this.filter = filter;
		}

		/// <summary>
		/// Initialize class DataReceiver.
		/// </summary>
		/// <param name="server">Server with the source tables.</param>
		/// <param name="database">Database with the source tables.</param>
		/// <param name="tableName">Name of the source table.</param>
		/// <param name="columns">The columns to be copied.</param>
		internal DataReceiver(Server server, Database database, string tableName, ReadOnlyCollection<string> columns)
			: this(server, database, tableName, columns, null) { }

		/// <summary>
		/// Destructor.
		/// </summary>
		~DataReceiver()
		{
			this.Dispose();
		}

		/// <summary>
		/// Function which is called synchronously from the method StartGetData to get the data to be pumped
		/// from the source server.
		/// It is called the method GetData of this instance in the moment which the class has to perform the pump operation.
		/// </summary>
		/// <returns>true if the operation is successful, false in if not.</returns>
		private bool GetData()
		{
			lock (lockObject)
			{
				// With no columns there is nothing to select, so success is returned without
				// querying.
				if (columns.Count == 0)
				{
					//Logical exception: Get Data impossible if there is no data to extract!
					lock (this.workingLock)
					{
						this.working = false;
					}
					return true;
				}

				lock (cacheLocker)
				{
					cache.Clear();
				}
				string where = "";
				string orderBy = "";
				string limit = "";

				if (filter != null)
				{
					// The filter is cloned before the limit is changed, so the caller's filter
					// object is never modified.
					filter = (Filter)filter.Clone();
				}
				else
				{
					filter = new Filter();
				}

				// A limit is always applied. Without one, the module's MaxCopiedRecords is used;
				// otherwise the smaller of the two values is used.
				if (!filter.LimitEnabled)
				{
					filter.LimitEnabled = true;
					filter.Limit = (ulong)server.Module.MaxCopiedRecords;
				}
				else
				{
					filter.Limit = (ulong)Math.Min((int)filter.Limit, server.Module.MaxCopiedRecords);
				}

				if (filter != null)
				{
					if (filter.Where != "")
					{
						where = " WHERE " + filter.Where;
					}
					if (filter.OrderBy != "")
					{
						orderBy = " ORDER BY " + filter.OrderBy;
					}
					if (filter.LimitEnabled)
					{
						limit = " LIMIT " + filter.Limit.ToString(CultureInfo.InvariantCulture);
					}
				}
				string escapedTableName = tableName.Replace("`", "``");
				string query = "SELECT ";
				foreach (string column in columns)
				{
					query += "`" + (column == null ? column : column.Replace("`", "``")) + "`, ";
				}
				// Removes the ", " after the last column.
				query = query.Substring(0, query.Length - 2);
				query += " FROM `" + escapedTableName + "`" + where + orderBy + limit;

				try
				{
					connection.Open();
					using (MySqlCommand command = this.connection.CreateCommand())
					{
						if (filter != null)
						{
							// The count uses the same WHERE and LIMIT as the data query, so
							// RowCount matches the rows delivered. For example, 5000 matching rows
							// with a limit of 1000 give 1000. ORDER BY is left out because it does
							// not change the count.
							command.CommandText = "SELECT COUNT(*) FROM (SELECT * FROM `" + escapedTableName + "`" + where + limit + ") as a";
						}
						else
						{
							command.CommandText = "SELECT COUNT(*) FROM `" + escapedTableName + "`";
						}

						lock (rowCountLock)
						{
							rowCount = Convert.ToInt32(command.ExecuteScalar());
							long x = RowCount;
						}
						command.CommandText = query;
						using (MySqlDataReader reader = command.ExecuteReader())
						{
							bool valid = true;
							object[] toCache = new object[this.smallCacheSize];
							int i;
							// Batch size grows by 10 per batch up to smallCacheSize (10, 20, ...,
							// 100, then 100 each time). The first rows reach the cache quickly;
							// after five batches, 150 rows have been read.
							int count = 10;

							while (valid)
							{
								int toCacheCounter = 0;
								for (i = 0; i < count; i++)
								{
									valid = reader.Read();
									if (!valid)
									{
										break;
									}
									object[] rec = new object[this.columns.Count];
									reader.GetValues(rec);
									for (int k = 0; k < rec.Length; k++)
									{
										// Date values that IsValidDateTime rejects are stored as a
										// default ExtendedDateTime, and valid ones as DateTime.
										if (rec[k] is MySqlDateTime)
										{
											MySqlDateTime dt = (MySqlDateTime)rec[k];
											if (dt.IsValidDateTime)
											{
												rec[k] = dt.Value;
											}
											else
											{
												rec[k] = new ExtendedDateTime();
											}
										}
									}
									toCache[i] = rec;
									toCacheCounter++;
								}
								if (count < this.smallCacheSize)
								{
									count += 10;
								}
								// A whole batch is enqueued under one lock, so consumers see
								// complete batches.
								lock (this.cacheLocker)
								{
									for (int j = 0; j < toCacheCounter; j++)
									{
										this.cache.Enqueue((object[])toCache[j]);
									}
								}
								lock (this.workingLock)
								{
									if (!this.working)
									{
										valid = false;
									}
								}
							}
						}
					}
				}
				catch (Exception ex)
				{
					throw ex;
				}
				finally
				{
					connection.Close();
				}
				// Clearing the flag lets RequestData return null once the cache is drained.
				bool cancelled;
				lock (this.workingLock)
				{
					cancelled = !this.working;
					this.working = false;
				}
				return !cancelled;
			}
		}

		/// <summary>
		/// Gets the number of rows to pump into the destination table.
		/// </summary>
		public override long RowCount
		{
			get
			{
				lock (this.rowCountLock)
				{
					// Stays 0 until the count query of GetData has run.
					if (this.rowCount.HasValue)
					{
						return this.rowCount.Value;
					}
					else
					{
						return 0;
					}
				}
			}
		}
		
		/// <summary>
		/// Cancel the running asyncronous GetData.
		/// </summary>
		/// <param name="taskId">Task ID.</param>
		public override void CancelGetData(object taskId)
		{
			lock (this.workingLock)
			{
				if (this.working)
				{
					// Only the flag is cleared. RequestData then returns null as soon as the cache
					// is empty.
					this.working = false;
				}
			}
		}

		/// <summary>
		/// Gets the status of internal cache.
		/// Number of rows waiting to be entered into the cache.
		/// </summary>
		public override ulong? CacheStatus
		{
			get
			{
				ulong? result = null;
				// Lock order is workingLock before cacheLocker here and in RequestData, and it
				// must stay the same in both.
				lock (this.workingLock)
				{
					lock (this.cacheLocker)
					{
						if (this.working)
						{
							result = (ulong)this.cache.Count;
						}
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Get a cache row. The row is removed from cache.
		/// </summary>
		/// <returns>A cached row.</returns>
		public override object[] RequestData()
		{
			// Blocks while reading is still in progress and the cache is empty. Null means reading
			// has finished and every row has been handed out.
			while (true)
			{
				lock (this.workingLock)
				{
					lock (this.cacheLocker)
					{
						if (!this.working)
						{
							if (this.cache.Count == 0)
							{
								return null;
							}
							return (object[])this.cache.Dequeue();
						}
						else if (this.cache.Count > 0)
						{
							return (object[])this.cache.Dequeue();
						}
					}
				}
				Thread.Sleep(0);
			}
		}

		/// <summary>
		/// Obtains the data pumped from this source node asynchronously. The <see cref="GetDataCompleted"/> event is raised when the operation is finished.
		/// </summary>
		/// <param name="taskId">Task ID.</param>
		public override void GetDataAsync(object taskId)
		{
			AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);
			lock (this.userStateToLifetimeGetData.SyncRoot)
			{
				if (this.userStateToLifetimeGetData.Contains(taskId))
				{
					throw new ArgumentException("Task ID parameter must be unique", "taskId");
				}
				this.userStateToLifetimeGetData[taskId] = asyncOp;
			}
			// The flag is set before the thread starts, so a RequestData call made right away
			// waits for rows instead of returning null.
			lock (this.workingLock)
			{
				this.working = true;
			}
			ThreadStart ts = new ThreadStart(delegate
			{
				this.GetDataCaller(asyncOp);
			});
			Thread thread = new Thread(ts);
			thread.Name = this.GetType().AssemblyQualifiedName + ": GetDataAsync";
			thread.Start();
			zenmeVel.CommonUtils.Utilities.ThreadManager.GetThreadManager().Add(thread, this.CancelGetData, asyncOp.UserSuppliedState);
		}

		/// <summary>
		/// Function which is launched assyncronously for pump data.
		/// </summary>
		/// <param name="asyncOp">Asynchronous operation - control tast.</param>
		private void GetDataCaller(AsyncOperation asyncOp)
		{
			Exception lastError = null;
			bool result = false;
			
			try
			{
				result = this.GetData();
			}
			catch (Exception ex)
			{
				lastError = ex;
				// On failure the flag is cleared so that waiting RequestData callers stop
				// spinning.
				lock (this.workingLock)
				{
					this.working = false;
				}
			}

			// Cancelled is reported whenever GetData did not return true, which includes the error
			// path.
			this.CompletionGetData(new AsyncCompletedEventArgs(lastError, !result, asyncOp));
		}

		/// <summary>
		/// Event complete handler - launched in control thread.
		/// </summary>
		/// <param name="state">Event arguments.</param>
		private void CompletionGetData(object state)
		{
			AsyncCompletedEventArgs agrs = state as AsyncCompletedEventArgs;
			AsyncOperation asyncOp = (AsyncOperation)agrs.UserState;
			lock (this.userStateToLifetimeGetData.SyncRoot)
			{
				this.userStateToLifetimeGetData.Remove(asyncOp.UserSuppliedState);
			}
			try
			{
				// A posting failure is logged, because throwing here would end the worker thread
				// unnoticed.
				asyncOp.PostOperationCompleted(GetDataCompletedCaller, agrs);
			}
			catch (Exception ex)
			{
				server.Module.Logger.LogFatal(Resource.CannotPostCompletedEvent, ex);
			}
		}

		/// <summary>
		/// Event complete handler - launched in main thread.
		/// </summary>
		/// <param name="state">Event arguments.</param>
		private void GetDataCompletedCaller(object state)
		{
			if (!(state is AsyncCompletedEventArgs))
			{
				throw new ArgumentNullException();
			}
			this.OnGetDataCompleted((AsyncCompletedEventArgs)state);
		}

		/// <summary>
		/// Raises the <see cref="GetDataCompleted"/> event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected void OnGetDataCompleted(AsyncCompletedEventArgs e)
		{
			if (this.GetDataCompleted != null)
			{
				this.GetDataCompleted(this, e);
			}
		}

		/// <summary>
		/// Closes the internal database connection.
		/// </summary>
		public override void Dispose()
		{
			if (this.connection != null)
			{
				this.connection.Dispose();
			}
		}
	}
}
