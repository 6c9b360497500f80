/*
 * Provides throwaway storage for tests. Each instance owns a fresh folder under the temp path,
 * builds databases there from schema scripts copied beside the test binaries, and deletes the
 * folder on Dispose. Scalar and Execute are one-shot helpers that open the connection, run one
 * statement and close it again even when the statement throws. This lets callers share a
 * DBConnection without tracking its open state.
 */
using System;
using System.IO;
using SolvoZo.Squid.Database;

namespace SolvoZo.Squid.Tests {
    /// <summary>
    /// A temporary folder with databases made from the program's schema scripts.
    /// </summary>
    public class TestData : IDisposable {
        /// <summary>
        /// The GUID in N format keeps folders from separate instances, and from parallel tests,
        /// apart.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "squid-test-" + Guid.NewGuid().ToString("N"));

        public TestData() {
            Directory.CreateDirectory(Folder);
        }

        public string File(string name) {
            return Path.Combine(Folder, name);
        }

        /// <summary>
        /// Creates a database from schema\{schema}.sql and returns a connection to it.
        /// </summary>
        public DBConnection Create(string name, string schema) {
            DBConnection conn = new DBConnection(File(name));
            // The script path is resolved from the test binaries' base directory, not from the
            // working directory.
            conn.ExecuteScript(System.IO.File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema", schema + ".sql")));
            return conn;
        }

        public static object Scalar(DBConnection conn, string sql) {
            conn.Open();
            try {
                DBReader r = conn.ExecuteReader(new DBCommand(sql));
                // Returns the first column of the first row, or null when the query returns no
                // rows.
                object value = r.Read() ? r[0] : null;
                r.Dispose();
                return value;
            } finally {
                conn.Close();
            }
        }

        public static void Execute(DBConnection conn, string sql) {
            conn.Open();
            try {
                conn.Execute(new DBCommand(sql));
            } finally {
                conn.Close();
            }
        }

        public void Dispose() {
            // Pooled connections are cleared first, so that no connection still holds a database
            // file in the folder when it is deleted. An IOException from the delete is ignored, so
            // the folder may remain.
            DBConnection.ClearAllPools();
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }
}
