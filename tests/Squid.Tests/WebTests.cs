/*
 * Runs Squid.exe under mono as a separate process and tests it through its HTTP interface.
 * RunningProgram is an xunit class fixture, so one running program and its data are shared by
 * every test in WebTests. Tests that connect or disconnect instrument 2 change state the other
 * tests see. Get is the single HTTP helper: it never follows redirects and returns the status,
 * Location or content type, and body as three strings.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SolvoZo.Squid.Database;
using SolvoZo.Squid.GUI;
using Xunit;

namespace SolvoZo.Squid.Tests {
    /// <summary>
    /// The program itself (Squid.exe, beside the tests) running over a data folder with two
    /// playback instruments, a stored time history and an SMS gateway; instrument 1 is connected.
    /// </summary>
    public class RunningProgram : IDisposable {
        public readonly TestData Data = new TestData();
        public readonly string Site;
        public readonly string Gateway;
        /// <summary>
        /// The stored time history starts here, and the graph and LoadTimeHistory tests ask for
        /// ranges around it.
        /// </summary>
        public static readonly DateTime Start = new DateTime(2026, 12, 1, 10, 0, 0);
        private Process program;
        private Process gateway;

        public RunningProgram() {
            Core core = InstrumentTests.PlaybackCore(Data, "58.5");
            gateway = InstrumentTests.StartSmsGateway(out Gateway);
            // Binding to port 0 lets the system pick a free port, which is read back and released
            // for the program to use.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Site = "http://127.0.0.1:" + port + "/";
            TestData.Execute(core.SettingsDatabase,
                "UPDATE Settings SET Value = '" + port + "' WHERE Name = 'WebPort';" +
                "UPDATE Settings SET Value = '" + Gateway + "' WHERE Name = 'SMSGateway';" +
                "UPDATE Settings SET Value = 'False' WHERE Name = 'ShowTipsOnStart'");
            TestData.Execute(core.MainDatabase, "INSERT INTO Instrument (Name, Type, Serial) VALUES ('South', 'PlaybackMeter', 'P2');" +
                "INSERT INTO IConnection (Type, DeviceName, Instrument) VALUES ('Playback', '" + Data.File("levels.txt") + "', 2)");
            DBConnection conn = core.MainDatabase;
            conn.Open();
            DBCommand cmd = new DBCommand("INSERT INTO TimeHistory (Instrument, StartTime, EndTime, Name, Units, ParameterData, Data) VALUES (1, @Start, @End, 'Leq', 'dBA', 'ushort*10', @Data)");
            cmd.AddParameter("@Start", Start);
            cmd.AddParameter("@End", Start.AddSeconds(3));
            // ParameterData 'ushort*10' tells the reader how to decode these bytes as levels.
            cmd.AddParameter("@Data", new byte[] { 0x8a, 0x02, 0x94, 0x02, 0x9e, 0x02 });
            conn.Execute(cmd);
            conn.Close();
            // The test process drops its pooled connections before the program opens the same
            // database files.
            DBConnection.ClearAllPools();

            program = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Squid.exe") + "\" \"" + Data.Folder + "\"") { UseShellExecute = false });
            // Get reports status "0" until the program's web server answers, so this polls for up
            // to 30 until index.html loads.
            InstrumentTests.WaitFor(() => WebTests.Get(Site + "index.html")[0] == "200", 30);
            // Connects instrument 1 so that the level, graph and KML tests have a connected
            // instrument.
            WebTests.Get(Site + "command.sdc?id=1&action=Connect", Site + "index.html");
        }

        public void Dispose() {
            InstrumentTests.Stop(program);
            InstrumentTests.Stop(gateway);
            Data.Dispose();
        }
    }

    public class WebTests : IClassFixture<RunningProgram> {
        private RunningProgram program;
        private string site;

        public WebTests(RunningProgram program) {
            this.program = program;
            this.site = program.Site;
        }

        /// <summary>
        /// Gets the address without following redirects: the status, the content type or
        /// redirect location, and the body; status 0 when nothing answers.
        /// </summary>
        public static string[] Get(string url, string referer = null) {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.AllowAutoRedirect = false;
            request.Referer = referer;
            request.Timeout = 20000;
            HttpWebResponse response;
            try {
                response = (HttpWebResponse)request.GetResponse();
            } catch (WebException ex) {
                // For error statuses GetResponse throws, but the exception still carries the
                // server's response, which is read like a success. Only a missing response, with
                // nobody answering, yields status "0".
                response = (HttpWebResponse)ex.Response;
                if (response == null) {
                    return new[] { "0", "", "" };
                }
            }
            using (response)
            using (MemoryStream body = new MemoryStream()) {
                response.GetResponseStream().CopyTo(body);
                string kind = response.Headers["Location"] ?? response.ContentType;
                // ISO-8859-1 maps each byte to one character, so binary bodies survive the
                // conversion. This is what lets AssertPng compare the PNG signature bytes as a
                // string.
                return new[] { ((int)response.StatusCode).ToString(), kind, Encoding.GetEncoding("ISO-8859-1").GetString(body.ToArray()) };
            }
        }

        static void AssertPng(string[] answer) {
            Assert.Equal("200", answer[0]);
            Assert.Equal("image/png", answer[1]);
            Assert.StartsWith("\x89PNG", answer[2]);
        }

        [Fact]
        public void ServesPagesImagesAspxAndAnErrorPageForUnknownFiles() {
            string[] page = Get(site + "index.html");
            Assert.Equal("200", page[0]);
            Assert.Contains("level.sdc", page[2]);
            AssertPng(Get(site + "add.png"));
            string[] aspx = Get(site + "error.aspx?message=from%20the%20query");
            Assert.Equal("200", aspx[0]);
            Assert.Contains("from the query", aspx[2]);
            string[] missing = Get(site + "missing.html");
            Assert.Equal("404", missing[0]);
            Assert.Contains("Not available", missing[2]);
            // an image that is nowhere gets an answer, not a hung connection
            Assert.Equal("500", Get(site + "nowhere.png")[0]);
        }

        [Fact]
        public void LevelStatusAndCommandsOverHttp() {
            Assert.Equal("58.5", Get(site + "level.sdc?id=1")[2]);
            Assert.Equal("cb({\"Level\": 58.5, \"Type\" : \"LAeq\"});", Get(site + "level.sdc?id=1&callback=cb")[2]);
            // A JSONP callback is accepted when it is a name or a dotted name (cb, s.cb). Text
            // like alert(1) or a name starting with a digit gets 400 instead of being echoed.
            Assert.Equal("400", Get(site + "level.sdc?id=1&callback=alert(1)")[0]);
            Assert.Equal("Ready", Get(site + "status.sdc?id=1")[2]);
            Assert.Equal("s.cb({\"Message\": \"Ready\"});", Get(site + "status.sdc?id=1&callback=s.cb")[2]);
            Assert.Equal("400", Get(site + "status.sdc?id=1&callback=1x")[0]);

            // Commands answer with a 302 whose Location is index.aspx on success. For an unknown
            // instrument such as 7, the Location carries Connect+Failed.
            string[] connect = Get(site + "command.sdc?id=2&action=Connect", site + "index.html");
            Assert.Equal("302", connect[0]);
            Assert.Equal(site + "index.aspx", connect[1]);
            Assert.Equal("Ready", Get(site + "status.sdc?id=2")[2]);
            Assert.Equal("302", Get(site + "command.sdc?id=2&action=Disconnect", site + "index.html")[0]);
            Assert.Equal("Disconnected", Get(site + "status.sdc?id=2")[2]);
            Assert.Contains("Connect+Failed", Get(site + "command.sdc?id=7&action=Connect", site + "index.html")[1]);
        }

        [Fact]
        public void AWebPortInUseIsLoggedAndTheProgramGoesOn() {
            using (TestData data = new TestData()) {
                // Holding the port open makes the program's web server fail to bind.
                TcpListener holder = new TcpListener(IPAddress.Any, 0);
                holder.Start();
                Core core = new Core(data.Folder);
                TestData.Execute(core.SettingsDatabase, "UPDATE Settings SET Value = '" + ((IPEndPoint)holder.LocalEndpoint).Port + "' WHERE Name = 'WebPort'");
                // Counts the pieces left after splitting the error log on "Port in use". Comparing
                // with the count before start means only a message logged by this run satisfies
                // the wait.
                Func<int> logged = () => File.Exists(Extra.ErrorLogger.CURRENT_LOGFILE) ? File.ReadAllText(Extra.ErrorLogger.CURRENT_LOGFILE).Split(new[] { "Port in use" }, StringSplitOptions.None).Length : 0;
                int before = logged();
                Process squid = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Squid.exe") + "\" \"" + data.Folder + "\"") { UseShellExecute = false });
                try {
                    InstrumentTests.WaitFor(() => logged() > before, 30);
                    // The extra second gives the program time to exit after logging, if it were
                    // going to.
                    Thread.Sleep(1000);
                    Assert.False(squid.HasExited);
                } finally {
                    InstrumentTests.Stop(squid);
                    holder.Stop();
                }
            }
        }

        [Fact]
        public void GraphsMeterAndKmlShowTheInstruments() {
            AssertPng(Get(site + "recent.sdc?id=1"));
            AssertPng(Get(site + "meter.sdc?id=1"));
            // The asked range, 09:59 to 10:30 on the same day, contains the stored time history
            // starting at 10:00.
            AssertPng(Get(site + "thgraph.sdc?id=1&start=2026-12-01&end=2026-12-01&startTime=09:59:00&endTime=10:30:00"));
            string[] kml = Get(site + "instruments.kml");
            Assert.Equal("200", kml[0]);
            Assert.Contains("<name>North</name>", kml[2]);
            Assert.Contains("<name>South</name>", kml[2]);
            Assert.Contains("58.5 dB LAeq", kml[2]);
            Assert.Contains("meter.sdc?id=1", kml[2]);
        }

        [Fact]
        public void LoadTimeHistoryStartsAtTheAskedStartWhenTheStoredLevelsStartLater() {
            Graph.Marker[] markers = new Graph.Marker[0];
            DateTime from = RunningProgram.Start.AddMinutes(-1);
            Core core = new Core(program.Data.Folder);
            // The asked start is a minute before the stored levels begin. The assertions expect
            // sixty entries of 0 for that minute, then the three stored values, for 63 in all,
            // with from left at the asked start.
            float[] levels = Core.LoadTimeHistory(core.MainDatabaseReadOnly, 1, ref markers, ref from, RunningProgram.Start.AddHours(1));
            Assert.Equal(63, levels.Length);
            Assert.Equal(new[] { 0f, 65f, 66f, 67f }, levels.Skip(59));
            Assert.Equal(RunningProgram.Start.AddMinutes(-1), from);
        }

        [Fact]
        public void SmsCommandsConnectDisconnectAndAskForTheCurrentLevelsInOneReply() {
            // The SMS source number is URL-encoded, with %2B for +. The status polls confirm each
            // SMS command took effect on instrument 2.
            Assert.Equal("200", Get(site + "process_sms.sdc?source=%2B4477&dest=%2B4400&id=8&msg=Connect%20South")[0]);
            InstrumentTests.WaitFor(() => Get(site + "status.sdc?id=2")[2] == "Ready", 10);
            Get(site + "process_sms.sdc?source=%2B4477&dest=%2B4400&id=9&msg=Disconnect%20South");
            InstrumentTests.WaitFor(() => Get(site + "status.sdc?id=2")[2] == "Disconnected", 10);

            Assert.Equal("200", Get(site + "process_sms.sdc?source=%2B4477&dest=%2B4400&id=10&msg=levels%3Bstatus")[0]);
            InstrumentTests.WaitFor(() => new WebClient().DownloadString(program.Gateway + "messages").Contains("North: 58.5 LAeq"), 10);
            // The wait before counting lets any further replies reach the gateway. Splitting on
            // the recipient must leave exactly two pieces, so exactly one message was sent to
            // +4477 and the levels and status answers came in one reply.
            Thread.Sleep(1000);
            string messages = new WebClient().DownloadString(program.Gateway + "messages");
            Assert.Equal(2, messages.Split(new[] { "\"to\": \"+4477\"" }, StringSplitOptions.None).Length);
        }
    }
}
