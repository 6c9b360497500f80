using System;
using System.Collections.Generic;
using System.Text;
using SolvoZo.Squid.Database;

namespace SolvoZo.Squid.Data.Measurement
{
    /// <summary>
    /// A row of one of the measurement tables (TableName), made of its named values and the
    /// instrument that took it.
    /// </summary>
    public class Measurement
    {
        private string tableName;
        private int instrumentID;
        private string parameterData;
        private List<MeasurementValue> values = new List<MeasurementValue>();

        public string TableName
        {
            set { tableName = value; }
        }

        public int InstrumentID
        {
            set { instrumentID = value; }
        }

        /// <summary>
        /// Stored in the ParameterData column when set, e.g. "ushort*10" for a time history.
        /// </summary>
        public string ParameterData
        {
            set { parameterData = value; }
        }

        /// <summary>
        /// A name added twice keeps its first value.
        /// </summary>
        public void AddMeasurementValue(string name, object value)
        {
            if (!values.Exists(v => v.Name == name))
            {
                values.Add(new MeasurementValue(name, value));
            }
        }

        /// <summary>
        /// Opens the connection, stores the row and closes it again.
        /// </summary>
        public void Store(DBConnection connection, bool updateIndex)
        {
            try
            {
                connection.Open();
                QuickStore(connection, updateIndex);
            }
            finally
            {
                connection.Close();
            }
        }

        public void QuickStore(DBConnection connection)
        {
            QuickStore(connection, false);
        }

        /// <summary>
        /// Stores the row on a connection that is already open; with updateIndex the day of its
        /// StartTime (or Time) is marked in the measurement index.
        /// </summary>
        public void QuickStore(DBConnection connection, bool updateIndex)
        {
            DBCommand command = new DBCommand();
            StringBuilder columns = new StringBuilder("Instrument");
            StringBuilder parameters = new StringBuilder("@Instrument");
            command.AddParameter("@Instrument", instrumentID);
            if (parameterData != null)
            {
                columns.Append(", ParameterData");
                parameters.Append(", @ParameterData");
                command.AddParameter("@ParameterData", parameterData);
            }

            DateTime? time = null;
            foreach (MeasurementValue value in values)
            {
                columns.Append(", [" + value.Name + "]");
                parameters.Append(", @" + value.Name);
                command.AddParameter("@" + value.Name, value.Value);
                if ((value.Name == "StartTime" || (value.Name == "Time" && time == null)) && value.Value is DateTime)
                {
                    time = (DateTime)value.Value;
                }
            }
            command.CommandText = "INSERT INTO " + tableName + " (" + columns + ") VALUES (" + parameters + ")";
            connection.Execute(command);

            if (updateIndex && time != null)
            {
                UpdateIndex(connection, instrumentID, tableName, time.Value.Date);
            }
        }

        /// <summary>
        /// Marks that the instrument has rows of this type on this day, once.
        /// </summary>
        internal static void UpdateIndex(DBConnection connection, int instrument, string type, DateTime date)
        {
            DBCommand command = new DBCommand(
                "INSERT INTO MeasurementIndex (Instrument, Type, Date) SELECT @Instrument, @Type, @Date " +
                "WHERE NOT EXISTS (SELECT 1 FROM MeasurementIndex WHERE Instrument = @Instrument AND Type = @Type AND Date = @Date)");
            command.AddParameter("@Instrument", instrument);
            command.AddParameter("@Type", type);
            command.AddParameter("@Date", date.Date);
            connection.Execute(command);
        }
    }
}
