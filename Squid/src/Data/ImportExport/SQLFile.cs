/*
 * Copies rows in a date range from fixed database tables into a text script of INSERT statements,
 * and runs such a script against a database. SetupImport or SetupExport must run first: they fill
 * the shared fields filename, connection, start and end from a property dictionary, and throw when
 * a required one is missing. DoImport and DoExport return at once, do their work on a thread-pool
 * thread, and then invoke the callback on that thread. Export writes eight tables in a fixed
 * order. For four of them it also writes rows from a companion "Value" table, linked by the IDs
 * collected while writing the main rows. Caught failures are kept in Status instead of being
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Threading;

using SolvoZo.Squid.Database;
using SolvoZo.Squid.Extra;

namespace SolvoZo.Squid.Data.ImportExport
{
    /// <summary>
    /// Export data to a SQLServer compatible script.
    /// </summary>
    public class SQLFile : IDataImport, IDataExport
    {
        /// <summary>
        /// Path of the script, read on import or written on export. Both setups share it, and it is
        /// replaced only by a string property, so a value from an earlier setup still counts if the
        /// new dictionary lacks one.
        /// </summary>
        private string filename;
        private DBConnection connection;
        /// <summary>
        /// Inclusive bounds of the BETWEEN filter on each table's date column; default(DateTime)
        /// marks a bound as unset.
        /// </summary>
        private DateTime start;
        private DateTime end;
        /// <summary>
        /// Each caught failure overwrites this, so after several failures in one run it holds the
        /// last message.
        /// </summary>
        private string status;

        public SQLFile()
        {
        }
        /// <summary>
        /// Percentage progress of import or export.
        /// </summary>
        public int Progress 
        {
            get { throw new NotSupportedException(); }
        }
        /// <summary>
        /// Null, or why the last import or export failed.
        /// </summary>
        public string Status
        {
            get { return status; }
        }
        public string Name
        {
            get { return "SQL Server Script"; }
        }
        public string FileExtension
        {
            get { return "sql"; }
        }
        /// <summary>
        /// A collection of properties that can be used to import data.
        /// </summary>
        public string[] ImportProperties
        {
            get { return new[] { "FileName", "Database" }; }
        }
        /// <summary>
        /// Needs a string FileName and a DBConnection Database; a property of any other type is
        /// ignored, not rejected.
        /// </summary>
        public void SetupImport(IDictionary properties)
        {
            try
            {
                if (properties["FileName"] is string)
                {
                    filename = (string)properties["FileName"];
                }

                if (properties["Database"] is DBConnection)
                {
                    connection = (DBConnection)properties["Database"];
                }

                if (filename != null && connection != null)
                {
                    return;
                }
            }
            catch (FormatException) { }
            catch (OverflowException) { }

            // Reached when a required value is still unset or, in SetupExport, when a date string
            // fails to parse.
            throw new ArgumentNullException("required parameter not set");
        }
        public void DoImport(ImportExportCallback callback)
        {
            // The whole file is read into memory and handed to ExecuteScript in a single call.
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    connection.ExecuteScript(File.ReadAllText(filename));
                }
                catch (DBException ex)
                {
                    status = ex.Message;
                    // The inner exception's full text is shown when there is one, because it
                    // carries more detail than the wrapper's message.
                    MessageBox.Show(ex.InnerException != null ? ex.InnerException.ToString() : ex.Message);
                }
                catch (FormatException ex)
                {
                    status = ex.Message;
                    MessageBox.Show(ex.Message);
                }
                // the script file cannot be read
                catch (IOException ex)
                {
                    status = ex.Message;
                }

                // Runs after success and after each handled failure alike, so the receiver tells
                // them apart by Status.
                callback();
            });
        }
        /// <summary>
        /// A collection of properties that can be used to export data.
        /// </summary>
        public string[] ExportProperties
        {
            get { return new[] { "FileName", "Start", "End", "Database" }; }
        }
        /// <summary>
        /// Start and End may each be a DateTime or a string, which DateTime.Parse reads with the
        /// current culture. A string that fails to parse throws FormatException; that is caught, so
        /// the caller gets the ArgumentNullException below instead.
        /// </summary>
        public void SetupExport(IDictionary properties)
        {
            try
            {
                if (properties["FileName"] is string)
                {
                    filename = (string)properties["FileName"];
                }
                
                if (properties["Start"] is DateTime)
                {
                    start = (DateTime)properties["Start"];
                }
                else if (properties["Start"] is string)
                {
                    start = DateTime.Parse((string)properties["Start"]);
                }

                if (properties["End"] is DateTime)
                {
                    end = (DateTime)properties["End"];
                }
                else if (properties["End"] is string)
                {
                    end = DateTime.Parse((string)properties["End"]);
                }

                if (properties["Database"] is DBConnection)
                {
                    connection = (DBConnection)properties["Database"];
                }

                // The unset marker is default(DateTime), so a bound equal to DateTime.MinValue is
                // rejected as missing.
                if (filename != null && start != default(DateTime) && end != default(DateTime) && connection != null)
                {
                    return;
                }
            }
            catch (FormatException) { }
            catch (OverflowException) { }

            throw new ArgumentNullException("required parameter not set");
        }
        public void DoExport(ImportExportCallback callback)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                StreamWriter writer = null;

                try
                {
                    // Creates the file or overwrites an existing one.
                    writer = new StreamWriter(filename);
                    connection.Open();

                    // The tables appear in the script in this order, and an import runs the
                    // statements in the same order. An exception from any table skips all the
                    // tables after it.
                    WriteTable("Alarm", writer);
                    WriteTable("Alert", writer);
                    WriteTable("Calibration", writer);
                    WriteTable("Command", writer);
                    WriteTable("Measurement", writer);
                    WriteTable("Flight", writer);
                    WriteTable("Event", writer);
                    WriteTable("Weather", writer);
                }
                // a database, file or other error ends the export, and is kept as its status
                catch (Exception ex)
                {
                    status = ex.Message;
                }
                finally
                {
                    // The connection and writer are released whether the export finished or
                    // failed. Closing the writer flushes any buffered statements to the file.
                    connection.Close();
                    DBConnection.Dispose(connection);
                    if (writer != null)
                    {
                        writer.Close();
                        writer.Dispose();
                    }
                }

                callback();
            });
        }
        /// <summary>
        /// Write data from a database table to the script.
        /// </summary>
        /// <param name="type">Type name of the table to export</param>
        /// <param name="writer">The writer to send the script to.</param>
        private void WriteTable(string type, StreamWriter writer)
        {
            // Five table names are filtered on StartTime; every other name uses Time.
            string dateColumn = "Time";
            if (type == "Event" || type == "Measurement" || type == "Weather" || type == "TimeHistory" || type == "TimeHistoryMarker")
            {
                dateColumn = "StartTime";
            }
            bool hasTableValue = false;
            // These four tables have a companion table named with a "Value" suffix, whose rows are
            // written after the main rows.
            if (type == "Calibration" || type == "Event" || type == "Measurement" || type == "Flight")
            {
                hasTableValue = true;
            }


            // IDs of the exported rows; WriteValueTable uses them to pick the matching companion
            // rows.
            List<int> valueIDs = new List<int>();
            try
            {
                DBCommand command = new DBCommand();
                // Only the date bounds are passed as parameters. The table and column names are
                // concatenated, and they come from the fixed strings in this class.
                command.CommandText = "SELECT * FROM " + type + " WHERE (" + dateColumn + " BETWEEN @Start AND @End)";
                command.AddParameter("@Start", start);
                command.AddParameter("@End", end);
                DBRemoteReader reader = connection.ExecuteRemoteReader(command);

                string[] columns = null;
                object[] values = null;
                while (reader.Read())
                {
                    // The arrays are sized from the first row and reused for every later row of
                    // the same table.
                    if (columns == null || values == null)
                    {
                        columns = new string[reader.ColumnCount];
                        values = new object[reader.ColumnCount];
                    }

                    StringBuilder line = new StringBuilder();
                    line.Append("INSERT INTO ");
                    line.Append(type);
                    line.Append(" (");
                    for (int i = 0; i < reader.ColumnCount; i++)
                    {
                        columns[i] = reader.GetName(i);
                        values[i] = reader[i];

                        if (columns[i] == "ID")
                        {
                            if (hasTableValue)
                            {
                                // The ID column is read as an int here, so it must hold an integer
                                // for tables with companion rows.
                                valueIDs.Add(reader.GetInt(i));
                            }
                        }
                    }
                    for (int i = 0; i < columns.Length; i++)
                    {
                        line.Append(columns[i]);
                        line.Append(", ");
                    }
                    // Removes the trailing ", " left after the last column; for example "ID, Time,
                    // " becomes "ID, Time".
                    line.Remove(line.Length - 2, 2);
                    line.Append(") VALUES (");
                    for (int i = 0; i < values.Length; i++)
                    {
                        // A null becomes an unquoted SQL null, and a bool becomes '1' or '0'.
                        // Every other value becomes quoted text with its quotes doubled, so it's
                        // becomes 'it''s'.
                        if (values[i] == null)
                        {
                            line.Append("null, ");
                        }
                        else if (values[i] is bool)
                        {
                            if ((bool)values[i])
                            {
                                line.Append("'1', ");
                            }
                            else
                            {
                                line.Append("'0', ");
                            }
                        }
                        else
                        {
                            line.Append('\'');
                            // dates and numbers are written the same whatever the machine's culture
                            line.Append(Escape(values[i] is DateTime ? ((DateTime)values[i]).ToString("yyyy-MM-dd HH:mm:ss", Converter.INTERNAL_CULTURE) : Convert.ToString(values[i], Converter.INTERNAL_CULTURE)));
                            line.Append("', ");
                        }
                    }
                    // Drops the last ", " and ends the statement, so each row becomes one INSERT
                    // on its own line.
                    line.Remove(line.Length - 2, 2);
                    line.AppendLine(");");

                    writer.Write(line.ToString());
                }
            }
            catch (DBException ex)
            {
                // A database error stops this table's remaining rows, but the export goes on. The
                // companion table is still written with the IDs collected so far.
                status = ex.Message;
            }

            if (hasTableValue)
            {
                WriteValueTable(type + "Value", writer, valueIDs);
            }
        }
        /// <summary>
        /// Write data from a database table to the script.
        /// </summary>
        /// <param name="table">The table to export.</param>
        /// <param name="writer">The writer to send the script to.</param>
        /// <param name="idList">A list of ID's used to filter table results.</param>
        private void WriteValueTable(string table, StreamWriter writer, List<int> idList)
        {
            try
            {
                // The lowest and highest IDs bound the query, and exact membership is checked per
                // row below. For IDs {3, 7}, the query returns Measurement 3 to 7, and a row with
                // Measurement 5 is skipped. With an empty list, min stays int.MaxValue and max
                // stays 0, so the query matches nothing.
                int minMeasId = int.MaxValue;
                int maxMeasId = 0;
                foreach (int i in idList)
                {
                    if (i > maxMeasId)
                    {
                        maxMeasId = i;
                    }
                    if (i < minMeasId)
                    {
                        minMeasId = i;
                    }
                }

                DBCommand command = new DBCommand();
                command.CommandText = "SELECT Name, Value, Units, ParameterData, Measurement FROM " + table;
                command.CommandText += " WHERE Measurement >= @MinMeasID AND Measurement <= @MaxMeasID";
                command.AddParameter("@MinMeasID", minMeasId);
                command.AddParameter("@MaxMeasID", maxMeasId);

                DBRemoteReader reader = connection.ExecuteRemoteReader(command);
                while (reader.Read())
                {
                    // Contains scans the whole list for every row, so the cost grows with the
                    // product of both row counts.
                    if (idList.Contains(reader.GetInt(4)))
                    {
                        StringBuilder builder = new StringBuilder();
                        builder.Append("INSERT INTO ");
                        builder.Append(table);
                        builder.Append(" (Name, Value, Units, ParameterData, Measurement) VALUES ('");
                        // A null string escapes to null, and Append adds nothing for it, so a null
                        // column is written as ''.
                        builder.Append(Escape(reader.GetString(0)));
                        builder.Append("', '");
                        builder.Append(Escape(reader.GetString(1)));
                        builder.Append("', '");
                        builder.Append(Escape(reader.GetString(2)));
                        builder.Append("', '");
                        builder.Append(Escape(reader.GetString(3)));
                        builder.Append("', '");
                        // The Measurement ID is written as quoted integer text.
                        builder.Append(reader.GetInt(4).ToString());
                        builder.AppendLine("');");

                        writer.Write(builder.ToString());
                    }
                }
            }
            catch (DBException ex)
            {
                status = ex.Message;
            }
        }
        /// <summary>
        /// Escape a value for use inside a quoted SQL string literal.
        /// </summary>
        /// <param name="value">The value to escape.</param>
        /// <returns>The escaped value.</returns>
        private static string Escape(string value)
        {
            // Doubling each single quote keeps the value inside one SQL string literal.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
