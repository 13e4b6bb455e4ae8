// Stand-in for LumenWorks.Framework.IO.Csv.CsvReader (the LumenWorks fast CSV reader), which no package
// registry here serves: only the members the CSV module calls. The parsing itself is handed on to the
// Sylvan.Data.Csv package; this class keeps the LumenWorks calling pattern on top of it.
using System;
using System.IO;
using Sylvan.Data.Csv;

namespace LumenWorks.Framework.IO.Csv
{
    /// <summary>
    /// What the indexer gives for a field that the current record lacks.
    /// </summary>
    public enum MissingFieldAction
    {
        ReplaceByEmpty,
        ReplaceByNull
    }

    /// <summary>
    /// Reads a delimited text record by record. The first record is read on construction, so
    /// FieldCount is known before the first ReadNextRecord; with hasHeaders it gives the field headers
    /// and is not returned as data.
    /// </summary>
    public class CsvReader : IDisposable
    {
        // Sylvan refuses smaller read buffers; the buffer grows for longer records.
        private const int MinBufferSize = 128;

        private readonly TextReader reader;
        private readonly CsvDataReader csv;
        private readonly bool hasHeaders;
        private readonly bool trimSpaces;

        public CsvReader(TextReader reader, bool hasHeaders, char delimiter, char quote, char escape, char comment, bool trimSpaces, int bufferSize)
        {
            this.reader = reader;
            this.hasHeaders = hasHeaders;
            this.trimSpaces = trimSpaces;
            this.MissingFieldAction = MissingFieldAction.ReplaceByEmpty;

            CsvDataReaderOptions options = new CsvDataReaderOptions
            {
                HasHeaders = hasHeaders,
                Delimiter = delimiter,
                Quote = quote,
                Escape = escape,
                Comment = comment,
                BufferSize = Math.Max(bufferSize, MinBufferSize),
                MaxBufferSize = int.MaxValue,
                OwnsReader = true
            };
            try
            {
                this.csv = CsvDataReader.Create(reader, options);
            }
            catch (CsvMissingHeadersException)
            {
                // An empty file has no fields and no records.
                this.csv = null;
            }
        }

        public MissingFieldAction MissingFieldAction { get; set; }

        public int FieldCount
        {
            get { return (this.csv == null) ? 0 : this.csv.FieldCount; }
        }

        public string[] GetFieldHeaders()
        {
            if (!this.hasHeaders) return new string[0];

            string[] headers = new string[this.FieldCount];
            for (int i = 0; i < headers.Length; i++)
                headers[i] = this.trimSpaces ? this.csv.GetName(i).Trim() : this.csv.GetName(i);
            return headers;
        }

        public bool ReadNextRecord()
        {
            return this.csv != null && this.csv.Read();
        }

        public string this[int field]
        {
            get
            {
                if (field < 0 || field >= this.FieldCount) throw new ArgumentOutOfRangeException("field");

                if (field >= this.csv.RowFieldCount)
                    return (this.MissingFieldAction == MissingFieldAction.ReplaceByNull) ? null : "";

                string value = this.csv.GetString(field);
                return this.trimSpaces ? value.Trim() : value;
            }
        }

        public void Dispose()
        {
            if (this.csv != null) this.csv.Dispose();
            this.reader.Dispose();
        }
    }
}
