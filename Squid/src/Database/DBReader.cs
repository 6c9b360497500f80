/*
 * Wraps a data reader produced by running a command, giving row iteration and typed column access
 * by index or name. The constructor runs the command at once, so callers call Read before reading
 * each row's columns. Dispose releases both the reader and the command, so the wrapper owns the
 * command it is handed.
 */
using System;
using System.Data.Common;

namespace SolvoZo.Squid.Database
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets callers in another application domain use it through a
    /// proxy.
    /// </summary>
    public class DBReader : MarshalByRefObject, IDisposable
    {
        DbDataReader reader;
        DbCommand command;

        internal DBReader(DbCommand command)
        {
            this.command = command;
            // A failing query throws here, from the constructor.
            reader = command.ExecuteReader();
        }

        public object this[int index]
        {
            get { return reader[index]; }
        }

        public object this[string name]
        {
            get { return reader[name]; }
        }

        public bool HasRows()
        {
            return reader.HasRows;
        }

        public bool Read()
        {
            return reader.Read();
        }

        public void Close()
        {
            // Only the reader ends here; the command lives until Dispose.
            reader.Close();
        }

        public void Dispose()
        {
            reader.Dispose();
            command.Dispose();
        }

        public int ColumnCount
        {
            get { return reader.FieldCount; }
        }

        public bool GetBool(int index)
        {
            return reader.GetBoolean(index);
        }

        public byte GetByte(int index)
        {
            return reader.GetByte(index);
        }

        public long GetBytes(
            int index,
            long dataOffset,
            byte[] buffer,
            int bufferOffset,
            int length
        )
        {
            // Returns how many bytes were copied into buffer, starting at dataOffset within the
            // field.
            return reader.GetBytes(
                index,
                dataOffset,
                buffer,
                bufferOffset,
                length
            );
        }

        public char GetChar(int index)
        {
            return reader.GetChar(index);
        }

        public DateTime GetDateTime(int index)
        {
            // A database null gives DateTime.MinValue, which callers cannot tell apart from a
            // stored MinValue.
            if (reader.IsDBNull(index))
                return new DateTime();
            else
                return reader.GetDateTime(index);
        }

        public double GetDouble(int index)
        {
            return reader.GetDouble(index);
        }

        public decimal GetDecimal(int index)
        {
            return reader.GetDecimal(index);
        }

        public float GetFloat(int index)
        {
            return reader.GetFloat(index);
        }

        public int GetInt(int index)
        {
            return reader.GetInt32(index);
        }

        public long GetLong(int index)
        {
            return reader.GetInt64(index);
        }

        public string GetString(int index)
        {
            // A database null gives a null string; the numeric getters have no such check.
            if (reader.IsDBNull(index))
                return null;
            else
                return reader.GetString(index);
        }

        public string GetName(int index)
        {
            return reader.GetName(index);
        }
    }
}
