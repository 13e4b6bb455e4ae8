/*
 * Writes the added, deleted and modified rows of an edited DataTable back to the table this node
 * names, over OleDb. UpdateTable opens one connection from the server and sends each row, by
 * RowState, to InsertRow, DeleteRow or UpdateRow. Each helper builds a parameterized statement and
 * returns the affected-row count. Updates and deletes find the row through the columns
 * DataTableHelperClass.IsIdentifyColumn picks out, matched against the row's original values.
 */
using System;
using zenmeVel.ModuleInterface.Interfaces.DataObject.Viewer;
using System.Data.OleDb;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.ModuleInterface.Classes.Support.Results;
using System.Data;
using zenmeVel.CommonUtils;
using zenmeVel.CommonUtils.Utilities;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Flags;

namespace zenmeVel.Modules.Access.Nodes
{
    public class Table : DataObject, zenmeVel.ModuleInterface.Interfaces.DataObject.Viewer.IEditBrowseableDataTable, zenmeVel.ModuleInterface.Interfaces.Nodes.Flags.ITable
    {
        public Table(Server server, string name) : base(server, name) { }


        #region IEditBrowseableDataTable Members

        /// <summary>
        /// The result keeps attempts (Inserts, Deletes, Updates) apart from the rows the database
        /// reported affected (Inserted, Deleted, Updated). Unchanged or Detached rows fall through
        /// the switch and are counted nowhere.
        /// </summary>
        public UpdateResult UpdateTable(DataTable changesTable)
        {
            if (changesTable == null || changesTable.Rows.Count == 0)
                return new UpdateResult();
            UpdateResult result = new UpdateResult();
            // The one opened connection is shared by every row helper and is disposed even if a
            // statement throws partway through the rows.
            using (OleDbConnection connection = server.GetConnnection())
            {
                connection.Open();
                using (OleDbCommand comm = connection.CreateCommand())
                {
                    foreach (DataRow row in changesTable.Rows)
                    {
                        switch (row.RowState)
                        {
                            case DataRowState.Added:
                                {
                                    result.Inserts += 1;
                                    result.Inserted += InsertRow(connection, changesTable, row);
                                    break;
                                }
                            // A deleted row's Current version cannot be read, so DeleteRow works
                            // only from Original values.
                            case DataRowState.Deleted:
                                {
                                    result.Deletes += 1;
                                    result.Deleted += DeleteRow(connection, changesTable, row);
                                    break;
                                }
                            case DataRowState.Modified:
                                {
                                    result.Updates += 1;
                                    result.Updated += UpdateRow(connection, changesTable, row);
                                    break;
                                }
                        }
                    }
                }
            }
            return result;
        }

        private ulong UpdateRow(OleDbConnection connection, DataTable table, DataRow row)
        {
            string updateExp = "";
            string exp = "";
            using (OleDbCommand updateComm = new OleDbCommand("", connection))
            {
                int i = 0;
                int j = 0;
                foreach (DataColumn col in table.Columns)
                {
                    if (!row[col, DataRowVersion.Original].Equals(row[col, DataRowVersion.Current]))
                    {
                        updateExp += "[" + col.ColumnName + "] = @set" + i + ", ";
                        // A null or DBNull current value is sent as DBNull.Value, so the column is
                        // set to NULL.
                        if (row[col, DataRowVersion.Current] == null || row[col, DataRowVersion.Current] is System.DBNull)
                            updateComm.Parameters.AddWithValue("@set" + i, DBNull.Value);
                        else
                            updateComm.Parameters.AddWithValue("@set" + i, row[col, DataRowVersion.Current]);
                        i++;
                    }
                }
                foreach (DataColumn col in table.Columns)
                {
                    // An identify column whose original value is null is matched with IS NULL and
                    // adds no parameter, so j counts only parameters actually added.
                    if (DataTableHelperClass.IsIdentifyColumn(table, col))
                    {
                        if (row[col, DataRowVersion.Original] == null || row[col, DataRowVersion.Original] is System.DBNull)
                            exp += "[" + col.ColumnName + "] IS NULL AND ";
                        else
                        {
                            exp += "[" + col.ColumnName + "] = @where" + j + " AND ";
                            updateComm.Parameters.AddWithValue("@where" + j, row[col, DataRowVersion.Original]);
                            j++;
                        }
                    }
                }

                // If nothing changed, or no identify column can locate the row, this returns 0
                // without running anything, though the caller has already counted the attempt in
                // Updates.
                if (updateExp == "" || exp == "")
                    return 0;
                // Substring strips the trailing ", " and "AND ". OleDb binds parameters by
                // position, so the SET parameters must be added before the WHERE parameters,
                // matching their order in the text.
                updateComm.CommandText = String.Format("UPDATE [{0}] SET {1} WHERE {2}", this.name, updateExp.Substring(0, updateExp.Length - 2), exp.Substring(0, exp.Length - 4));
                return (ulong)updateComm.ExecuteNonQuery();
            }
        }

        private ulong InsertRow(OleDbConnection connection, DataTable table, DataRow row)
        {
            string fieldExp = "";
            string valueExp = "";
            using (OleDbCommand insertComm = new OleDbCommand("", connection))
            {
                int i = 0;
                foreach (DataColumn col in table.Columns)
                {
                    fieldExp += "[" + col.ColumnName + "], ";
                    valueExp += "@value" + i + ", ";
                    insertComm.Parameters.AddWithValue("@value" + i, row[col, DataRowVersion.Current]);
                    i++;
                }

                // This is only true when the table has no columns.
                if (fieldExp == "" || valueExp == "")
                    return 0;
                insertComm.CommandText = String.Format("INSERT INTO [{0}]({1}) VALUES({2})", this.name, fieldExp.Substring(0, fieldExp.Length - 2), valueExp.Substring(0, valueExp.Length - 2));
                return (ulong)insertComm.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Without identify columns, 0 is returned and no row is deleted.
        /// </summary>
        private ulong DeleteRow(OleDbConnection connection, DataTable table, DataRow row)
        {
            string exp = "";
            using (OleDbCommand deleteComm = new OleDbCommand("", connection))
            {
                int i = 0;
                foreach (DataColumn col in table.Columns)
                {
                    if (DataTableHelperClass.IsIdentifyColumn(table, col))
                    {
                        if (row[col, DataRowVersion.Original] == null || row[col, DataRowVersion.Original] is System.DBNull)
                            exp += "[" + col.ColumnName + "] IS NULL AND ";
                        else
                        {
                            exp += "[" + col.ColumnName + "] = @where" + i + " AND ";
                            deleteComm.Parameters.AddWithValue("@where" + i, row[col, DataRowVersion.Original]);
                            i++;
                        }
                    }
                }

                if (exp == "")
                    return 0;
                deleteComm.CommandText = String.Format("DELETE FROM [{0}] WHERE {1}", this.name, exp.Substring(0, exp.Length - 4));
                return (ulong)deleteComm.ExecuteNonQuery();
            }
        }
        #endregion
    }
}
