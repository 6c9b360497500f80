// Stand-in for the VistaDB ADO.NET provider, which no package registry serves. It has only the
// members that Database/DBConnection.cs uses and hands the SQL work to SQLite (Mono.Data.Sqlite).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Mono.Data.Sqlite;
using VistaDB.Diagnostic;

namespace VistaDB
{
    public enum VistaDBDatabaseOpenMode { NonexclusiveReadWrite }
}

namespace VistaDB.Diagnostic
{
    /// <summary>
    /// Stand-in: an engine error.
    /// </summary>
    public class VistaDBException : DbException
    {
        public VistaDBException(string message, Exception inner) : base(message, inner) { }
    }
}

namespace VistaDB.Provider
{
    /// <summary>
    /// Stand-in: a connection to the database file named by the connection string's Data Source.
    /// </summary>
    public class VistaDBConnection : DbConnection
    {
        private string connectionString;
        private string dataSource;
        private bool readOnly;
        internal SqliteConnection Inner;

        public VistaDBConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public static void ClearAllPools()
        {
            SqliteConnection.ClearAllPools();
        }

        /// <summary>
        /// Opens the file with SQLite; "Data Source='file'" and "Open Mode=...ReadOnly" are read.
        /// </summary>
        internal static SqliteConnection OpenFile(string file, bool readOnly)
        {
            DbConnectionStringBuilder options = new DbConnectionStringBuilder();
            options["Data Source"] = file;
            options["Read Only"] = readOnly;
            options["Default Timeout"] = 30;
            options["Pooling"] = false;
            SqliteConnection c = new SqliteConnection(options.ConnectionString);
            c.Open();
            return c;
        }

        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                connectionString = value;
                DbConnectionStringBuilder options = new DbConnectionStringBuilder();
                options.ConnectionString = value ?? "";
                object source, mode;
                dataSource = options.TryGetValue("Data Source", out source) ? (string)source : null;
                readOnly = options.TryGetValue("Open Mode", out mode) && ((string)mode).EndsWith("ReadOnly", StringComparison.OrdinalIgnoreCase);
            }
        }

        public override string Database { get { return dataSource; } }
        public override string DataSource { get { return dataSource; } }
        public override string ServerVersion { get { return SqliteConnection.SQLiteVersion; } }

        public override ConnectionState State
        {
            get { return Inner == null ? ConnectionState.Closed : Inner.State; }
        }

        public override void Open()
        {
            if (Inner != null && Inner.State == ConnectionState.Open)
                throw new InvalidOperationException("The connection is already open.");
            try {
                Inner = OpenFile(dataSource, readOnly);
            } catch (SqliteException ex) {
                throw new VistaDBException(ex.Message, ex);
            }
        }

        public override void Close()
        {
            if (Inner != null) {
                Inner.Dispose();
                Inner = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            Close();
            base.Dispose(disposing);
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return Inner.BeginTransaction();
        }

        protected override DbCommand CreateDbCommand()
        {
            return new VistaDBCommand { Connection = this };
        }
    }

    /// <summary>
    /// Stand-in: a command run through SQLite. "@@IDENTITY" is the last inserted row id.
    /// </summary>
    public class VistaDBCommand : DbCommand
    {
        private VistaDBParameterCollection parameters = new VistaDBParameterCollection();

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get; set; }
        protected override DbTransaction DbTransaction { get; set; }
        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }

        private SqliteCommand Build()
        {
            VistaDBConnection conn = (VistaDBConnection)Connection;
            if (conn == null || conn.Inner == null)
                throw new InvalidOperationException("The connection is not open.");
            SqliteCommand command = conn.Inner.CreateCommand();
            command.CommandText = CommandText.Replace("@@IDENTITY", "last_insert_rowid()");
            command.Transaction = Transaction as SqliteTransaction;
            foreach (DbParameter p in parameters.List) {
                string name = p.ParameterName.StartsWith("@") ? p.ParameterName : "@" + p.ParameterName;
                command.Parameters.Add(new SqliteParameter(name, ToStored(p.Value)));
            }
            return command;
        }

        /// <summary>
        /// Floats and decimals are stored at their own precision (72.3f is 72.3, not 72.3000030517578).
        /// </summary>
        private static object ToStored(object value)
        {
            if (value == null) return DBNull.Value;
            if (value is float) return (double)(decimal)(float)value;
            if (value is decimal) return (double)(decimal)value;
            return value;
        }

        private T Run<T>(Func<SqliteCommand, T> run)
        {
            try {
                return run(Build());
            } catch (SqliteException ex) {
                throw new VistaDBException(ex.Message, ex);
            }
        }

        public override int ExecuteNonQuery()
        {
            return Run(c => {
                List<KeyValuePair<string, long>> written = new List<KeyValuePair<string, long>>();
                SQLiteUpdateEventHandler hook = (sender, e) => {
                    if (e.Event != UpdateEventType.Delete)
                        written.Add(new KeyValuePair<string, long>(e.Table, e.RowId));
                };
                c.Connection.Update += hook;
                int rows;
                try {
                    rows = c.ExecuteNonQuery();
                } finally {
                    c.Connection.Update -= hook;
                }
                StoreDateText(c, written);
                return rows;
            });
        }

        /// <summary>
        /// The old engine stored date text written into a date column (a script's
        /// '12/13/2026 23:52:07') as a date: such text in the current culture in the written rows
        /// is stored again as a DateTime parameter is, so that queries by time find it.
        /// </summary>
        private static void StoreDateText(SqliteCommand command, List<KeyValuePair<string, long>> written)
        {
            Dictionary<string, List<string>> dateColumns = new Dictionary<string, List<string>>();
            foreach (KeyValuePair<string, long> row in written) {
                List<string> columns;
                if (!dateColumns.TryGetValue(row.Key, out columns)) {
                    dateColumns[row.Key] = columns = new List<string>();
                    using (SqliteCommand info = OnSameConnection(command, "PRAGMA table_info([" + row.Key + "])"))
                    using (SqliteDataReader r = info.ExecuteReader())
                        while (r.Read())
                            if (r.GetString(2).ToUpperInvariant().Contains("DATE"))
                                columns.Add(r.GetString(1));
                }
                foreach (string column in columns) {
                    object text;
                    using (SqliteCommand select = OnSameConnection(command, "SELECT CAST([" + column + "] AS TEXT) FROM [" + row.Key + "] WHERE rowid = @Row AND typeof(["
                                                             + column + "]) = 'text' AND [" + column + "] NOT GLOB '[0-9][0-9][0-9][0-9]-*'")) {
                        select.Parameters.Add(new SqliteParameter("@Row", row.Value));
                        text = select.ExecuteScalar();
                    }
                    DateTime date;
                    if (text is string && DateTime.TryParse((string)text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date)) {
                        using (SqliteCommand update = OnSameConnection(command, "UPDATE [" + row.Key + "] SET [" + column + "] = @Date WHERE rowid = @Row")) {
                            update.Parameters.Add(new SqliteParameter("@Date", date));
                            update.Parameters.Add(new SqliteParameter("@Row", row.Value));
                            update.ExecuteNonQuery();
                        }
                    }
                }
            }
        }

        private static SqliteCommand OnSameConnection(SqliteCommand command, string text)
        {
            SqliteCommand sub = command.Connection.CreateCommand();
            sub.CommandText = text;
            sub.Transaction = command.Transaction;
            return sub;
        }

        public override object ExecuteScalar()
        {
            return Run(c => c.ExecuteScalar());
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return Run(c => new VistaDBDataReader(c.ExecuteReader()));
        }

        public override void Cancel() { }
        public override void Prepare() { }

        protected override DbParameter CreateDbParameter()
        {
            return new VistaDBParameter(null, null);
        }
    }

    /// <summary>
    /// Stand-in: a named parameter.
    /// </summary>
    public class VistaDBParameter : DbParameter
    {
        public VistaDBParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public override DbType DbType { get; set; }
        public override ParameterDirection Direction { get; set; }
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; }
        public override object Value { get; set; }
        public override void ResetDbType() { }
    }

    /// <summary>
    /// Stand-in: the parameters of a command, in the order they were added.
    /// </summary>
    public class VistaDBParameterCollection : DbParameterCollection
    {
        internal List<DbParameter> List = new List<DbParameter>();

        public override int Count { get { return List.Count; } }
        public override object SyncRoot { get { return List; } }
        public override bool IsFixedSize { get { return false; } }
        public override bool IsReadOnly { get { return false; } }
        public override bool IsSynchronized { get { return false; } }
        public override int Add(object value) { List.Add((DbParameter)value); return List.Count - 1; }
        public override void AddRange(Array values) { foreach (object v in values) Add(v); }
        public override void Clear() { List.Clear(); }
        public override bool Contains(object value) { return List.Contains((DbParameter)value); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)List).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return List.GetEnumerator(); }
        public override int IndexOf(object value) { return List.IndexOf((DbParameter)value); }
        public override int IndexOf(string parameterName) { return List.FindIndex(p => p.ParameterName == parameterName); }
        public override void Insert(int index, object value) { List.Insert(index, (DbParameter)value); }
        public override void Remove(object value) { List.Remove((DbParameter)value); }
        public override void RemoveAt(int index) { List.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { List.RemoveAt(IndexOf(parameterName)); }
        protected override DbParameter GetParameter(int index) { return List[index]; }
        protected override DbParameter GetParameter(string parameterName) { return List[IndexOf(parameterName)]; }
        protected override void SetParameter(int index, DbParameter value) { List[index] = value; }
        protected override void SetParameter(string parameterName, DbParameter value) { List[IndexOf(parameterName)] = value; }
    }

    /// <summary>
    /// Stand-in: reads rows from SQLite. Typed getters convert the stored value (a number read as
    /// text, text read as a number); a NULL reads as null through the indexer and as the type's
    /// default through a typed getter.
    /// </summary>
    public class VistaDBDataReader : DbDataReader
    {
        private SqliteDataReader reader;

        internal VistaDBDataReader(SqliteDataReader reader)
        {
            this.reader = reader;
        }

        public override object GetValue(int ordinal)
        {
            // A NULL column gives null here, unlike the usual ADO.NET reader, which gives
            // DBNull.Value from GetValue and its indexer.
            if (reader.IsDBNull(ordinal)) return null;
            try {
                return reader.GetValue(ordinal);
            } catch (FormatException) {
                // a date stored as text in another format, as a script may insert it
                return DateTime.Parse(reader.GetString(ordinal), CultureInfo.InvariantCulture);
            }
        }

        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }

        public override string GetString(int ordinal)
        {
            object v = GetValue(ordinal);
            if (v == null) return null;
            if (v is DateTime) return ((DateTime)v).ToString(CultureInfo.CurrentCulture);
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        private T Get<T>(int ordinal, Func<object, T> convert)
        {
            object v = GetValue(ordinal);
            return v == null ? default(T) : convert(v);
        }

        public override bool GetBoolean(int ordinal)
        {
            return Get(ordinal, v => v is string ? ((string)v == "1" || bool.Parse((string)v)) : Convert.ToBoolean(v, CultureInfo.InvariantCulture));
        }

        public override DateTime GetDateTime(int ordinal)
        {
            return Get(ordinal, v => v is string ? DateTime.Parse((string)v, CultureInfo.InvariantCulture) : (DateTime)v);
        }

        public override byte GetByte(int ordinal) { return Get(ordinal, v => Convert.ToByte(v, CultureInfo.InvariantCulture)); }
        public override char GetChar(int ordinal) { return Get(ordinal, v => Convert.ToChar(v, CultureInfo.InvariantCulture)); }
        public override decimal GetDecimal(int ordinal) { return Get(ordinal, v => Convert.ToDecimal(v, CultureInfo.InvariantCulture)); }
        public override double GetDouble(int ordinal) { return Get(ordinal, v => Convert.ToDouble(v, CultureInfo.InvariantCulture)); }
        public override float GetFloat(int ordinal) { return Get(ordinal, v => Convert.ToSingle(v, CultureInfo.InvariantCulture)); }
        public override short GetInt16(int ordinal) { return Get(ordinal, v => Convert.ToInt16(v, CultureInfo.InvariantCulture)); }
        public override int GetInt32(int ordinal) { return Get(ordinal, v => Convert.ToInt32(v, CultureInfo.InvariantCulture)); }
        public override long GetInt64(int ordinal) { return Get(ordinal, v => Convert.ToInt64(v, CultureInfo.InvariantCulture)); }
        public override Guid GetGuid(int ordinal) { return reader.GetGuid(ordinal); }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            return reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            return reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        public override int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < n; i++) values[i] = GetValue(i);
            return n;
        }

        public override string GetName(int ordinal) { return reader.GetName(ordinal); }
        public override int GetOrdinal(string name) { return reader.GetOrdinal(name); }
        public override string GetDataTypeName(int ordinal) { return reader.GetDataTypeName(ordinal); }
        public override Type GetFieldType(int ordinal) { return reader.GetFieldType(ordinal); }
        public override bool IsDBNull(int ordinal) { return reader.IsDBNull(ordinal); }
        public override int FieldCount { get { return reader.FieldCount; } }
        public override bool HasRows { get { return reader.HasRows; } }
        public override bool IsClosed { get { return reader.IsClosed; } }
        public override int RecordsAffected { get { return reader.RecordsAffected; } }
        public override int Depth { get { return reader.Depth; } }
        public override bool Read() { return reader.Read(); }
        public override bool NextResult() { return reader.NextResult(); }
        public override void Close() { reader.Close(); }
        public override DataTable GetSchemaTable() { return reader.GetSchemaTable(); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
    }
}
