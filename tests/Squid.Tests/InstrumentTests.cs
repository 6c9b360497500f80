/*
 * Drives the Core end to end against a playback instrument that reads levels from a text file.
 * PlaybackCore sets up instrument 1 in a fresh folder. Each test calls Connect, polls the Core
 * with WaitFor until the expected level or row appears, and calls Disconnect in finally so no
 * playback keeps running into the next test. The notification tests also start Python helper
 * processes on free local ports, an aiosmtpd mail server and the sms_gateway.py script, and check
 * what the Core sent to them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SolvoZo.Squid.Communication;
using Xunit;

namespace SolvoZo.Squid.Tests {
    public class InstrumentTests {
        /// <summary>
        /// A Core over a fresh folder with instrument 1, a playback meter reading the given levels.
        /// </summary>
        internal static Core PlaybackCore(TestData data, params string[] levels) {
            // Each string becomes one line of the file the playback connection reads, optionally
            // followed by a level type, as in "62.5 LAFmax".
            File.WriteAllLines(data.File("levels.txt"), levels);
            Core core = new Core(data.Folder);
            // The instrument and its connection are the first rows of their tables, so both refer
            // to ID 1. The file path is put straight into the SQL text.
            TestData.Execute(core.MainDatabase, "INSERT INTO Instrument (Name, Type, Serial) VALUES ('North', 'PlaybackMeter', 'P1')");
            TestData.Execute(core.MainDatabase, "INSERT INTO IConnection (Type, DeviceName, Instrument) VALUES ('Playback', '" + data.File("levels.txt") + "', 1)");
            // ReloadSettings makes the Core pick up the rows just inserted.
            core.ReloadSettings();
            return core;
        }

        internal static void WaitFor(Func<bool> done, int seconds) {
            // Checks ten times a second, so seconds = 10 allows up to 100 checks. The final assert
            // checks once more, so a condition met during the last sleep still passes.
            for (int i = 0; i < seconds * 10 && !done(); i++) {
                Thread.Sleep(100);
            }
            Assert.True(done(), "timed out");
        }

        class Sink : CoreEventHelper {
            public List<string> Events = new List<string>();
            protected override void OnStatusChanged(int instrument, string status) { }
            /// <summary>
            /// Levels arrive on the playback's thread, so the list is locked both here and wherever
            /// the test reads it.
            /// </summary>
            protected override void OnLevelChanged(int instrument, float level, string type) { lock (Events) Events.Add(instrument + " " + level + " " + type); }
            protected override void OnAlarmRaised(int instrument, string[] alarms) { }
            protected override void OnDownloadComplete(int instrument, string[] summary) { }
            protected override void OnAlert(int instrument, DateTime time, float[] levels, float threshold1, float threshold2, string levelType, bool complete) { }
            protected override void OnStorageStatusChanged(string status, int progress) { }
        }

        [Fact]
        public void APlaybackInstrumentDeliversItsLevels() {
            using (TestData data = new TestData()) {
                Core core = PlaybackCore(data, "61.5", "62.5 LAFmax", "63.5");
                Sink sink = new Sink();
                core.AttachEvents(sink, new[] { "LevelChanged" });
                core.Connect(1);
                try {
                    // Waits until the newest of the four recent values is the third level, which
                    // means all three levels have been read.
                    WaitFor(() => core.GetRecentTimeHistory(1, 4)[3] == 63.5f, 10);
                    // Only three levels were played, so the oldest of the four slots stays 0.
                    Assert.Equal(new[] { 0f, 61.5f, 62.5f, 63.5f }, core.GetRecentTimeHistory(1, 4));
                    Assert.Equal(63.5f, core.GetCurrentLevel(1));
                    // "62.5 LAFmax" sets the type for that level only, and the last plain level
                    // reports LAeq again.
                    Assert.Equal("LAeq", core.GetCurrentLevelType(1));
                    // The expected text formats the level with "0.0" under the current culture, so
                    // it matches whatever decimal separator the machine uses.
                    Assert.Equal("North: " + 63.5f.ToString("0.0") + " LAeq" + Environment.NewLine, core.GetCurrentLevels());
                    // Only the first three events are compared, because more may follow while the
                    // playback runs.
                    lock (sink.Events) Assert.Equal(new[] { "1 61.5 LAeq", "1 62.5 LAFmax", "1 63.5 LAeq" }, sink.Events.GetRange(0, 3));
                } finally {
                    core.Disconnect(1);
                }
                // Once disconnected, the instrument no longer appears among the current levels.
                Assert.Equal("", core.GetCurrentLevels());
            }
        }

        [Fact]
        public void AFailedConnectLeavesNothingAttachedToTheNextOne() {
            using (TestData data = new TestData()) {
                Core core = PlaybackCore(data, "64.5");
                // Moving the file away makes the first Connect fail. After the file is moved back,
                // a second Connect must still reach the level, which it could not if anything from
                // the failed attempt were left attached.
                File.Move(data.File("levels.txt"), data.File("later.txt"));
                Assert.Throws<CommunicationException>(() => core.Connect(1));
                File.Move(data.File("later.txt"), data.File("levels.txt"));
                core.Connect(1);
                try {
                    WaitFor(() => core.GetCurrentLevel(1) == 64.5f, 10);
                } finally {
                    core.Disconnect(1);
                }
            }
        }

        [Fact]
        public void ConnectingAnUnknownInstrumentThrows() {
            using (TestData data = new TestData()) {
                Core core = new Core(data.Folder);
                // The fresh folder has no instrument 42.
                Assert.Throws<CommunicationException>(() => core.Connect(42));
            }
        }

        internal static int FreePort() {
            // Port 0 lets the system choose a free port. The listener is stopped at once so the
            // port can be handed to a helper process.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        internal static string Stub(string file) {
            // Climbs from the folder of the test binaries until it finds one that holds "stubs",
            // and returns the path of the named file inside it.
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs"))) {
                dir = dir.Parent;
            }
            return Path.Combine(Path.Combine(dir.FullName, "stubs"), file);
        }

        /// <summary>
        /// Starts a helper process; its output is collected in the builder.
        /// </summary>
        internal static Process Start(string arguments, StringBuilder output) {
            // Standard output is redirected and read asynchronously. Each line is appended under a
            // lock on the builder, because the handler runs on another thread and the tests lock
            // the builder when they read it.
            ProcessStartInfo info = new ProcessStartInfo("/usr/bin/python3", arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            Process process = Process.Start(info);
            process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            process.BeginOutputReadLine();
            return process;
        }

        internal static void Stop(Process process) {
            // Kills the process only if it is still running.
            if (!process.HasExited) {
                process.Kill();
            }
        }

        internal static Process StartSmsGateway(out string address) {
            int port = FreePort();
            address = "http://127.0.0.1:" + port + "/";
            // The script gets its port as its only argument, and its output goes to a builder that
            // is not kept.
            Process gateway = Start("\"" + Stub("sms_gateway.py") + "\" " + port, new StringBuilder());
            string url = address + "messages";
            // Polls the gateway's messages URL until it answers, so the Core is not started before
            // the gateway is listening.
            WaitFor(() => { try { new WebClient().DownloadString(url); return true; } catch (WebException) { return false; } }, 10);
            return gateway;
        }

        /// <summary>
        /// A playback core whose instrument 1 notifies ops@example.org and +441234 by e-mail and SMS
        /// after two levels at or above 70.
        /// </summary>
        static Core NotifyingCore(TestData data, int smtpPort, string gatewayAddress, params string[] levels) {
            Core core = PlaybackCore(data, levels);
            // Points the mail and SMS settings at the local helpers. It adds a notification for
            // instrument 1 with threshold 70 and MinDuration 2, with both e-mail and SMS switched
            // on.
            TestData.Execute(core.SettingsDatabase,
                "UPDATE Settings SET Value = 'localhost:" + smtpPort + "' WHERE Name = 'SMTPServer';" +
                "UPDATE Settings SET Value = '" + gatewayAddress + "' WHERE Name = 'SMSGateway';" +
                "INSERT INTO Notification (Instrument, Threshold, MinDuration, Email, Sms, EmailAddresses, PhoneNumbers, EmailTemplate, SmsTemplate) " +
                "VALUES (1, 70, 2, 1, 1, 'ops@example.org', '+441234', 'Threshold.txt', 'Threshold.sms')");
            // ReloadSettings runs again so the new settings and notification take effect.
            core.ReloadSettings();
            return core;
        }

        [Fact]
        public void ABreachStoresAnAlertAndSendsOneEmailAndOneSms() {
            using (TestData data = new TestData()) {
                int smtpPort = FreePort();
                StringBuilder mail = new StringBuilder();
                string gatewayAddress;
                // aiosmtpd started with -n and -l listens on the chosen port and prints the mail
                // it receives to standard output, which collects in mail.
                using (Process smtp = Start("-m aiosmtpd -n -l 127.0.0.1:" + smtpPort, mail))
                using (Process gateway = StartSmsGateway(out gatewayAddress)) {
                    try {
                        // Only 72 and 76 reach 70, two levels in a row, which meets MinDuration 2.
                        // The levels under 70 that follow end the breach.
                        Core core = NotifyingCore(data, smtpPort, gatewayAddress, "60", "72", "76", "65", "60", "60", "60", "60");
                        core.Connect(1);
                        try {
                            WaitFor(() => TestData.Scalar(core.MainDatabase, "SELECT COUNT(*) FROM Alert").Equals(1L), 15);
                            WaitFor(() => new WebClient().DownloadString(gatewayAddress + "messages").Contains("76.0"), 10);
                            WaitFor(() => { lock (mail) return mail.ToString().Contains("76.0"); }, 10);
                            // Gives any second message time to arrive before the counts are
                            // checked.
                            Thread.Sleep(1500);
                        } finally {
                            core.Disconnect(1);
                        }
                        // The breach's Leq is the energy average of 72 and 76: 10·log10((10^7.2 +
                        // 10^7.6) / 2) ≈ 74.45, which is then compared rounded to one decimal.
                        double leq = 10 * Math.Log10((Math.Pow(10, 7.2) + Math.Pow(10, 7.6)) / 2);
                        Assert.Equal(Math.Round(leq, 1), Convert.ToDouble(TestData.Scalar(core.MainDatabase, "SELECT Leq FROM Alert")), 3);
                        Assert.Equal(76.0, Convert.ToDouble(TestData.Scalar(core.MainDatabase, "SELECT MaxLeq FROM Alert")), 3);
                        string messages = new WebClient().DownloadString(gatewayAddress + "messages");
                        // Splitting on "to" gives two parts only when the gateway holds exactly
                        // one message.
                        Assert.Equal(2, messages.Split(new[] { "\"to\"" }, StringSplitOptions.None).Length);
                        Assert.Contains("+441234", messages);
                        lock (mail) {
                            // Likewise, the address occurs exactly once in everything the mail
                            // server printed, and the mail lists both levels of the breach.
                            Assert.Equal(2, mail.ToString().Split(new[] { "ops@example.org" }, StringSplitOptions.None).Length);
                            Assert.Contains("72.0, 76.0", mail.ToString());
                        }
                    } finally {
                        Stop(smtp);
                        Stop(gateway);
                    }
                }
            }
        }

        [Fact]
        public void WithTheMailServerDownTheSmsIsStillSent() {
            using (TestData data = new TestData()) {
                string gatewayAddress;
                using (Process gateway = StartSmsGateway(out gatewayAddress)) {
                    try {
                        // FreePort gives a port on which nothing listens, so the e-mail cannot be
                        // sent, yet the test waits for the SMS to arrive.
                        Core core = NotifyingCore(data, FreePort(), gatewayAddress, "75", "76");
                        core.Connect(1);
                        try {
                            WaitFor(() => new WebClient().DownloadString(gatewayAddress + "messages").Contains("+441234"), 15);
                        } finally {
                            core.Disconnect(1);
                        }
                    } finally {
                        Stop(gateway);
                    }
                }
            }
        }
    }
}
