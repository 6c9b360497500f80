/*
 * Exercises the database layer: importing a LEQ file, round trips through MTP packages, SQL
 * scripts and XML, packing a file, and rolling back a failed batch. Each test works in its own
 * TestData folder. Most of them fill a source database with FilledDataDatabase, run an export
 * whose callback Wait blocks on, import the result into a second database, and read rows back
 * through TestData.Scalar. An import or export is configured by a Hashtable given to SetupImport
 * or SetupExport before DoImport or DoExport runs. Its Status stays null on success and is set
 * when it fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using SolvoZo.Squid.Data.ImportExport;
using SolvoZo.Squid.Database;
using Xunit;

namespace SolvoZo.Squid.Tests {
    public class DatabaseTests {
        /// <summary>
        /// Base time for the filled rows and for the export window. The flight, event and alert all
        /// fall in the hour after Start, so an export from Start to Start + 1 h takes each of them.
        /// </summary>
        static readonly DateTime Start = new DateTime(2026, 12, 1, 10, 0, 0);

        /// <summary>
        /// A data database with one instrument, an alert, a flight and a correlated event with a value.
        /// </summary>
        static DBConnection FilledDataDatabase(TestData data, string name) {
            DBConnection conn = data.Create(name, "Data");
            // The rows point at each other by ID 1: the connection's and event's Instrument, the
            // event's Flight and the value's Measurement. This holds because each row is the first
            // in its table of a new database.
            TestData.Execute(conn,
                "INSERT INTO Instrument (Name, Type, Serial, Latitude, Longitude) VALUES ('North', 'SLM', 'S1', 51.5, -0.1);" +
                "INSERT INTO IConnection (Type, DeviceName, Instrument, AutoReconnect) VALUES ('Playback', 'levels.txt', 1, 1);" +
                "INSERT INTO Flight (Time, FlightNumber, Runway, Direction) VALUES ('2026-12-01 10:04:00', 'XY123', '27', 'D');" +
                "INSERT INTO Event (Instrument, StartTime, Duration, Flight, Score) VALUES (1, '2026-12-01 10:05:00', 30, 1, 75);" +
                "INSERT INTO EventValue (Name, Value, Units, ParameterData, Measurement) VALUES ('LAMax', '81.2', 'dB', '', 1);");
            conn.Open();
            // The alert goes through a parameterised command rather than the text batch, so Time
            // goes in as a DateTime, Leq as a float and Data as a byte array; the round trips
            // compare these later. The command runs between Open and Close, and the connection is
            // handed back closed.
            DBCommand alert = new DBCommand("INSERT INTO Alert (Instrument, Time, Leq, MaxLeq, Units, Data) VALUES (1, @Time, @Leq, 74.5, 'LAeq', @Data)");
            alert.AddParameter("@Time", Start.AddMinutes(1));
            alert.AddParameter("@Leq", 72.3f);
            alert.AddParameter("@Data", new byte[] { 1, 2, 3, 4 });
            conn.Execute(alert);
            conn.Close();
            return conn;
        }

        /// <summary>
        /// Starts an import or export that reports its end through a callback, and blocks until
        /// that callback fires. The arguments the callback gets are ignored. If nothing arrives
        /// within 60 s the test fails instead of hanging.
        /// </summary>
        static void Wait(Action<ImportExportCallback> run) {
            ManualResetEvent done = new ManualResetEvent(false);
            run(delegate { done.Set(); });
            Assert.True(done.WaitOne(60000), "import or export did not finish");
        }

        [Fact]
        public void LeqImportStoresTimeHistoryMarkersAndIndex() {
            using (TestData data = new TestData()) {
                DBConnection conn = data.Create("data.vdb", "Data");
                string file = data.File("test.leq");
                // The header is 576 + 96 bytes. Only the fields at offsets 12, 20, 24 and 576 + 22
                // are set, and the rest stays zero.
                byte[] header = new byte[576 + 96];
                BitConverter.GetBytes(2.0).CopyTo(header, 12);                     // leqDuration: Leqs a second
                BitConverter.GetBytes(6).CopyTo(header, 20);                       // leqCount
                BitConverter.GetBytes((Start - new DateTime(1308, 12, 30)).TotalSeconds).CopyTo(header, 24);
                header[576 + 22] = (byte)'A';                                      // weighting
                using (BinaryWriter w = new BinaryWriter(File.Create(file))) {
                    w.Write(header);
                    // Each sample is a ushort with its level in the low bits and its code shifted
                    // left by 11. For example, sample 1 is 651 | (3 << 11) = 651 + 6144 = 6795.
                    ushort[] codes = { 0, 3, 3, 0, 0, 0 };
                    for (int i = 0; i < 6; i++)
                        w.Write((ushort)((650 + i) | (codes[i] << 11)));
                }

                LeqFile leq = new LeqFile();
                // The instrument number comes from these settings, not from the file, and it shows
                // up again in TimeHistory and MeasurementIndex.
                leq.SetupImport(new Hashtable { { "Instrument", 4 }, { "FileName", file }, { "Database", conn } });
                // There is no Wait here, and the rows are read straight after, so the test relies
                // on DoImport having finished when it returns.
                leq.DoImport(null);

                conn.Open();
                DBReader r = conn.ExecuteReader(new DBCommand("SELECT Instrument, StartTime, EndTime, Units, ParameterData, Data FROM TimeHistory"));
                Assert.True(r.Read());
                Assert.Equal(4, r.GetInt(0));
                Assert.Equal(Start, r.GetDateTime(1));
                // Two Leqs a second make each sample 0.5 s long, so six samples end 3 s after
                // Start.
                Assert.Equal(Start.AddSeconds(3), r.GetDateTime(2));
                Assert.Equal("dBA", r.GetString(3));
                Assert.Equal("ushort*10", r.GetString(4));
                byte[] th = (byte[])r[5];
                // Each stored sample is read back two bytes at a time. It holds only the level,
                // 650 to 655, with the code bits stripped away.
                Assert.Equal(new ushort[] { 650, 651, 652, 653, 654, 655 }, new[] { 0, 2, 4, 6, 8, 10 }.Select(i => BitConverter.ToUInt16(th, i)));
                r.Dispose();
                r = conn.ExecuteReader(new DBCommand("SELECT StartTime, EndTime, Label, Type FROM TimeHistoryMarker"));
                Assert.True(r.Read());
                // The two samples with code 3, at indexes 1 and 2, become one marker running from
                // 1 × 0.5 s to 3 × 0.5 s = 1.5 s. The Read that returns false shows that the
                // samples with code 0 give no marker.
                Assert.Equal(Start.AddSeconds(0.5), r.GetDateTime(0));
                Assert.Equal(Start.AddSeconds(1.5), r.GetDateTime(1));
                Assert.Equal("Code 3", r.GetString(2));
                Assert.False(r.Read());
                r.Dispose();
                conn.Close();
                Assert.Equal("TimeHistory", TestData.Scalar(conn, "SELECT Type FROM MeasurementIndex WHERE Instrument = 4"));
            }
        }

        [Fact]
        public void MtpExportThenImportGivesTheSameRows() {
            using (TestData data = new TestData()) {
                FilledDataDatabase(data, "source.vdb");
                DBConnection target = data.Create("target.vdb", "Data");
                // The target already holds an instrument, so the imported one gets ID 2, which is
                // why the checks below select Instrument = 2.
                TestData.Execute(target, "INSERT INTO Instrument (Name, Serial) VALUES ('Other', 'S0')");
                string file = data.File("export.mtp");

                MTPFile export = new MTPFile();
                // The export opens its own DBConnection on the source file instead of reusing the
                // connection the filler returned.
                export.SetupExport(new Hashtable { { "Instrument", 1 }, { "FileName", file }, { "Database", new DBConnection(data.File("source.vdb")) },
                                                   { "Start", Start }, { "End", Start.AddHours(1) } });
                Wait(export.DoExport);
                MTPFile import = new MTPFile();
                import.SetupImport(new Hashtable { { "FileName", file }, { "Database", new DBConnection(data.File("target.vdb")) } });
                Wait(import.DoImport);

                Assert.Equal("levels.txt", TestData.Scalar(target, "SELECT DeviceName FROM IConnection WHERE Instrument = 2"));
                // Leq went in as 72.3f, and a float widened to double is not exactly 72.3, so the
                // comparison is to three places.
                Assert.Equal(72.3, Convert.ToDouble(TestData.Scalar(target, "SELECT Leq FROM Alert WHERE Instrument = 2")), 3);
                Assert.Equal(new byte[] { 1, 2, 3, 4 }, TestData.Scalar(target, "SELECT Data FROM Alert"));
                // The flight is found through the event that now belongs to instrument 2, which
                // shows the event's link to its flight survived the move.
                Assert.Equal("XY123", TestData.Scalar(target, "SELECT FlightNumber FROM Flight, Event WHERE Flight.ID = Event.Flight AND Event.Instrument = 2"));
                // The value is matched by its event's start time rather than by an ID, since IDs
                // in the target need not match those in the source.
                Assert.Equal("81.2", TestData.Scalar(target, "SELECT Value FROM EventValue, Event WHERE Event.ID = Measurement AND Name = 'LAMax' AND Event.StartTime = '2026-12-01 10:05:00'"));
                Assert.Null(import.Status);

                // a file that is not a package ends the import, which says so
                File.WriteAllText(data.File("notes.mtp"), "not a package");
                MTPFile wrong = new MTPFile();
                wrong.SetupImport(new Hashtable { { "FileName", data.File("notes.mtp") }, { "Database", new DBConnection(data.File("target.vdb")) } });
                Wait(wrong.DoImport);
                Assert.NotNull(wrong.Status);

                // a database without the measurement tables cannot be exported, and the export says so
                MTPFile failed = new MTPFile();
                failed.SetupExport(new Hashtable { { "Instrument", 1 }, { "FileName", data.File("failed.mtp") }, { "Database", data.Create("settings.vdb", "Settings") },
                                                   { "Start", Start }, { "End", Start.AddHours(1) } });
                Wait(failed.DoExport);
                Assert.NotNull(failed.Status);
            }
        }

        [Fact]
        public void SqlScriptExportThenImportGivesTheSameRows() {
            using (TestData data = new TestData()) {
                FilledDataDatabase(data, "source.vdb");
                DBConnection target = data.Create("target.vdb", "Data");
                string file = data.File("export.sql");

                SQLFile export = new SQLFile();
                export.SetupExport(new Hashtable { { "FileName", file }, { "Database", new DBConnection(data.File("source.vdb")) },
                                                   { "Start", Start }, { "End", Start.AddHours(1) } });
                // the script is the same on a machine whose culture writes 72,3 and 01.12.2026
                CultureInfo culture = CultureInfo.DefaultThreadCurrentCulture;
                // DefaultThreadCurrentCulture is the culture new threads start with, so it also
                // reaches export work done off this thread. The old value goes back in finally so
                // the remaining tests do not run under de-DE.
                CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
                try {
                    Wait(export.DoExport);
                } finally {
                    CultureInfo.DefaultThreadCurrentCulture = culture;
                }
                Assert.Null(export.Status);
                SQLFile import = new SQLFile();
                import.SetupImport(new Hashtable { { "FileName", file }, { "Database", target } });
                Wait(import.DoImport);

                // Scalar yields SQLite integers as long, hence 75L. Flight = 1 finds the first
                // flight imported into the empty target.
                Assert.Equal(75L, TestData.Scalar(target, "SELECT Score FROM Event WHERE Flight = 1"));
                Assert.Equal("81.2", TestData.Scalar(target, "SELECT Value FROM EventValue WHERE Measurement = 1"));
                Assert.Equal(1L, TestData.Scalar(target, "SELECT COUNT(*) FROM Alert"));
                // typeof shows that Leq was stored as a number; a culture-formatted "72,3" would
                // not be stored as real.
                Assert.Equal("real", TestData.Scalar(target, "SELECT typeof(Leq) FROM Alert"));

                // the script's date text is stored as dates, so the same period exports the same rows
                SQLFile again = new SQLFile();
                // Exporting the imported rows again over the same window must give a
                // byte-identical script. Rows whose dates did not compare with Start and End would
                // drop out, and the files would then differ.
                again.SetupExport(new Hashtable { { "FileName", data.File("again.sql") }, { "Database", new DBConnection(data.File("target.vdb")) },
                                                  { "Start", Start }, { "End", Start.AddHours(1) } });
                Wait(again.DoExport);
                Assert.Equal(File.ReadAllText(file), File.ReadAllText(data.File("again.sql")));

                // a database without the measurement tables cannot be exported, and the export says so
                SQLFile failed = new SQLFile();
                failed.SetupExport(new Hashtable { { "FileName", data.File("failed.sql") }, { "Database", data.Create("settings.vdb", "Settings") },
                                                   { "Start", Start }, { "End", Start.AddHours(1) } });
                Wait(failed.DoExport);
                Assert.NotNull(failed.Status);
            }
        }

        [Fact]
        public void XmlExportAndImportMoveTheListedTables() {
            using (TestData data = new TestData()) {
                DBConnection source = data.Create("settings.vdb", "Settings");
                // Threshold1 is changed in the source, and an AccessLevel row is added that must
                // not be carried over.
                TestData.Execute(source, "UPDATE Settings SET Value = '75' WHERE Name = 'Threshold1'; INSERT INTO AccessLevel (Name) VALUES ('Operator')");
                DBConnection target = data.Create("other.vdb", "Settings");
                string xml = data.File("settings.xml");

                // Only the Settings table is named for both export and import, so AccessLevel
                // stays empty in the target.
                DBConnection.XmlExport(data.File("settings.vdb"), xml, new[] { "Settings" });
                DBConnection.XmlImport(data.File("other.vdb"), xml, new[] { "Settings" });

                Assert.Equal("75", TestData.Scalar(target, "SELECT Value FROM Settings WHERE Name = 'Threshold1'"));
                Assert.Equal(0L, TestData.Scalar(target, "SELECT COUNT(*) FROM AccessLevel"));
            }
        }

        [Fact]
        public void PackCompactsTheFileAndReportsProgress() {
            using (TestData data = new TestData()) {
                DBConnection conn = FilledDataDatabase(data, "data.vdb");
                // Each of the four tables holds one row, so the cross join inserts one EventValue
                // of 4000 hex characters, which is deleted at once. The six 100000-byte
                // TimeHistory blobs below are deleted as well, leaving free space in the file for
                // the pack to reclaim.
                TestData.Execute(conn, "INSERT INTO EventValue (Name, Value) SELECT 'X', hex(randomblob(2000)) FROM Flight, Alert, Event, EventValue; DELETE FROM EventValue WHERE Name = 'X'");
                for (int i = 0; i < 6; i++)
                    TestData.Execute(conn, "INSERT INTO TimeHistory (Data) VALUES (randomblob(100000))");
                TestData.Execute(conn, "DELETE FROM TimeHistory");
                long before = new FileInfo(data.File("data.vdb")).Length;
                List<int> progress = new List<int>();
                bool complete = false;
                // Progress values are kept in the order they arrive, and the test expects exactly
                // 0 followed by 100.
                conn.PackStatus += (status, p) => progress.Add(p);
                conn.PackComplete += delegate { complete = true; };
                // The connection pools are cleared first, so the pack does not run while pooled
                // connections to the file remain.
                DBConnection.ClearAllPools();

                // Pack returns a thread, and Join waits for it to end before the file is measured.
                conn.Pack().Join();

                Assert.True(complete);
                Assert.Equal(new[] { 0, 100 }, progress);
                Assert.True(new FileInfo(data.File("data.vdb")).Length < before);
                // Packing must keep the live rows, so the alert is still there.
                Assert.Equal(1L, TestData.Scalar(conn, "SELECT COUNT(*) FROM Alert"));

                // a pack that fails still completes, so the program carries on
                complete = false;
                // No database was ever created under this name, so this pack fails.
                DBConnection missing = new DBConnection(data.File("missing.vdb"));
                missing.PackComplete += delegate { complete = true; };
                missing.Pack().Join();
                Assert.True(complete);
            }
        }

        [Fact]
        public void AFailedCommandRollsTheWholeBatchBack() {
            using (TestData data = new TestData()) {
                DBConnection conn = data.Create("data.vdb", "Data");
                conn.Open();
                // With true passed to ExecuteAll, the missing table in the second command raises
                // DBException. The test then expects the first insert to be undone with it,
                // leaving Flight empty.
                Assert.Throws<DBException>(() => conn.ExecuteAll(new[] {
                    new DBCommand("INSERT INTO Flight (FlightNumber) VALUES ('AB1')"),
                    new DBCommand("INSERT INTO NoSuchTable (X) VALUES (1)") }, true));
                conn.Close();
                Assert.Equal(0L, TestData.Scalar(conn, "SELECT COUNT(*) FROM Flight"));
            }
        }
    }
}
