using System;
using System.Collections.Generic;
using System.Data.Common;
using SolvoZo.Squid.Extra;

namespace SolvoZo.Squid.Database
{
    /// <summary>
    /// Reads every row of its command when it is built, so it holds no open reader and can be
    /// handed on (it is serializable) while the connection runs other commands.
    /// </summary>
    [Serializable]
    public class DBRemoteReader
    {
        string[] names;
        List<object[]> rows = new List<object[]>();
        int current = -1;

        public DBRemoteReader(DbCommand command)
        {
            try
            {
                using (DbDataReader reader = command.ExecuteReader())
                {
                    names = new string[reader.FieldCount];
                    for (int i = 0; i < names.Length; i++)
                        names[i] = reader.GetName(i);

                    while (reader.Read())
                    {
                        object[] row = new object[names.Length];
                        for (int i = 0; i < row.Length; i++)
                            row[i] = reader.IsDBNull(i) ? null : reader[i];
                        rows.Add(row);
                    }
                }
            }
            finally
            {
                command.Dispose();
            }
        }

        public object this[int index]
        {
            get { return rows[current][index]; }
        }

        public bool HasRows()
        {
            return rows.Count > 0;
        }

        public bool Read()
        {
            current++;
            return current < rows.Count;
        }

        public int ColumnCount
        {
            get { return names.Length; }
        }

        public string GetName(int index)
        {
            return names[index];
        }

        public int GetInt(int index)
        {
            return Convert.ToInt32(this[index], Converter.INTERNAL_CULTURE);
        }

        public float GetFloat(int index)
        {
            return Convert.ToSingle(this[index], Converter.INTERNAL_CULTURE);
        }

        /// <summary>
        /// A database null comes back as null.
        /// </summary>
        public string GetString(int index)
        {
            return this[index] == null ? null : Convert.ToString(this[index], Converter.INTERNAL_CULTURE);
        }

        /// <summary>
        /// A database null comes back as DateTime.MinValue, as DBReader does.
        /// </summary>
        public DateTime GetDateTime(int index)
        {
            return this[index] == null ? new DateTime() : Convert.ToDateTime(this[index], Converter.INTERNAL_CULTURE);
        }
    }
}
