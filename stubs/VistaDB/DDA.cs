// Stand-in for VistaDB's direct data access (DDA) engine, which no package registry serves: only
// the members that Database/DBConnection.cs uses. Pack runs SQLite's VACUUM; the XML transfer
// writes and reads the rows of the listed tables.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using Mono.Data.Sqlite;
using VistaDB.Provider;

namespace VistaDB.DDA
{
    public enum VistaDBXmlWriteMode { All }

    public enum VistaDBXmlReadMode { All }

    public enum VistaDBOperationStatusTypes { Pack }

    public delegate void OperationCallbackDelegate(IVistaDBOperationCallbackStatus status);

    public interface IVistaDBOperationCallbackStatus
    {
        string ObjectName { get; }
        VistaDBOperationStatusTypes Operation { get; }
        int Progress { get; }
    }

    public interface IVistaDBDDA : IDisposable
    {
        IVistaDBDatabase OpenDatabase(string fileName, VistaDBDatabaseOpenMode mode, string key);
        void PackDatabase(string fileName, string key, bool backup, OperationCallbackDelegate callback);
    }

    public interface IVistaDBDatabase : IDisposable
    {
        void ClearXmlTransferList();
        void AddToXmlTransferList(string table);
        void ExportXml(string xmlFile, VistaDBXmlWriteMode mode);
        void ImportXml(string xmlFile, VistaDBXmlReadMode mode, bool keepIds);
    }

    /// <summary>
    /// Stand-in: the engine; Connections hands out DDA sessions.
    /// </summary>
    public class VistaDBEngine
    {
        public static readonly VistaDBEngine Connections = new VistaDBEngine();

        public IVistaDBDDA OpenDDA()
        {
            return new Dda();
        }

        private class Status : IVistaDBOperationCallbackStatus
        {
            public string ObjectName { get; set; }
            public VistaDBOperationStatusTypes Operation { get; set; }
            public int Progress { get; set; }
        }

        private class Dda : IVistaDBDDA
        {
            public IVistaDBDatabase OpenDatabase(string fileName, VistaDBDatabaseOpenMode mode, string key)
            {
                // The open mode and key are ignored and the file is opened as SQLite. VistaDB's
                // OpenDatabase uses the mode and the encryption key it is given.
                return new Database(VistaDBConnection.OpenFile(fileName, false));
            }

            /// <summary>
            /// The key is ignored here as well, while VistaDB needs it to pack an encrypted
            /// database.
            /// </summary>
            public void PackDatabase(string fileName, string key, bool backup, OperationCallbackDelegate callback)
            {
                string name = Path.GetFileName(fileName);
                if (backup)
                    File.Copy(fileName, fileName + ".bak", true);
                callback(new Status { ObjectName = name, Operation = VistaDBOperationStatusTypes.Pack, Progress = 0 });
                using (SqliteConnection c = VistaDBConnection.OpenFile(fileName, false))
                using (SqliteCommand command = c.CreateCommand()) {
                    command.CommandText = "VACUUM";
                    command.ExecuteNonQuery();
                }
                callback(new Status { ObjectName = name, Operation = VistaDBOperationStatusTypes.Pack, Progress = 100 });
            }

            public void Dispose() { }
        }

        /// <summary>
        /// The XML holds one element a table, one Row element a row and one element a non-null column.
        /// </summary>
        private class Database : IVistaDBDatabase
        {
            private SqliteConnection connection;
            private List<string> tables = new List<string>();

            public Database(SqliteConnection connection)
            {
                this.connection = connection;
            }

            public void ClearXmlTransferList() { tables.Clear(); }

            public void AddToXmlTransferList(string table) { tables.Add(table); }

            public void ExportXml(string xmlFile, VistaDBXmlWriteMode mode)
            {
                using (XmlWriter xml = XmlWriter.Create(xmlFile, new XmlWriterSettings { Indent = true })) {
                    xml.WriteStartElement("Tables");
                    foreach (string table in tables) {
                        xml.WriteStartElement(table);
                        SqliteCommand command = connection.CreateCommand();
                        command.CommandText = "SELECT * FROM [" + table + "]";
                        using (SqliteDataReader r = command.ExecuteReader()) {
                            while (r.Read()) {
                                xml.WriteStartElement("Row");
                                for (int i = 0; i < r.FieldCount; i++) {
                                    if (r.IsDBNull(i)) continue;
                                    xml.WriteStartElement(r.GetName(i));
                                    object v;
                                    try { v = r.GetValue(i); } catch (FormatException) { v = r.GetString(i); }
                                    if (v is byte[]) {
                                        xml.WriteAttributeString("Binary", "true");
                                        xml.WriteString(Convert.ToBase64String((byte[])v));
                                    } else if (v is DateTime) {
                                        xml.WriteString(((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture));
                                    } else if (v is bool) {
                                        xml.WriteString((bool)v ? "1" : "0");
                                    } else {
                                        xml.WriteString(Convert.ToString(v, CultureInfo.InvariantCulture));
                                    }
                                    xml.WriteEndElement();
                                }
                                xml.WriteEndElement();
                            }
                        }
                        xml.WriteEndElement();
                    }
                    xml.WriteEndElement();
                }
            }

            public void ImportXml(string xmlFile, VistaDBXmlReadMode mode, bool keepIds)
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(xmlFile);
                using (SqliteTransaction transaction = connection.BeginTransaction()) {
                    foreach (string table in tables) {
                        foreach (XmlNode tableNode in doc.DocumentElement.SelectNodes(table)) {
                            foreach (XmlElement row in tableNode.SelectNodes("Row")) {
                                List<string> names = new List<string>();
                                SqliteCommand command = connection.CreateCommand();
                                command.Transaction = transaction;
                                foreach (XmlElement column in row.ChildNodes) {
                                    if (!keepIds && column.Name == "ID") continue;
                                    names.Add(column.Name);
                                    object value = column.GetAttribute("Binary") == "true"
                                        ? (object)Convert.FromBase64String(column.InnerText) : column.InnerText;
                                    command.Parameters.Add(new SqliteParameter("@p" + names.Count, value));
                                }
                                List<string> values = names.ConvertAll(n => "@p" + (names.IndexOf(n) + 1));
                                command.CommandText = "INSERT OR REPLACE INTO [" + table + "] ([" + string.Join("], [", names.ToArray())
                                    + "]) VALUES (" + string.Join(", ", values.ToArray()) + ")";
                                command.ExecuteNonQuery();
                            }
                        }
                    }
                    transaction.Commit();
                }
            }

            public void Dispose()
            {
                connection.Dispose();
            }
        }
    }
}
