/*
 * Checks the scheduler of a Core built over a temporary data folder. ScheduleCore seeds one
 * instrument and a set of Schedule rows whose times are parameterised, so that @Due is already
 * past and @Later lies a day ahead. It then reloads settings so the core sees those rows. RunTasks
 * starts the core, waits for the status line to report completion and stops it again. Each test
 * then reads the databases or files that the due tasks should have changed, and those that tasks
 * not yet due should have left alone.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using SolvoZo.Squid.Data.ImportExport;
using SolvoZo.Squid.Database;
using Xunit;

namespace SolvoZo.Squid.Tests {
    public class ScheduleTests {
        static readonly DateTime Now = DateTime.Now;

        static Core ScheduleCore(TestData data, string sql) {
            Core core = new Core(data.Folder);
            // Points WebPort at the port InstrumentTests.FreePort returns, so the core's web
            // server does not open on the stored default.
            TestData.Execute(core.SettingsDatabase, "UPDATE Settings SET Value = '" + InstrumentTests.FreePort() + "' WHERE Name = 'WebPort'");
            TestData.Execute(core.MainDatabase, "INSERT INTO Instrument (Name, Serial) VALUES ('North', 'S1')");
            DBConnection settings = core.SettingsDatabase;
            settings.Open();
            DBCommand cmd = new DBCommand(sql);
            cmd.AddParameter("@Due", Now.AddMinutes(-1));
            cmd.AddParameter("@Later", Now.AddDays(1));
            settings.Execute(cmd);
            settings.Close();
            // The schedule rows are written directly to the settings database, so the core only
            // knows about them after this reload.
            core.ReloadSettings();
            return core;
        }

        /// <summary>
        /// Starts the core and waits until the due task has run to its end.
        /// </summary>
        static void RunTasks(Core core) {
            core.Start();
            try {
                // Polls status message 0 for up to 60 units of InstrumentTests.WaitFor's timeout.
                // Stopping the core in finally means a timeout still shuts it down before the
                // assertion failure propagates.
                InstrumentTests.WaitFor(() => core.GetStatusMessage(0).EndsWith(" Completed"), 60);
            } finally {
                core.Stop();
            }
        }

        static void Insert(DBConnection conn, string sql, params object[] values) {
            conn.Open();
            DBCommand cmd = new DBCommand(sql);
            for (int i = 0; i < values.Length; i++) {
                cmd.AddParameter("@p" + i, values[i]);
            }
            conn.Execute(cmd);
            conn.Close();
        }

        [Fact]
        public void ADueImportRunsAndATaskNotDueDoesNot() {
            using (TestData data = new TestData()) {
                string leq = data.File("day.leq");
                // A minimal leq file is written by hand, with values at fixed offsets whose
                // meaning is set by the leq importer.
                byte[] file = new byte[576 + 96 + 4];
                BitConverter.GetBytes(1.0).CopyTo(file, 12);
                BitConverter.GetBytes(2).CopyTo(file, 20);
                BitConverter.GetBytes((new DateTime(2026, 12, 1, 8, 0, 0) - new DateTime(1308, 12, 30)).TotalSeconds).CopyTo(file, 24);
                // These two ushorts are the file's level data, four bytes in all, which is the
                // stored TimeHistory length the first assertion expects.
                BitConverter.GetBytes((ushort)600).CopyTo(file, 672);
                BitConverter.GetBytes((ushort)610).CopyTo(file, 674);
                File.WriteAllBytes(leq, file);
                Core core = ScheduleCore(data,
                    "INSERT INTO Schedule (Name, Type, Time, ScheduleTime) VALUES ('Due import', 'Import', @Due, 'OnceOnly');" +
                    "INSERT INTO ScheduleItem (Schedule, Data) VALUES (1, 'leq;Instrument=1;FileName=" + leq + ";');" +
                    "INSERT INTO Schedule (Name, Type, Time, ScheduleTime) VALUES ('Later export', 'Export', @Later, 'OnceOnly');" +
                    "INSERT INTO ScheduleItem (Schedule, Data) VALUES (2, 'mtp;Instrument=1;FileName=" + data.File("later.mtp") + ";');" +
                    "INSERT INTO Schedule (Name, Type, Time, ScheduleTime) VALUES ('Misspelt type, skipped', 'Imprt', @Due, 'OnceOnly');");

                RunTasks(core);

                Assert.Equal(4L, TestData.Scalar(core.MainDatabase, "SELECT length(Data) FROM TimeHistory WHERE Instrument = 1"));
                // A null LastRun on schedule 2 and the missing later.mtp both show that the export
                // due tomorrow did not run.
                Assert.Null(TestData.Scalar(core.SettingsDatabase, "SELECT LastRun FROM Schedule WHERE ID = 2"));
                Assert.NotNull(TestData.Scalar(core.SettingsDatabase, "SELECT LastRun FROM Schedule WHERE ID = 1"));
                Assert.False(File.Exists(data.File("later.mtp")));
            }
        }

        [Fact]
        public void ADueExportWritesAnMtpFileThatImportsAgain() {
            using (TestData data = new TestData()) {
                string mtp = data.File("daily.mtp");
                Core core = ScheduleCore(data,
                    "INSERT INTO Schedule (Name, Type, Time, ScheduleTime, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday, Sunday) " +
                    "VALUES ('Due export', 'Export', @Due, 'Daily', 1, 1, 1, 1, 1, 1, 1);" +
                    "INSERT INTO ScheduleItem (Schedule, Data) VALUES (1, 'mtp;Instrument=1;FileName=" + mtp + ";');");
                Insert(core.MainDatabase, "INSERT INTO Alert (Instrument, Time, Leq, MaxLeq) VALUES (1, @p0, 71.5, 74)", Now.AddHours(-2));

                RunTasks(core);

                // The target database is built from the same Data schema, so the import has the
                // tables it writes to.
                DBConnection target = data.Create("target.vdb", "Data");
                MTPFile import = new MTPFile();
                import.SetupImport(new Hashtable { { "FileName", mtp }, { "Database", new DBConnection(data.File("target.vdb")) } });
                ManualResetEvent done = new ManualResetEvent(false);
                import.DoImport(delegate { done.Set(); });
                Assert.True(done.WaitOne(60000));
                // Leq is compared to three decimal places.
                Assert.Equal(71.5, Convert.ToDouble(TestData.Scalar(target, "SELECT Leq FROM Alert")), 3);
            }
        }

        [Fact]
        public void FlightCorrelationLinksEventsAndSoundGatePairs() {
            using (TestData data = new TestData()) {
                Core core = ScheduleCore(data, "INSERT INTO Schedule (Name, Type, Time, ScheduleTime) VALUES ('Due correlation', 'FlightCorr', @Due, 'OnceOnly')");
                DBConnection main = core.MainDatabase;
                // t is truncated to whole seconds and set five hours back, so every event,
                // including those placed up to four hours later, lies in the past. The truncation
                // keeps exact second offsets when times are stored and compared.
                DateTime t = new DateTime(Now.Year, Now.Month, Now.Day, Now.Hour, Now.Minute, Now.Second).AddHours(-5);
                string evt = "INSERT INTO Event (Instrument, StartTime, Duration, Exclude) VALUES (@p0, @p1, @p2, @p3)";
                string value = "INSERT INTO EventValue (Name, Value, Measurement) VALUES (@p0, @p1, @p2)";
                string flight = "INSERT INTO Flight (Time, FlightNumber, Runway, Direction, EngineType) VALUES (@p0, @p1, @p2, @p3, @p4)";
                // instrument 1 hears runway 27 departures at once and runway 09 arrivals 50 s later
                TestData.Execute(core.SettingsDatabase, "INSERT INTO CorrelationModifier (Instrument, Runway, Direction, Modifier) VALUES (1, '27', 'D', 0);" +
                    "INSERT INTO CorrelationModifier (Instrument, Runway, Direction, Modifier) VALUES (1, '09', 'A', 50)");
                // one candidate 15 s after the maximum (start + 10 s): score 75
                Insert(main, evt, 1, t, 30, false); Insert(main, value, "LAMaxTime", "10", 1);
                Insert(main, flight, t.AddSeconds(25), "ONE", "27", "D", "J");
                // two candidates, 30 s and 6 s away: the nearer wins with 90
                Insert(main, evt, 1, t.AddHours(1), 30, false); Insert(main, value, "LAMaxTime", "0", 2);
                Insert(main, flight, t.AddHours(1).AddSeconds(30), "FAR", "27", "D", "J"); Insert(main, flight, t.AddHours(1).AddSeconds(-6), "NEAR", "27", "D", "J");
                // none within 60 s
                Insert(main, evt, 1, t.AddHours(2), 30, false); Insert(main, value, "LAMaxTime", "0", 3);
                Insert(main, flight, t.AddHours(2).AddSeconds(120), "LATE", "27", "D", "J");
                // an excluded event is left alone
                Insert(main, evt, 1, t.AddHours(3), 30, true); Insert(main, value, "LAMaxTime", "0", 4);
                Insert(main, flight, t.AddHours(3), "EXCL", "27", "D", "J");
                // a sound gate pair: a short event at gate 1 then a long one at gate 2, a landing
                TestData.Execute(main, "INSERT INTO Instrument (Name, Serial) VALUES ('SG1 East', 'G1'); INSERT INTO Instrument (Name, Serial) VALUES ('SG2 West', 'G2')");
                Insert(main, evt, 2, t.AddHours(4), 5, false);
                Insert(main, evt, 3, t.AddHours(4).AddSeconds(10), 20, false);
                // Both gate events get the same LAeq, LAMax and FallRate values.
                foreach (int id in new[] { 5, 6 }) {
                    Insert(main, value, "LAeq", "70", id); Insert(main, value, "LAMax", "80", id); Insert(main, value, "FallRate", "2", id);
                }
                Insert(main, flight, t.AddHours(4).AddSeconds(40), "GATE", "27", "D", "J");
                // a flight on a runway with no modifier for the instrument is no candidate
                Insert(main, evt, 1, t.AddHours(-1), 30, false); Insert(main, value, "LAMaxTime", "0", 7);
                Insert(main, flight, t.AddHours(-1).AddSeconds(5), "UNSET", "18", "A", "J");
                // a turboprop stretches the 50 s delay by a fifth, to 60 s: score 100
                Insert(main, evt, 1, t.AddHours(-2), 30, false); Insert(main, value, "LAMaxTime", "0", 8);
                Insert(main, flight, t.AddHours(-2).AddSeconds(-60), "TURBO", "09", "A", "T");
                // an event without an LAMaxTime value is matched at its start
                Insert(main, evt, 1, t.AddHours(-3), 30, false);
                Insert(main, flight, t.AddHours(-3).AddSeconds(6), "NOVALUE", "27", "D", "J");
                // The CorrelationModifier rows went straight into the settings database, so the
                // reload is needed before the correlation task can read them.
                core.ReloadSettings();

                RunTasks(core);

                // Joins Event.Flight to Flight and returns "FlightNumber Score", or null when the
                // event has no linked flight.
                Func<int, string> linked = id => (string)TestData.Scalar(main, "SELECT FlightNumber || ' ' || Score FROM Event, Flight WHERE Flight.ID = Event.Flight AND Event.ID = " + id);
                Assert.Equal("ONE 75", linked(1));
                Assert.Equal("NEAR 90", linked(2));
                Assert.Null(linked(3));
                Assert.Null(linked(4));
                // Both gate events link to GATE with the same score.
                Assert.Equal("GATE 33", linked(5));
                Assert.Equal("GATE 33", linked(6));
                Assert.Null(linked(7));
                Assert.Equal("TURBO 100", linked(8));
                Assert.Equal("NOVALUE 90", linked(9));
                // For the gate pair, the flight's stored time is moved from t+4h+40s to the gate 1
                // event's start at t+4h.
                Assert.Equal(t.AddHours(4), Convert.ToDateTime(TestData.Scalar(main, "SELECT Time FROM Flight WHERE FlightNumber = 'GATE'")));
                Assert.NotNull(core.Settings.LastCorrelation);
            }
        }
    }
}
