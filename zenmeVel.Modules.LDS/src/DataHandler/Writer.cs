/*
 * Appends rows to one named table of a Server's in-memory DataSet and writes them out on flush.
 * The constructor fetches the live DataTable through server.GetDataTable, which connects on first
 * use and throws for an unknown table name. InsertRecord adds rows under a lock. FlushData writes
 * the whole DataSet to the server's XML file.
 */
using System;
using System.Data;
using System.Collections.ObjectModel;
using zenmeVel.Logging;
using zenmeVel.ModuleInterface.Interfaces.Module;
using zenmeVel.Modules.LDS.Nodes;

namespace zenmeVel.Modules.LDS.DataHandler
{
	public class Writer : ModuleInterface.Classes.CopyProcess.DataHandler.BaseWriter
	{
		protected DataTable dataTable;
		protected String table;
		protected ReadOnlyCollection<String> columns;
		protected Server server;
		private object lockObject = new object();
		internal Writer(Server server, string table, ReadOnlyCollection<string> columns)
		{
			if (server == null || String.IsNullOrEmpty(table) || columns == null)
				throw new ArgumentNullException();

			this.table = table;
			this.columns = columns;
			this.server = server;
			this.dataTable = server.GetDataTable(table);
		}

		~Writer()
		{
			Dispose();
		}

		public override void InsertRecord(object[] values)
		{
			lock (lockObject)
			{
				if (dataTable == null)
					throw new NullReferenceException("dataTable");
				if (values == null)
					throw new NullReferenceException("values");
				if (values.Length != columns.Count)
					throw new ArgumentException("values");
				DataRow row = dataTable.NewRow();
				for (int i = 0; i < columns.Count; i++)
				{
					// Values map to columns by position: for columns {"Id","Name"}, the values
					// {1,"a"} set row["Id"]=1 and row["Name"]="a".
					row[columns[i]] = values[i];
				}
				dataTable.Rows.Add(row);
			}
		}

		public override void FlushData()
		{
			server.Save();
		}

		public override void Dispose()
		{

		}
	}
}
