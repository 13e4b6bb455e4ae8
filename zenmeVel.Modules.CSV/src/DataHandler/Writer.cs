using System;
using System.Data;
using System.Text;
using System.Collections.ObjectModel;

using zenmeVel.Modules.CSV.DataHandler;
using zenmeVel.Modules.CSV.Nodes;
using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;

using LumenWorks.Framework.IO.Csv;
using LumenWorks.Framework.IO;

namespace zenmeVel.Modules.CSV.DataHandler
{
    /// <summary>
    /// Writes values as CSV-values to the table defined by the server-instance
    /// </summary>
    public class Writer : BaseWriter
    {
        private Encoding encoding;
        private StringBuilder sb;
        
        private Server server;

        private Table table;

        private ReadOnlyCollection<string> columns;

        private System.IO.FileStream sw;

        private Object lockObject = new Object();

        internal Writer(Server server, Table table, ReadOnlyCollection<string> columns)
        {
            if (server == null || table == null || columns == null) throw new ArgumentNullException();

            this.server = server;

            this.table = table;
            this.columns = columns;
            // Append mode requires write-only access and creates the file if it is missing. Rows
            // go after the existing content and no header is written.
            this.sw = new System.IO.FileStream(server.DataFile, System.IO.FileMode.Append, System.IO.FileAccess.Write);
            // Encoding.GetBytes emits no byte order mark, so appended rows never add one mid-file.
            this.encoding = this.server.GetEncoding();
            this.sb = new StringBuilder(200);
        }

        public override void InsertRecord(object[] values)
        {
            // The shared StringBuilder and stream make concurrent calls unsafe without this lock.
            lock (this.lockObject)
            {
                if (sw == null) throw new NullReferenceException("writer");
                if (sb == null) throw new NullReferenceException("string");
                if (values == null) throw new NullReferenceException("values");
                // Values are written by position and must match the column count exactly.
                if (values.Length != this.columns.Count) throw new ArgumentException("values");

                string value;
                sb.Length = 0;

                for (int i = 0; i < values.Length; i++)
                {
                    // A null element and DBNull give an empty field, and numbers and dates use
                    // the current culture.
                    value = Convert.ToString(values[i]);

                    if (this.server.TrimSpaces)
                        value = value.Trim();

                    // Quote value if it contains the delimiter, the comment character, the quote character or a line break
                    if (value.Contains(this.server.Delimiter.ToString()) ||
                        value.Contains(this.server.CommentCharacter.ToString()) ||
                        value.Contains(this.server.QuoteCharacter.ToString()) ||
                        value.Contains("\r") || value.Contains("\n"))
                    {
                        // Each quote gets the escape character in front of it. When the escape
                        // equals the quote, a"b is written as "a""b".
                        value = value.Replace(this.server.QuoteCharacter.ToString(), this.server.QuoteEscapeCharacter.ToString() + this.server.QuoteCharacter.ToString());

                        sb.Append(this.server.QuoteCharacter);
                        sb.Append(value);
                        sb.Append(this.server.QuoteCharacter);
                    }
                    else
                        sb.Append(value);

                    // Append a delimiter if the last element is not the actual element (append no delimiter on the end of the string)
                    if (i + 1 < values.Length)
                        sb.Append(this.server.Delimiter);
                }

                // After each row, a new line should appear
                sb.Append(this.server.GetLineFeed());

                var bytes = encoding.GetBytes(sb.ToString());
                // One write per row keeps a row's bytes together in the file.
                sw.Write(bytes, 0, bytes.Length);
            }
        }

        public override void FlushData()
        {
            if (this.sw != null)
            {
                // The stream is closed but the field is kept, so after FlushData any later
                // InsertRecord fails at the write.
                this.sw.Close();
                this.sw.Dispose();
            }
        }

        /// <summary>
        /// Dispose closes the file if it is still open.
        /// </summary>
        public override void Dispose()
        {           
            if (this.sw != null)
                this.sw.Dispose();
        }
    }
}
